/*
 * Empty component with no behavior.
 */
using UnityEngine;

public class subMainMenu : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
