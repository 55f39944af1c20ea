/*
 * Enables or disables the BoxCollider on every object in objs after a 0.2-second coroutine delay.
 */
using UnityEngine;
using System.Collections;

public class mainColliderControl : MonoBehaviour {
	
	public GameObject[] objs;
	public void setCollider(bool b){
		StartCoroutine("setColliders",b);
	}
	IEnumerator setColliders(bool b){
		yield return new WaitForSeconds(0.2f);
		int mcnt = objs.Length;
		for (int i = 0; i < mcnt; i++) {
			objs[i].GetComponent<BoxCollider>().enabled = b;
		}
		
	}
}
