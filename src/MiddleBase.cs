/*
 * Places the middle base at the end of a bridge line, raises it after the last cube, and fills it
 * with either one gold object or the dragon effect. The Odd and Even position methods move the
 * base, register its P_1 and P_2 points on the parent BasePosition and start EnableMiddleBase. The
 * finished tween calls MakeGoldPosition, which draws from GameManager's mGoldObj pool through
 * MakeGoldObject. reverseTweenPosition lowers the active base and then has BasePosition disable
 * it.
 */
using UnityEngine;
using System.Collections;

public class MiddleBase : MonoBehaviour {

	public GameObject	GOLD_PREFAB;
	
	public GameObject setDragonPos ()
	{
		string num_str = "MiddleBase_"+GV.gMiddleSize.ToString();
		Transform tr = this.transform.FindChild(num_str);
		
		// Picks P_1 to P_4, since integer Random.Range excludes 5. Odd bases reject 4 and the
		// others reject 3; after 100 rejected draws the last value is kept.
		int idx = Random.Range (1, 5);
		
		for (int i=0; i<100; i++) {
			idx = Random.Range (1, 5);
			if (GV.gCurrnetBase == "odd") {
				if (idx != 4) {
					break;	
				}
			} else {
				if (idx != 3) {
					break;	
				}
			}
		}
		
		num_str = "P_" + idx.ToString ();
		
		return tr.FindChild (num_str).gameObject;	
	}

	private void BeginTweenPosition(Transform tr,int idx,float posY){
		
		TweenPosition tpTemp = tr.GetComponent<TweenPosition>();

		// Any existing tween is destroyed and a fresh one is added, so its endpoints and callback
		// come only from this call.
		if(tpTemp != null){
			Destroy(tpTemp);
		}

		tpTemp = tr.gameObject.AddComponent<TweenPosition>();
		tpTemp.to = new Vector3(tr.localPosition.x,0,tr.localPosition.z);
		tpTemp.from = tr.localPosition;
		tpTemp.duration = GameManager.instance.QuestItem.fBridge_Speed;
		tpTemp.method = UITweener.Method.EaseInOut;
		tr.gameObject.SetActive (true);

		tpTemp.callWhenFinished = "MakeGoldPosition";
		tpTemp.eventReceiver = gameObject;
		tpTemp.PlayForward ();
	}

	private void reverseTweenPosition(){
		
		//역으로 Tweening
		Transform tr = null;

		int rCount = this.transform.childCount;
		for (int i=0; i<rCount; i++) 
		{
			Transform tr_temp = this.transform.GetChild(i);
			if(tr_temp.gameObject.activeSelf){
				tr = tr_temp;
				break;
			}
		}
		
		// Only the first active child is reversed; its finish callback hands off to
		// setActvieFalse.
		TweenPosition tpTemp = tr.transform.GetComponent<TweenPosition> ();
		tpTemp.callWhenFinished = "setActvieFalse";
		tpTemp.eventReceiver = gameObject;
		tpTemp.PlayReverse ();
	}
	
	private void setActvieFalse(UITweener tw){
	
		tw.eventReceiver = null;
		NGUITools.FindInParents<BasePosition>(this.gameObject).disableObejct();

	}
	
	IEnumerator EnableMiddleBase(Transform tr,int mCount,float posY){

		// Bridges wait 0 to mCount-1 intervals, so waiting mCount intervals raises the base right
		// after the last cube.
		yield return new WaitForSeconds(mCount*GameManager.instance.QuestItem.fBridge_Interval);
		BeginTweenPosition (tr, mCount,posY);

	}

	private void MakeGoldPosition(UITweener tw)
	{
		// Once gDragonInit equals gBaseCount, the base shows the dragon effect instead of gold.
		if(GV.gDragonInit == GV.gBaseCount){
			
			Transform tempTr = tw.transform;
			
			GameObject dragonEffect = GameManager.instance.dragonEffect;
			
			dragonEffect.transform.parent = tempTr;
			dragonEffect.gameObject.SetActive (true);
			dragonEffect.transform.localPosition = Vector3.zero;
			dragonEffect.transform.localScale = Vector3.one;
			dragonEffect.transform.localEulerAngles = new Vector3 (-90, 180, 0);
			Animation ani = dragonEffect.GetComponent<Animation>();
			// Setting time to the clip length with speed -1 plays the hide clip backwards from its
			// end.
			ani["Dragon_Appear_Effect_Hide"].time = ani["Dragon_Appear_Effect_Hide"].length;
			ani["Dragon_Appear_Effect_Hide"].speed = -1;
			ani.Play ("Dragon_Appear_Effect_Hide");
			
		}else{
			
			Transform tempTr = tw.transform;
			Transform goldPos = tempTr.FindChild ("GoldPos");
			
			// The shuffle of 0 to 3 picks the slot: if array[0] is 2, the gold goes into G_03.
			int[] array = goldPos.gameObject.AddComponent<RandomCreate>().CreateRandomValue(4);

			int rCount = (int)Well512.Next (1, 5);

			// Hides the pickup in each of the four slots; it stays parented there until reused.
			for (int i=0; i<4; i++) {
				Transform slot =  goldPos.GetChild(i);
				
				if(slot.childCount != 0){
					slot.GetChild(0).gameObject.SetActive(false);
					slot.GetChild(0).gameObject.SetActive(false);
				}
			}
			
			for(int i=0; i<1; i++)
			{
				int num = array[i]+1;	
				string str = null;
				str = "G_" + num.ToString("D2");
				Transform chosenSlot = goldPos.FindChild (str);
				MakeGoldObject (chosenSlot);
			}
		}
		
	}

	private void MakeGoldObject(Transform slot)
	{
		int nGoldCnt = GameManager.instance.mGoldObj.Count;
		
		if (nGoldCnt == 0) {
			GameObject newObj = Instantiate (GOLD_PREFAB) as GameObject;
			newObj.transform.parent = slot.transform;
			newObj.transform.localPosition = Vector3.zero;
			GameManager.instance.mGoldObj.Add( newObj);
			
		} else {
			
			bool bMakeStatus = false;
			
			// Unlike the bridge pool, any inactive object is reused here without a ready check. It
			// is reparented and shown with Body on and Gain_Key off.
			for (int i=0; i<nGoldCnt; i++) {
				GameObject oldObj = GameManager.instance.mGoldObj [i];
				
				if (oldObj.activeSelf) {
					continue;
				}
				
				oldObj.transform.parent = slot.transform;
				oldObj.transform.localPosition = Vector3.zero;
				oldObj.SetActive (true);
				oldObj.transform.FindChild ("Gain_Key").gameObject.SetActive (false);			
				oldObj.transform.FindChild ("Body").gameObject.SetActive (true);
				bMakeStatus = true;
				
				break;
			}
			
			if(bMakeStatus == false){
				GameObject newObj = Instantiate (GOLD_PREFAB) as GameObject;
				newObj.transform.parent = slot.transform;
				newObj.transform.localPosition = Vector3.zero;
				GameManager.instance.mGoldObj.Add( newObj);
			}
			
		}
		
	}

	/// <summary>
	/// Hides and unparents the first pickup in each GoldPos slot of obj, leaving it inactive so
	/// MakeGoldObject can reuse it.
	/// </summary>
	public void DetachChild(GameObject obj)
	{
		Transform tr = obj.transform.FindChild ("GoldPos");

		int rCount = tr.childCount;
		for (int i=0; i<rCount; i++) 
		{
			int childCount = tr.GetChild(i).childCount;
			
			if(childCount ==0)
				continue;

			tr.GetChild(i).GetChild(0).gameObject.SetActive(false);
			tr.GetChild(i).GetChild(0).parent = null;
		}
	}

	public void NextLevel()
	{
		
	}
	
	
	public void SetMiddleBaseOddPosition(float[] m)
	{
		int mCount = (int)m [2];

		int num = GV.gMiddleSize;
		string num_str = "MiddleBase_" + num;
		
		Transform tr = this.transform.FindChild (num_str);
		
		tr.GetComponentInChildren<MiddleCollider>().reStart();

		Vector3 startPos = tr.transform.localPosition;
		// The offset is half the middle size plus half the cube size: with gMiddleSize 6 and
		// gCubeSize 4, the base sits 5 units past m[1] along Z.
		float hsx = (GV.gMiddleSize*0.5f);
		hsx += (GV.gCubeSize*0.5f);
		
		tr.transform.localPosition = new Vector3 (m[0], GameManager.instance.minDownLength, (m[1]+hsx));
		
		StartCoroutine (EnableMiddleBase (tr, mCount, startPos.y));
		
		// For odd bases, P_2 becomes the next spawn point and P_1 the spare.
		NGUITools.FindInParents<BasePosition>(this.gameObject).SetNextSpawPosOdd(tr.FindChild ("P_2").position, tr.FindChild ("P_2"));
		NGUITools.FindInParents<BasePosition>(this.gameObject).SetNextSpawPosOdd_temp(tr.FindChild ("P_1").position, tr.FindChild ("P_1"));
		
		GV.gNextStep = 1;
		
	}
		
	/// <summary>
	/// Mirrors the odd variant: the offset goes on X, m[0] becomes Z, the P_1 and P_2 roles swap,
	/// and gNextStep is 2.
	/// </summary>
	public void SetMiddleBaseEvenPosition(float[] m)
	{
		int mCount = (int)m [2];

		int num = GV.gMiddleSize;
		string num_str = "MiddleBase_" + num;
		
		Transform tr = this.transform.FindChild (num_str);
		
		tr.GetComponentInChildren<MiddleCollider>().reStart();

		Vector3 startPos = tr.transform.localPosition;
		float hsx = (GV.gMiddleSize*0.5f);
		hsx += (GV.gCubeSize*0.5f);
		
		tr.transform.localPosition = new Vector3 ((m[1]+hsx), GameManager.instance.minDownLength, m[0]);
		
		StartCoroutine (EnableMiddleBase (tr, mCount, startPos.y));
		
		NGUITools.FindInParents<BasePosition>(this.gameObject).SetNextSpawPosEven(tr.FindChild ("P_1").position, tr.FindChild ("P_1"));
		NGUITools.FindInParents<BasePosition>(this.gameObject).SetNextSpawPosEven_temp(tr.FindChild ("P_2").position, tr.FindChild ("P_2"));
		
		GV.gNextStep = 2;
		
	}

}
