using UnityEngine;
using System.Collections;

/// <summary>
/// On each warrior. A warrior that steps off every tile and base, with no balloons up, falls out of
/// its slot; the leader's fall ends the run.
/// </summary>
public class warriorCollider : MonoBehaviour {

	int groundCount = 0;
	bool bFall = false;

	public void ReStart()
	{
		groundCount = 0;
		bFall = false;
		GetComponent<Collider>().enabled = true;

		WarriorPos wp = NGUITools.FindInParents<WarriorPos>(gameObject);
		if(wp != null)
			wp.wPos = true;
	}

	bool isGround(Collider other)
	{
		return other.GetComponent<cubeCollider>() != null || other.GetComponent<MiddleCollider>() != null || other.gameObject == GameManager.instance.ballonObj;
	}

	void OnTriggerEnter(Collider other)
	{
		if(isGround(other))
			groundCount++;
	}

	void OnTriggerExit(Collider other)
	{
		if(bFall || !isGround(other))
			return;

		groundCount--;
		if(groundCount <= 0)
			Fall();
	}

	void Fall()
	{
		bFall = true;
		GetComponent<Collider>().enabled = false;

		bool bBoss = GetComponentInChildren<bossAniControl>() != null;
		WarriorPos wp = transform.parent.GetComponent<WarriorPos>();

		transform.parent = null;
		wp.wPos = false;
		GameManager.instance.remainW_Count--;

		StartCoroutine("FallDown");

		if(bBoss)
			GameManager.instance.FinishGame(1);
	}

	IEnumerator FallDown()
	{
		while(true)
		{
			transform.Translate(Vector3.down * 10f * Time.deltaTime, Space.World);
			yield return null;
		}
	}
}
