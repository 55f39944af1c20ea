/*
 * Shows one headpiece entry from myAccount's mHeadList. The object's name is parsed as its
 * position in that list. Start caches the child buttons, wires Sell and Mount through
 * EventDelegate by method name, and fills in stats, name key, 3D model and stars. sellResult
 * rebuilds the entry after the list changes and hides it when its position is past the end. OnSell
 * and OnMount report to the "MainManager" object through SendMessage, and the mounted head is the
 * one whose index equals mHeadIndex.
 */
using UnityEngine;

public class headItem : MonoBehaviour {
	
	Transform btnSell;
	Transform btnMount;
	Transform mountComplete;
	Transform info;
	/// <summary>
	/// Starts as the list position from the object name, then is replaced by the item's own index.
	/// OnSell sends it, and OnMount passes it to getMyHead.
	/// </summary>
	int idx;

	void Start () {
		info=this.transform.FindChild("Default_info");

		btnSell=this.transform.FindChild("BTN_Sell");
		btnMount=this.transform.FindChild("BTN_Mount");
		mountComplete=this.transform.FindChild("BTN_Mount_Complete");
		// The object name must be an integer string, or int.Parse throws before the buttons are
		// wired.
		idx=int.Parse(this.transform.name);

		// EventDelegate resolves "OnSell" and "OnMount" by name, so those public methods must keep
		// their names.
		EventDelegate clickHandler=new EventDelegate(this,"OnSell");
		btnSell.GetComponent<UIButton>().onClick.Add(clickHandler);

		clickHandler=new EventDelegate(this,"OnMount");
		btnMount.GetComponent<UIButton>().onClick.Add(clickHandler);
		
		this.initializeItem(idx);
	}
	
	public void OnSell(){
		// DontRequireReceiver means a MainManager without an OnHeadSell handler causes no error.
		GameObject.Find("MainManager").SendMessage("OnHeadSell",idx,SendMessageOptions.DontRequireReceiver);
	}

	private void initializeItem(int index){
		// The index argument is the list position; the local is then overwritten with the item's
		// own index.
		Account.HeadPeace item=myAccount.instance.account.mHeadList[index];
		index=item.index;
		idx=index;

		// Both branches hide Mount and Sell and differ only in mountComplete. The buttons appear
		// later only through setBTN or sellResult.
		if(item.index==myAccount.instance.account.mHeadIndex){
			mountComplete.gameObject.SetActive(true);		
			btnMount.gameObject.SetActive(false);
			btnSell.gameObject.SetActive(false);
		}else{
			mountComplete.gameObject.SetActive(false);		
			btnMount.gameObject.SetActive(false);
			btnSell.gameObject.SetActive(false);
		}

		// The New icon is shown for this pass and the flag is cleared on the item read here.
		if(item.bNew){
			info.FindChild("New_icon").gameObject.SetActive(true);
			item.bNew=false;
		}else{		
			info.FindChild("New_icon").gameObject.SetActive(false);
		}

		HeadpieceStorage.Item headData  = HeadpieceStorage.Get(item.headId);
		// A stat of zero or less leaves an empty label and dims the label and icon to half alpha.
		// Positive values are formatted; for example, damage 15 shows "+15%", speed 10 shows
		// "-10%", and posion 20 shows "20DPS(10s)". This path does not raise alpha back to 1.
		if(item.damage<=0){
			info.FindChild("UILabel_stat1").GetComponent<UILabel> ().text = string.Empty;
			info.FindChild("UILabel_stat1").GetComponent<UILabel> ().alpha=0.5f;
			info.FindChild("icon_1").GetComponent<UISprite> ().alpha=0.5f;
		}else{
			info.FindChild("UILabel_stat1").GetComponent<UILabel> ().text = string.Format("+{0}%", item.damage);
		}

		if(item.speed<=0){
			info.FindChild("UILabel_stat2").GetComponent<UILabel> ().text = string.Empty;
			info.FindChild("UILabel_stat2").GetComponent<UILabel> ().alpha=0.5f;	
			info.FindChild("icon_2").GetComponent<UISprite> ().alpha=0.5f;
		}else{
			info.FindChild("UILabel_stat2").GetComponent<UILabel> ().text = string.Format("-{0}%", item.speed);
		}

		if(item.warriorCount<=0){
			info.FindChild("UILabel_stat3").GetComponent<UILabel> ().text = string.Empty;
			info.FindChild("UILabel_stat3").GetComponent<UILabel> ().alpha=0.5f;
			info.FindChild("icon_3").GetComponent<UISprite> ().alpha=0.5f;
		}else{
			info.FindChild("UILabel_stat3").GetComponent<UILabel> ().text = string.Format("+{0}%", item.warriorCount);
		}

		if(item.posion<=0){
			info.FindChild("UILabel_stat4").GetComponent<UILabel> ().text = string.Empty;
			info.FindChild("UILabel_stat4").GetComponent<UILabel> ().alpha=0.5f;
			info.FindChild("icon_4").GetComponent<UISprite> ().alpha=0.5f;
		}else{
			info.FindChild("UILabel_stat4").GetComponent<UILabel> ().text = string.Format("{0}DPS(10s)", item.posion);
		}

		// info update
		UILocalize iLocal=info.FindChild("UILabel_name").GetComponent<UILocalize> ();
		// A UILocalize already on the label keeps its old key here; only sellResult replaces it.
		if(iLocal==null){
			info.FindChild("UILabel_name").gameObject.AddComponent<UILocalize>().key = headData.Name;
		}

		Transform Mesh = info.FindChild ("Mesh").GetChild (0);
		// The model prefab is loaded from "prefab/Headpiece_GUI/" plus the item data's prefab
		// name.
		GameObject prefab=Resources.Load("prefab/Headpiece_GUI/"+headData.prefab, typeof(GameObject)) as GameObject;
		if (prefab==null) {
			Debug.LogWarning("car is null");
		}
		GameObject Headpiece= (GameObject)Instantiate(prefab);
		// Placed under the first child of Mesh with unit scale and zero local position and
		// rotation, so it sits at that slot's origin.
		Headpiece.transform.parent=Mesh.transform;
		Headpiece.transform.localScale=Vector3.one;
		Headpiece.transform.localPosition=Vector3.zero;
		Headpiece.transform.localEulerAngles=Vector3.zero;

		// star count update
		Transform stars=this.transform.FindChild("Star");
		// Turns on the first starCount stars (child 0 on, child 1 off) and leaves the rest as they
		// were. Star needs at least starCount children.
		for(int i=0;i<item.starCount;i++)
		{
			stars.GetChild(i).GetChild(0).gameObject.SetActive(true);
			stars.GetChild(i).GetChild(1).gameObject.SetActive(false);
		}
	}

	public void OnMount(){
		// The head is looked up through AccountManager by item index, not by list position. Only
		// this entry's buttons change here; other entries keep their state until unMountInit or
		// sellResult runs on them.
		Account.HeadPeace item=MonoSingleton<AccountManager>.instance.getMyHead(idx);	
		myAccount.instance.account.mHeadIndex=item.index;
		mountComplete.gameObject.SetActive(true);	
		btnMount.gameObject.SetActive(false);
		btnSell.gameObject.SetActive(false);
		GameObject.Find("MainManager").SendMessage("OnHeadMount",SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Re-reads the item by the name's list position and shows mountComplete only if that item is
	/// still the mounted one.
	/// </summary>
	public void unMountInit(){
		int index=int.Parse(this.transform.name);
		Account.HeadPeace item=myAccount.instance.account.mHeadList[index];
		if(item.index==myAccount.instance.account.mHeadIndex){
			mountComplete.gameObject.SetActive(true);		
			btnMount.gameObject.SetActive(false);
			btnSell.gameObject.SetActive(false);
		}else{
			mountComplete.gameObject.SetActive(false);		
			btnMount.gameObject.SetActive(false);
			btnSell.gameObject.SetActive(false);
		}
	}

	public void MountInit(){
		mountComplete.gameObject.SetActive(true);		
		btnMount.gameObject.SetActive(false);
		btnSell.gameObject.SetActive(false);
	}

	public void ChangeContents(){
	}

	public void setInit(){
	}

	/// <summary>
	/// Called after the head list changes. An entry whose position is at or past the new Count
	/// hides itself; for example, if the list shrinks from 5 to 4, entry "4" hides. For entries not
	/// mounted, only the one whose position equals mIdx shows Mount and Sell.
	/// </summary>
	public void sellResult(int mIdx){
		int index=int.Parse(this.transform.name);
		int size=myAccount.instance.account.mHeadList.Count;
		if(index>=size){
			this.transform.gameObject.SetActive(false);
			return;
		}
		
		Account.HeadPeace item=myAccount.instance.account.mHeadList[index];
		index=item.index;
		idx=index;
		
		if(item.index==myAccount.instance.account.mHeadIndex){
			mountComplete.gameObject.SetActive(true);		
			btnMount.gameObject.SetActive(false);
			btnSell.gameObject.SetActive(false);
		}else{
			int nameIdx=int.Parse(this.transform.name);
			if(mIdx==nameIdx){
				mountComplete.gameObject.SetActive(false);		
				btnMount.gameObject.SetActive(true);
				btnSell.gameObject.SetActive(true);
			}else{
				mountComplete.gameObject.SetActive(false);		
				btnMount.gameObject.SetActive(false);
				btnSell.gameObject.SetActive(false);

			}
		}
		
		if(item.bNew){
			info.FindChild("New_icon").gameObject.SetActive(true);
			item.bNew=false;
		}else{		
			info.FindChild("New_icon").gameObject.SetActive(false);
		}
		
		HeadpieceStorage.Item headData	= HeadpieceStorage.Get(item.headId);
		
		if(item.damage<=0){
			info.FindChild("UILabel_stat1").GetComponent<UILabel> ().text = string.Empty;
			info.FindChild("UILabel_stat1").GetComponent<UILabel> ().alpha=0.5f;
			info.FindChild("icon_1").GetComponent<UISprite> ().alpha=0.5f;
		}else{
			info.FindChild("UILabel_stat1").GetComponent<UILabel> ().text = string.Format("+{0}%", item.damage);
			// Alpha is restored to 1 because this entry may be reused for a head whose stat was
			// zero and was dimmed before.
			info.FindChild("UILabel_stat1").GetComponent<UILabel> ().alpha=1f;
			info.FindChild("icon_1").GetComponent<UISprite> ().alpha=1f;
		}
		
		if(item.speed<=0){
			info.FindChild("UILabel_stat2").GetComponent<UILabel> ().text = string.Empty;
			info.FindChild("UILabel_stat2").GetComponent<UILabel> ().alpha=0.5f;	
			info.FindChild("icon_2").GetComponent<UISprite> ().alpha=0.5f;
		}else{
			info.FindChild("UILabel_stat2").GetComponent<UILabel> ().text = string.Format("-{0}%", item.speed);
			info.FindChild("UILabel_stat2").GetComponent<UILabel> ().alpha=1f;
			info.FindChild("icon_2").GetComponent<UISprite> ().alpha=1f;
		}
		
		if(item.warriorCount<=0){
			info.FindChild("UILabel_stat3").GetComponent<UILabel> ().text = string.Empty;
			info.FindChild("UILabel_stat3").GetComponent<UILabel> ().alpha=0.5f;
			info.FindChild("icon_3").GetComponent<UISprite> ().alpha=0.5f;
		}else{
			info.FindChild("UILabel_stat3").GetComponent<UILabel> ().text = string.Format("+{0}%", item.warriorCount);
			info.FindChild("UILabel_stat3").GetComponent<UILabel> ().alpha=1f;
			info.FindChild("icon_3").GetComponent<UISprite> ().alpha=1f;
		}
		
		if(item.posion<=0){
			info.FindChild("UILabel_stat4").GetComponent<UILabel> ().text = string.Empty;
			info.FindChild("UILabel_stat4").GetComponent<UILabel> ().alpha=0.5f;
			info.FindChild("icon_4").GetComponent<UISprite> ().alpha=0.5f;
		}else{
			info.FindChild("UILabel_stat4").GetComponent<UILabel> ().text = string.Format("{0}DPS(10s)", item.posion);
			info.FindChild("UILabel_stat4").GetComponent<UILabel> ().alpha=1f;
			info.FindChild("icon_4").GetComponent<UISprite> ().alpha=1f;
		}
		
		// info update
		UILocalize iLocal=info.FindChild("UILabel_name").GetComponent<UILocalize> ();
		if(iLocal==null){
			info.FindChild("UILabel_name").gameObject.AddComponent<UILocalize>().key = headData.Name;
		}else{
			// The old UILocalize is removed and a new one added so the key follows the new head.
			// Destroy is deferred to the end of the frame, so both components exist briefly.
			Destroy(iLocal);
			info.FindChild("UILabel_name").gameObject.AddComponent<UILocalize>().key = headData.Name;
		}
		
		Transform Mesh = info.FindChild ("Mesh").GetChild (0);
		// Removes the previous model before adding the new one; that destroy also happens at the
		// end of the frame.
		if(Mesh.childCount!=0){
			Destroy(Mesh.GetChild(0).gameObject);
		}
		GameObject prefab=Resources.Load("prefab/Headpiece_GUI/"+headData.prefab, typeof(GameObject)) as GameObject;
		if (prefab==null) {
			Debug.LogWarning("car is null");
		}
		GameObject Headpiece= (GameObject)Instantiate(prefab);
		Headpiece.transform.parent=Mesh.transform;
		Headpiece.transform.localScale=Vector3.one;
		Headpiece.transform.localPosition=Vector3.zero;
		Headpiece.transform.localEulerAngles=Vector3.zero;
		
		// star count update
		Transform stars=this.transform.FindChild("Star");
		// Resets all four stars to off before lighting starCount of them; for example, starCount 2
		// leaves stars 0 and 1 lit and 2 and 3 dark. Star must have at least four children.
		for(int i=0;i<4;i++)
		{
			stars.GetChild(i).GetChild(0).gameObject.SetActive(false);
			stars.GetChild(i).GetChild(1).gameObject.SetActive(true);
		}

		for(int i=0;i<item.starCount;i++)
		{
			stars.GetChild(i).GetChild(0).gameObject.SetActive(true);
			stars.GetChild(i).GetChild(1).gameObject.SetActive(false);
		}



	}

	/// <summary>
	/// Only hides entries past the end of the list or refreshes the New icon; stats, model and
	/// buttons are left unchanged.
	/// </summary>
	public void setInit2(){
		int index=int.Parse(this.transform.name);
		int size=myAccount.instance.account.mHeadList.Count;
		if(index>=size){
			this.transform.gameObject.SetActive(false);
			return;
		}
		
		Account.HeadPeace item=myAccount.instance.account.mHeadList[index];

		if(item.bNew){
			info.FindChild("New_icon").gameObject.SetActive(true);
			item.bNew=false;
		}else{		
			info.FindChild("New_icon").gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Has no effect on the mounted entry, so Mount and Sell never appear beside mountComplete.
	/// </summary>
	public void setBTN(bool b){
		if(mountComplete.gameObject.activeSelf)
			return;

		if (b) {
			btnMount.gameObject.SetActive (true);
			btnSell.gameObject.SetActive (true);
		} else {
			btnMount.gameObject.SetActive(false);
			btnSell.gameObject.SetActive (false);
		}
	}



}
