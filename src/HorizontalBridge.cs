/*
 * Lays a randomly winding line of bridge cubes on the X–Z plane and puts gold on some of them.
 * SetBridgeOdd resets the cube group through setCubeBridgeInit, places the first mCount cubes at
 * minDownLength and starts one delayed BeginBridge coroutine per cube. Each tween lifts its cube
 * to y = 0; for gold cubes it then calls makeGoldOdd, which fills Pos_1 from GameManager's
 * mGold2Obj pool. The end point goes to the parent BasePosition for the middle base.
 */
using UnityEngine;
using System.Collections;

public class HorizontalBridge : MonoBehaviour {

	public GameObject goldPrefab;

	public void SetBridgeOdd(int mCount) 
	{
		Transform tr = setCubeBridgeInit ();
		tr.gameObject.SetActive (true);

		int rCount = tr.childCount;
		// The cube at this index is renamed "Next"; with mCount 10 that is cube 6.
		int nextCount = mCount - 4;

		RandomCreate rc= this.gameObject.AddComponent<RandomCreate>();
		int[] array = rc.CreateRandomValue(mCount);

		//Z축
		float distanceZ = 0f;
		
		//X축
		float distanceX = 0f;
		
		//다리 배열 순서
		int bridgeArrayOrder = 0;

		// A cube gets gold when its shuffled value is a multiple of this, so about one in three
		// cubes, or one in four in game mode 2.
		int BridgeCoin = 3;
		
		if(GV.gGameMode == 2){
			BridgeCoin = 4;
		}
		
		//첫번째 다리
		Transform tr_temp = tr.GetChild(bridgeArrayOrder);
		Vector3 startPos = tr_temp.transform.localPosition;
		float sx = tr_temp.transform.GetChild(0).localScale.x;
		float hsx = GV.gCubeSize*0.5f;
		float resultPosX = GV.gCubeSize * bridgeArrayOrder + hsx;
				
		// The first cube sits half a cube in along X: with gCubeSize 4 it is at x = 2, z = 0.
		tr_temp.transform.localPosition = new Vector3 (resultPosX, GameManager.instance.minDownLength, 0);
		StartCoroutine(BeginBridge(tr_temp, bridgeArrayOrder, startPos.y, false));
		
		distanceZ = 0;
		distanceX = resultPosX;
		
		// odd and even count the Z and X steps taken so far; the two flags count consecutive even
		// and odd rolls.
		int odd = 1;
		int even = 1;
		int evenOrderFlag = 0;
		int oddOrderFlag = 0;
		bool bGold;

		for (int i = 1; i < rCount; i++) 
		{
			tr_temp = tr.GetChild(i);
			
			if(i < mCount){
		
				int num = Random.Range(0,100);
				startPos = tr_temp.transform.localPosition;
				sx = tr_temp.transform.GetChild(0).localScale.x;
				hsx = GV.gCubeSize*0.5f;
				resultPosX = GV.gCubeSize * even + hsx;
								
				// An even roll normally steps along Z and an odd roll along X, but the third roll
				// of the same parity in a row takes the other axis and resets its flag. With
				// gCubeSize 4, an even roll gives z = 4 while x stays 2; a following odd roll
				// gives x = 4*1+2 = 6.
				if(num % 2 == 0){
					evenOrderFlag++;
					if(evenOrderFlag == 3){
						evenOrderFlag = 0;
						distanceX = resultPosX;
						even++;	
					}else{
						distanceZ = GV.gCubeSize * odd;
						odd++;
					}	
					oddOrderFlag = 0;					
				}else{
					oddOrderFlag++;
					if(oddOrderFlag == 3){
						oddOrderFlag = 0;
						distanceZ = GV.gCubeSize * odd;
						odd++;
					}else{
						distanceX = resultPosX;
						even++;
					}	
					evenOrderFlag = 0;				
				}
		
				// Cube 0 is never gold, because it is placed before this loop with bGold false.
				if(array[i]%BridgeCoin == 0)
					bGold = true;
				else
					bGold = false;
									
				tr_temp.transform.localPosition = new Vector3 (distanceX, GameManager.instance.minDownLength, distanceZ);
				StartCoroutine(BeginBridge(tr_temp,i,startPos.y, bGold));
				if(i == nextCount)
					tr_temp.name = "Next";
				else
					tr_temp.name = i.ToString("D2");
			}else if(i == mCount){
				// Children past mCount stay hidden, and the middle base is placed only when the
				// group has more than mCount children.
				NGUITools.FindInParents<BasePosition>(this.gameObject).setMiddleBasePosition(distanceZ,distanceX, mCount);
			}
		}	
	}

	/// <summary>
	/// Activates the group, then hides every cube and adds or resets its cubeCollider, so the
	/// caller starts from a hidden, reset set.
	/// </summary>
	Transform setCubeBridgeInit(){

		string num = GV.gCubeSize.ToString ("D2");
		Transform tr = transform.FindChild (num);

		tr.gameObject.SetActive (true);

		int j = tr.childCount;

		for(int i=0; i<j; i++) 
		{
			GameObject obj = tr.GetChild(i).gameObject;
			obj.SetActive(false);
			
			cubeCollider ccTemp = obj.GetComponent<cubeCollider>(); 
			
			if(ccTemp == null){
				obj.AddComponent<cubeCollider>();
			}else{
				ccTemp.ReStart();
			}			
		}

		return tr;

	}

	IEnumerator BeginBridge(Transform tr,int idx,float posY, bool bGold){

		// The delay grows with the index, so cubes rise in order; with a 0.1 s interval, cube 4
		// starts at 0.4 s.
		yield return new WaitForSeconds(idx*GameManager.instance.QuestItem.fBridge_Interval);
		BeginTweenPosition (tr, idx, posY,bGold);

	}

	private void BeginTweenPosition(Transform tr,int idx,float posY, bool bGold){
		
		TweenPosition tpTemp = tr.GetComponent<TweenPosition>();

		if(tpTemp == null){
			tpTemp = tr.gameObject.AddComponent<TweenPosition>();
			// The tween runs from the current lowered position up to y = 0, keeping x and z.
			tpTemp.to = new Vector3(tr.localPosition.x,0,tr.localPosition.z);
			tpTemp.from = tr.localPosition;
			tpTemp.duration = GameManager.instance.QuestItem.fBridge_Speed;
			tpTemp.method = UITweener.Method.EaseInOut;
		}else{
			tpTemp.to = new Vector3(tr.localPosition.x,0,tr.localPosition.z);
			tpTemp.from = tr.localPosition;
			tpTemp.duration = GameManager.instance.QuestItem.fBridge_Speed;
			tpTemp.method = UITweener.Method.EaseInOut;
		}

		if(bGold){
			tpTemp.eventReceiver = gameObject;
			tpTemp.callWhenFinished = "makeGoldOdd";
		}else{
			// A reused tween keeps its old callback, so non-gold cubes must clear it or they would
			// also spawn gold.
			tpTemp.eventReceiver = null;
			tpTemp.callWhenFinished = null;
		}

		tpTemp.Play ();		
		tr.gameObject.SetActive (true);

	}

	void makeGoldOdd(UITweener ut){
		
		Transform tempTr = ut.transform;
		Transform pickupPos = tempTr.FindChild ("Pos_1");
		
		// Any pickup left in the slot is hidden and unparented first, so only one sits there.
		if (pickupPos.childCount != 0) {
			pickupPos.GetChild (0).gameObject.SetActive (false);
			pickupPos.GetChild (0).parent = null;
		}
		
		int nGoldCnt = GameManager.instance.mGold2Obj.Count;
		
		if (nGoldCnt == 0) {
			GameObject newObj = Instantiate (goldPrefab) as GameObject;
			newObj.transform.parent = pickupPos.transform;
			newObj.transform.localPosition = Vector3.zero;
			GameManager.instance.mGold2Obj.Add (newObj);
			newObj.GetComponent<SilverCollider>().getReadyStatus = false;
			newObj.name = GameManager.instance.mgoldCount.ToString();
			GameManager.instance.mgoldCount++;
		} else {
			
			bool bMakeStatus = false;
			
			// Reuses the first inactive pooled pickup whose SilverCollider is ready, otherwise
			// instantiates one and adds it to the pool. Each placed pickup is named from
			// mgoldCount, which then increments.
			for (int i=0; i<nGoldCnt; i++) {
				GameObject oldObj = GameManager.instance.mGold2Obj [i];
				
				if (oldObj.activeSelf) {
					continue;
				}
				
				if(oldObj.GetComponent<SilverCollider>().getReadyStatus){
					
					oldObj.transform.parent = pickupPos.transform;
					oldObj.transform.localPosition = Vector3.zero;
					oldObj.transform.FindChild ("Gain_Ruby").gameObject.SetActive (false);			
					oldObj.transform.FindChild ("Body").gameObject.SetActive (true);
					oldObj.SetActive (true);
					bMakeStatus = true;
					oldObj.name = GameManager.instance.mgoldCount.ToString();
					GameManager.instance.mgoldCount++;
					oldObj.GetComponent<SilverCollider>().getReadyStatus = false;
					break;
				}
				
			}
			
			if(bMakeStatus == false){
				GameObject newObj = Instantiate (goldPrefab) as GameObject;
				newObj.transform.parent = pickupPos.transform;
				newObj.transform.localPosition = Vector3.zero;
				GameManager.instance.mGold2Obj.Add (newObj);
				newObj.name = GameManager.instance.mgoldCount.ToString();
				newObj.GetComponent<SilverCollider>().getReadyStatus = false;
				GameManager.instance.mgoldCount++;
			}
		}
		
	}

	public void SetDisableBridge()
	{

	}

	public void SetDisableBridgeAll()
	{
		int rCount = this.transform.childCount;
		
		for (int i=0; i<rCount; i++) 
		{
			Transform tr = this.transform.GetChild(i);
			if(tr.gameObject.active){
				
				for (int j=0;j < tr.childCount; j++)
				{
					tr.GetChild (j).gameObject.SetActive (false);
				}
				tr.gameObject.SetActive(false);
			}
		}
	}

}
