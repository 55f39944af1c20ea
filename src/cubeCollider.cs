using UnityEngine;

/// <summary>
/// On each bridge tile. The squad reaching the tile named "Next" brings the next middle base.
/// </summary>
public class cubeCollider : MonoBehaviour {

	bool bPass = false;

	public void ReStart()
	{
		bPass = false;
	}

	void OnTriggerEnter(Collider other)
	{
		if(bPass || name != "Next")
			return;

		if(other.GetComponent<warriorCollider>() == null)
			return;

		bPass = true;
		NGUITools.FindInParents<BasePosition>(gameObject).NextMiddleBase();
	}
}
