using UnityEngine;
using System.Collections;

/// <summary>
/// The battle ground on the environment prefab: lays the bridges one after another, places the
/// middle base at each bridge's end and keeps the spawn points it reports for the next bridge.
/// </summary>
public class BasePosition : MonoBehaviour {

	public HorizontalBridge hBridge;
	public VerticalBridge vBridge;
	public MiddleBase middleBase;
	public int bridgeCount = 10;

	// A base reports its points while still sunk, so they are read when the next bridge is laid.
	Transform spawnOdd;
	Transform spawnOdd_temp;
	Transform spawnEven;
	Transform spawnEven_temp;

	bool bOdd;
	// While the squad is on the middle base the next one waits until the old platform has sunk.
	bool bWait;
	float[] nextBase;

	void Start () {
		GameManager.instance.setMiddleBaseTr = transform;

		SetBridge(GV.startDir, transform.position);

		// CameraManager turns READY into START when its zoom ends.
		GameManager.instance.mGameState = GameManager.GAMESTATE.READY;
	}

	void SetBridge(bool odd, Vector3 pos)
	{
		GV.gCubeSize = GameManager.instance.ChangeCubeBridgeCount();
		GV.gMiddleSize = GameManager.instance.ChangeMilddleBridgeCount();

		bOdd = odd;
		if(odd){
			hBridge.SetDisableBridgeAll();
			hBridge.transform.position = pos;
			hBridge.SetBridgeOdd(bridgeCount);
		}else{
			foreach(Transform t in vBridge.transform)
				t.gameObject.SetActive(false);
			vBridge.transform.position = pos;
			vBridge.SetBridgeEven(bridgeCount);
		}
	}

	// The odd base reports P_2 ahead and P_1 aside, the even base P_1 ahead and P_2 aside.
	Transform GetSpawn(bool odd)
	{
		if(GV.gNextStep == 1)
			return odd ? spawnOdd_temp : spawnOdd;
		return odd ? spawnEven : spawnEven_temp;
	}

	public void NextLevelOdd()
	{
		bWait = true;
		SetBridge(true, GetSpawn(true).position);
	}

	public void NextLevelEven()
	{
		bWait = true;
		SetBridge(false, GetSpawn(false).position);
	}

	/// <summary>
	/// After the dragon has flown away: a new first bridge from the base the squad stands on, in
	/// line with the squad.
	/// </summary>
	public void reBuildBase()
	{
		bWait = true;

		Vector3 pos = GetSpawn(GV.startDir).position;
		Vector3 wPos = GameManager.instance.warriors.transform.position;
		if(GV.startDir)
			pos.z = wPos.z;
		else
			pos.x = wPos.x;

		SetBridge(GV.startDir, pos);

		GameManager.instance.tapLable.transform.gameObject.SetActive(true);
		GameManager.instance.mGameState = GameManager.GAMESTATE.START;
	}

	public GameObject selectDragonPosition()
	{
		return middleBase.setDragonPos();
	}

	public void setMiddleBasePosition(float z, float x, int count)
	{
		nextBase = new float[] { x, z, count };

		if(!bWait)
			SetMiddleBase();
	}

	/// <summary>
	/// Called from the tile named "Next": the platform left behind sinks, then the next base is placed.
	/// </summary>
	public void NextMiddleBase()
	{
		if(nextBase == null)
			return;

		nextBase[2] = 0;
		middleBase.SendMessage("reverseTweenPosition");
	}

	public void disableObejct()
	{
		foreach(Transform t in middleBase.transform){
			if(t.gameObject.activeSelf){
				middleBase.DetachChild(t.gameObject);
				t.gameObject.SetActive(false);
				break;
			}
		}

		bWait = false;
		if(nextBase != null)
			SetMiddleBase();
	}

	void SetMiddleBase()
	{
		float[] m = nextBase;
		nextBase = null;

		middleBase.transform.FindChild("MiddleBase_" + GV.gMiddleSize).gameObject.SetActive(true);

		if(bOdd){
			middleBase.transform.position = hBridge.transform.position;
			GV.gCurrnetBase = "odd";
			middleBase.SetMiddleBaseOddPosition(m);
		}else{
			middleBase.transform.position = vBridge.transform.position;
			GV.gCurrnetBase = "even";
			middleBase.SetMiddleBaseEvenPosition(m);
		}
	}

	public void SetNextSpawPosOdd(Vector3 pos, Transform tr)
	{
		spawnOdd = tr;
	}

	public void SetNextSpawPosOdd_temp(Vector3 pos, Transform tr)
	{
		spawnOdd_temp = tr;
	}

	public void SetNextSpawPosEven(Vector3 pos, Transform tr)
	{
		spawnEven = tr;
	}

	public void SetNextSpawPosEven_temp(Vector3 pos, Transform tr)
	{
		spawnEven_temp = tr;
	}
}
