/*
 * Shows one weapon tier row of an upgrade screen and sends upgrade requests. Start caches the
 * row's children, binds the upgrade button and calls SetStatus. SetStatus maps the GameObject's
 * numeric name to a block of weapon ids and compares it with the account's weaponID to choose the
 * current, next, maxed, completed or locked display. changeInfo and changeBTN fill labels from
 * WeaponStorage. A click checks gold for the current weapon before MainManager receives OnUpgrade.
 */
#region Header
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
#endregion

#region weaponItem
public class weaponItem : MonoBehaviour
{	
	private Transform info;
	private Transform current;
	private Transform locked;
	private Transform complete;
	private Transform btn;
	private Transform pos;

	private int idx;

	void Start()
	{	
		info = transform.FindChild("Info_Weapon");
		current = transform.FindChild("Status_Current_Slot");
		locked = transform.FindChild("Status_Locked");
		complete = transform.FindChild("Status_UpgradeComplete");
		btn = transform.FindChild("BTN_Upgrade");

		// 0~9 , 10~19
		idx = int.Parse(transform.name);
		// add EventDelegte
		
		var openClicked = new EventDelegate(this, "OnUpgradeClick");
		// The parameter holds the raw row number; OnUpgradeClick does not use it.
		openClicked.parameters[0] = new EventDelegate.Parameter(idx);
		btn.GetComponent<UIButton>().onClick.Add(openClicked);
		
		SetStatus();
	}
	
	void SetStatus()
	{
		// A row named n covers weapon ids n*10+7990 to n*10+7999. Name "1" gives 8000 to 8009, so
		// weaponID 8003 makes the row current and 7999 makes it the next tier.
		idx = int.Parse(transform.name);
		idx = idx * 10 + 7990;
		int weaponID = myAccount.instance.account.weaponID;				
		
		// If the id means current weapon
		if(idx <= weaponID && (idx+9) > weaponID ) 
		{	
			locked.gameObject.SetActive(false);
			complete.gameObject.SetActive(false);	
			current.gameObject.SetActive(true);
			
			changeInfo(weaponID);
			
			// upgrade /////////////////////////////////////////////////////////////////////////////////
			btn.gameObject.SetActive(true);		
			changeBTN(weaponID);
		}
		else if( (idx-1) == weaponID)
		{
			current.gameObject.SetActive(false);
			complete.gameObject.SetActive(false);
			locked.gameObject.SetActive(false);
			
			// upgrade ////////////////////////////////////////////////////////////////////////////////
			btn.gameObject.SetActive(true);			
			
			changeBTN(idx);
			changeInfo(idx);
		}
		else if( (idx+9) == weaponID)
		{
			btn.gameObject.SetActive(false);
			current.gameObject.SetActive(true);
			complete.gameObject.SetActive(false);
			locked.gameObject.SetActive(false);			
			changeInfo(weaponID);
		}		
		else
		{
			// Earlier rows show their last weapon, idx+9, as completed. Later rows show their
			// first weapon and stay locked until the user level reaches its Unlock_Day.
			current.gameObject.SetActive(false);
			// id is upgrade complete
			if(idx < weaponID)
			{
				complete.gameObject.SetActive(true);
				changeInfo(idx+9);
				locked.gameObject.SetActive(false);
			}
			
			// id is lock
			else if( idx > weaponID)
			{
				changeInfo(idx);			
				complete.gameObject.SetActive(false);
				
				int iUnlock = WeaponStorage.Get(idx).Unlock_Day;
				int userLevel =  MonoSingleton<AccountManager>.instance.QuestItem.User_Level;
				locked.FindChild("Label").GetComponent<UILabel>().text = string.Format("{0}", iUnlock);
				if(iUnlock <= userLevel)
				{
					locked.gameObject.SetActive(false);
				}
				else
				{
					locked.gameObject.SetActive(true);
				}
			}			
			btn.gameObject.SetActive(false);
		}		
	}
	
	void changeInfo(int idx)
	{
		WeaponStorage.Item weapon = WeaponStorage.Get(idx);
		info.FindChild("Label_DM").GetComponent<UILabel>().text = weapon.Damage.ToString();
		info.FindChild("Label_LV").GetComponent<UILabel>().text = string.Format("{0}", weapon.Level);
		
		// UILocalize is added only when absent, so its key is set once and later calls keep the
		// first name.
		UILocalize loc = info.FindChild("Label_Name").GetComponent<UILocalize>();
		if(loc == null)
		{
			UILocalize label_loc = info.FindChild("Label_Name").gameObject.AddComponent<UILocalize>();
			label_loc.key = weapon.Name;
		}
		Transform target = info.FindChild("Mesh").FindChild("Pos");
		
		// A model already under Pos ends the call, so the prefab is instantiated once per row. Its
		// path uses the GameObject name, for example Weapon_1.
		if(target.childCount != 0)
			return;
		
		GameObject origin = Resources.Load("prefab/Weapon_GUI/Weapon_"+transform.name, typeof(GameObject)) as GameObject;
		
		if(origin == null)
			Debug.LogWarning("car is null");
		
		GameObject obj = Instantiate(origin) as GameObject;	
		obj.transform.parent = target.transform;
		obj.transform.localScale = Vector3.one;
		obj.transform.localPosition = Vector3.zero;
		
		// Rotate		
		obj.transform.localEulerAngles = Vector3.zero;
	}
	
	void changeBTN(int idx)
	{
		WeaponStorage.Item weapon = WeaponStorage.Get(idx);
		Transform btn_info = btn.FindChild("Info");		
		// The button previews the next level and the Gold cost stored on the weapon it is given.
		btn_info.FindChild("UILabel_LV").GetComponent<UILabel>().text = string.Format("{0}", weapon.Level + 1);
		btn_info.FindChild("Upgrade_Price").GetComponent<UILabel>().text = weapon.Gold.ToString();
	}
	
	IEnumerator UpgradeClick(int id)
	{		
		GameObject obj = GameObject.Find("MainManager");
		obj.SendMessage("OnUpgrade", id);		
		yield return new WaitForSeconds(0.5f);
	}

	/// <summary>
	/// Ignores its argument and works from the account's current weaponID; the upgrade starts only
	/// if checkMyGold passes for that weapon's Gold.
	/// </summary>
	void OnUpgradeClick(int id)
	{			
		// Weapon
		int weapon = myAccount.instance.account.weaponID;
				
		// Upgrade Info
		int gold = WeaponStorage.Get(weapon).Gold;
		
		// gold
		if(MonoSingleton<AccountManager>.instance.checkMyGold(gold))
		{			
			// The coroutine sends OnUpgrade with the weapon id to MainManager, then waits half a
			// second before ending.
			StartCoroutine("UpgradeClick", weapon);			
		}
		else
		{ 	
			return; 
		}		
	}
	
	public void ChangeContents(int ind)
	{
		// Ignores ind and redraws the row from the current weaponID.
		SetStatus();
	}	
	
	public void setInit()
	{	
	}
	
	void Update() 
	{	
	}
}
#endregion
