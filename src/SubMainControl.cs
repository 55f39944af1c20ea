/*
 * Writes the GV temporary-warrior count and its maximum into UILabel_Num as current/max.
 */
using UnityEngine;

public class SubMainControl : MonoBehaviour {

	public GameObject tempNum;
	
	public void setInit()
	{
		tempNum.transform.FindChild("UILabel_Num").GetComponent<UILabel>().text = string.Format("{0}/{1}", GV.tempWarrior, GV.maxTempWarrior);
	}
}
