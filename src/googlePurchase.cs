/*
 * Component whose Awake and processPurchase(IAB) have empty bodies.
 */
using UnityEngine;

public class googlePurchase : MonoBehaviour {
	void Awake () {}
	
	public void processPurchase(string IAB){ }
}
