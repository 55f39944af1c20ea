/*
 * Mirror of HorizontalBridge: resets the cube group, lays mCount cubes along a random path with
 * the X and Z roles swapped, raises them one by one, puts gold on some, and hands the end point to
 * BasePosition. Control runs SetBridgeEven, setCubeBridgeInit, BeginBridge, BeginTweenPosition,
 * then makeGold, with gold drawn from GameManager's mGold2Obj pool.
 */
using UnityEngine;
using System.Collections;

public class VerticalBridge : MonoBehaviour {

	public GameObject goldPrefab;
	private EventDelegate ev;

	public void SetBridgeEven(int mCount) 
	{
		Transform tr = setCubeBridgeInit ();

		tr.gameObject.SetActive (true);

		int rCount = tr.childCount;

		RandomCreate rc= this.gameObject.AddComponent<RandomCreate>();
		int[] array = rc.CreateRandomValue(mCount);

		// This cube is renamed "Next"; with mCount 8 that is cube 4.
		int nextCount = mCount - 4;

		//X축
		float distanceZ = 0f;

		//Z축
		float distanceX = 0f;

		//다리 배열 순서
		int bridgeArrayOrder = 0;

		// A cube gets gold when its shuffled value is a multiple of this: 3 normally, 4 in game
		// mode 2.
		int BridgeCoin = 3;

		if(GV.gGameMode == 2){
			BridgeCoin = 4;
		}

		//첫번째 다리
		Transform tr_temp = tr.GetChild(bridgeArrayOrder);
		Vector3 startPos = tr_temp.transform.localPosition;
		float sz = tr_temp.transform.GetChild(0).localScale.z;
		float hsz = GV.gCubeSize*0.5f;
		float resultPosZ = GV.gCubeSize * bridgeArrayOrder + hsz;

		// The first cube starts half a cube along Z, for example z = 2 with gCubeSize 4.
		tr_temp.transform.localPosition = new Vector3 (0, GameManager.instance.minDownLength, resultPosZ);
		bool bGold = false;
		StartCoroutine(BeginBridge(tr_temp, bridgeArrayOrder, startPos.y, false));

		distanceZ = 0;
		distanceX = resultPosZ;

		int odd = 1;
		int even = 1;
		int evenOrderFlag = 0;
		int oddOrderFlag = 0;
		
		for (int i = 1; i < rCount; i++) 
		{
			tr_temp = tr.GetChild(i);

			if(i < mCount){

				int num = Random.Range(0,100);
				startPos = tr_temp.transform.localPosition;
				sz = tr_temp.transform.GetChild(0).localScale.z;
				hsz = GV.gCubeSize*0.5f;
				resultPosZ = GV.gCubeSize * even + hsz;

				// Same stepping as HorizontalBridge, but distanceZ is written to X and distanceX
				// to Z, so the path is that line reflected across the X = Z diagonal. Even rolls
				// usually step X, and the third even roll in a row steps Z instead.
				if(num % 2 == 0){
					evenOrderFlag++;
					if(evenOrderFlag == 3){
						evenOrderFlag = 0;
						distanceX = resultPosZ;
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
						distanceX = resultPosZ;
						even++;
					}
					evenOrderFlag = 0;
				}

				if(array[i]%BridgeCoin == 0)
					bGold = true;
				else
					bGold = false;

				tr_temp.transform.localPosition = new Vector3 (distanceZ, GameManager.instance.minDownLength, distanceX);
				StartCoroutine(BeginBridge(tr_temp,i,startPos.y, bGold));
				if(i == nextCount)
					tr_temp.name = "Next";
				else
					tr_temp.name = i.ToString("D2");
			}else if(i == mCount){
				// Reached only if the group has more than mCount cubes; the final coordinates go
				// to BasePosition for the middle base.
				NGUITools.FindInParents<BasePosition>(this.gameObject).setMiddleBasePosition(distanceZ,distanceX, mCount);
			}
		}	
	}

	IEnumerator BeginBridge(Transform tr,int idx,float posY, bool bGold){
		
		// Waits idx intervals so cubes rise in order; with 0.2 s, cube 3 starts after 0.6 s.
		yield return new WaitForSeconds(idx*GameManager.instance.QuestItem.fBridge_Interval);
		
		BeginTweenPosition (tr, idx, posY,bGold);
		
	}

	private void BeginTweenPosition(Transform tr,int idx,float posY, bool bGold){

		TweenPosition tpTemp = tr.GetComponent<TweenPosition>();

		if(tpTemp == null){
			tpTemp = tr.gameObject.AddComponent<TweenPosition>();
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
			tpTemp.callWhenFinished = "makeGold";
		}else{
			// Cleared so a reused tween from a former gold cube does not call makeGold again.
			tpTemp.eventReceiver = null;
			tpTemp.callWhenFinished = null;
		}

		tpTemp.Play ();		
		tr.gameObject.SetActive (true);
	}

	Transform setCubeBridgeInit(){

		string num = GV.gCubeSize.ToString ("D2");
		// The group name is the cube size in two digits; every cube is hidden and its cubeCollider
		// added or reset.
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

	public void SetDisableBridge()
	{

	}
	
	void makeGold(UITweener ut){
		
		Transform tempTr = ut.transform;
		Transform pickupPos = tempTr.FindChild ("Pos_1");

		// Hides and unparents any leftover pickup in Pos_1 first.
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
		} else {

			bool bMakeStatus = false;

			// Reuses the first inactive pickup whose SilverCollider is ready, otherwise
			// instantiates one. Unlike makeGoldOdd, it does not rename pickups or change
			// mgoldCount.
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
					oldObj.GetComponent<SilverCollider>().getReadyStatus = false;
					bMakeStatus = true;
					break;
				}
			}

			if(bMakeStatus == false){
				GameObject newObj = Instantiate (goldPrefab) as GameObject;
				newObj.transform.parent = pickupPos.transform;
				newObj.transform.localPosition = Vector3.zero;
				GameManager.instance.mGold2Obj.Add (newObj);
				newObj.GetComponent<SilverCollider>().getReadyStatus = false;
			}
		}
	}
}
