/*
 * Places and resets a warrior object held in mObj, which becomes the first child once setmyObj or
 * setWarriorObj runs. bPos marks the object as placed. setMyPos reparents and resets mObj only
 * while bPos is false. Clearing bPos through wPos hides mObj half a second later.
 */
using UnityEngine;

public class WarriorPos : MonoBehaviour {
	
	public GameObject mObj;
	
	Vector3 orgPos;
	
	Vector3 orgPos1;
	
	bool bPos ;
	
	void Start () {
	}
	
	/// <summary>
	/// Activates mObj and its children 1 and 2, and resets child 0 to the origin at unit scale,
	/// turned 90 degrees around y. Then calls warriorCollider.ReStart.
	/// </summary>
	public void setPosition(Vector3 pos)
	{
		mObj.SetActive(true);
		mObj.transform.GetChild(2).gameObject.SetActive(true);
		
		
		mObj.transform.GetChild(0).localPosition = Vector3.zero;
		mObj.transform.GetChild(0).localScale = Vector3.one;
		mObj.transform.GetChild(0).localEulerAngles = new Vector3(0f,90f,0f);

		
		mObj.transform.GetChild(1).gameObject.SetActive(true);
		mObj.GetComponent<warriorCollider>().ReStart();
	}
	
	
	public void setmyObj()
	{
		mObj = transform.GetChild(0).gameObject;
		
		bPos = true;
	}

	public void setWarriorObj()
	{
		
		mObj = transform.GetChild(0).gameObject;
		
		bPos = true;
	}
	
	/// <summary>
	/// Parents mObj back under this transform, zeroes its local transform, hides child 1 and resets
	/// child 0.
	/// </summary>
	public void setMyPos()
	{
		if(!bPos)
		{
			mObj.transform.parent = transform;
			mObj.transform.localScale = Vector3.one;
			mObj.transform.localPosition = Vector3.zero;
			mObj.transform.localEulerAngles = Vector3.zero;
			
			mObj.transform.GetChild(1).gameObject.SetActive(false);
			
			
			mObj.transform.GetChild(0).localPosition = Vector3.zero;
			mObj.transform.GetChild(0).localScale = Vector3.one;
			mObj.transform.GetChild(0).localEulerAngles = new Vector3(0f,90f,0f);
			
		}
	}
	
	public bool wPos
	{
		get { return bPos; }
		set
		{
			bPos = value;
			
			if(!bPos)
			{
				Invoke("selfDisappear", 0.5f);
			}
		}
	}
	
	/// <summary>
	/// The null check skips hiding when no object has been assigned.
	/// </summary>
	void selfDisappear()
	{
		if(mObj!=null)
		{
			mObj.SetActive(false);
		}
	}
	
	
}
