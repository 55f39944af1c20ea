/*
 * Binds one shop button to a ShopStorage entry chosen by the GameObject's numeric name and
 * forwards clicks to MainManager. Start offsets the name by 2999, so name "1" maps to id 3000,
 * then registers OnCashClick and shows the entry's Recharge_no. Clicks are ignored while the
 * shared GV.bNet flag is set, and a click that passes sets it.
 */
#region Header
using UnityEngine;
#endregion

#region shopItem
public class shopItem : MonoBehaviour
{	
	private	int idx;	
	private	int shopID;

	void Start()
	{										
		idx = int.Parse(transform.name);		
		Transform tran = transform.GetChild(0);
		
		// add EventDelegte
		idx += 2999;
				
		var openClicked = new EventDelegate(this, "OnCashClick");
		openClicked.parameters[0] = new EventDelegate.Parameter(idx);
		tran.GetComponent<UIButton>().onClick.Add(openClicked);
		
		// Quantity		
		ShopStorage.Item data = ShopStorage.Get(idx);	
		tran.FindChild("lbQuantity").GetComponent<UILabel>().text = data.Recharge_no.ToString();		
	}
	
	/// <summary>
	/// Sends the field idx set in Start, not its argument.
	/// </summary>
	void OnCashClick(int idx1)
	{
		if(GV.bNet)
			return;
		
		// Id 3004, from name "5", is refused while the account's bAd flag is set.
		if(idx == 3004)		// ad
		{						
			if(myAccount.instance.account.bAd)			
				return;			
		}
		
		GV.bNet = true;
		
		GameObject obj = GameObject.Find("MainManager");
		obj.SendMessage("onShopCash", idx);			
	}
	
	public void setInit()
	{	
	}
	
	private	void Update() 
	{	
	}
}
#endregion
