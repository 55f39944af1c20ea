/*
 * Prepares each direct child of scrollView as a shop item, adding a shopItem component where one
 * is missing and then calling its setInit.
 */
using UnityEngine;

public class shopControl : MonoBehaviour {

	public GameObject scrollView;

	void Start () {
	
	}
	
	void Update () {
	
	}

	public void setInit()
	{
		int tableCnt = scrollView.transform.childCount;
		
		for(int i = 0; i < tableCnt; ++i)
		{
			GameObject go = scrollView.transform.GetChild(i).gameObject;
			
			shopItem item = go.GetComponent<shopItem>();
			
			if(item == null)
			{
				item = go.AddComponent<shopItem>();
			}
			
			item.setInit();
		}
	}
}
