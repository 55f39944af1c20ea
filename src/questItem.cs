/*
 * Sets up one row of three quest slots from the player's current quest id. Awake caches each
 * slot's Info, Select and Clear children. ChangeInfo derives three quest ids from the GameObject's
 * numeric name and compares each with myAccount's questId. The current slot shows Select plus
 * notices derived from refID, earlier slots show Clear, and later slots show notices looked up
 * through QuestStorage and HeadpieceStorage. It ends by writing 1-based quest numbers into each
 * slot's label.
 */
#region Header
using UnityEngine;
#endregion

#region questItem
public class questItem : MonoBehaviour
{	
	private Transform infoSlot1;
	private Transform selectSlot1;
	private Transform clearSlot1;
	private Transform infoSlot2;
	private Transform selectSlot2;
	private Transform clearSlot2;
	private Transform infoSlot3;
	private Transform selectSlot3;
	private Transform clearSlot3;

	void Awake()
	{				
		// Each chained FindChild needs its child to exist; a missing Slot_N, Info, Select or Clear
		// yields null and the next call throws.
		infoSlot1 = transform.FindChild("Slot_1").FindChild("Info");
		selectSlot1 = transform.FindChild("Slot_1").FindChild("Select");
		clearSlot1 = transform.FindChild("Slot_1").FindChild("Clear");
		
		infoSlot2 = transform.FindChild("Slot_2").FindChild("Info");
		selectSlot2 = transform.FindChild("Slot_2").FindChild("Select");
		clearSlot2 = transform.FindChild("Slot_2").FindChild("Clear");
		
		infoSlot3 = transform.FindChild("Slot_3").FindChild("Info");
		selectSlot3 = transform.FindChild("Slot_3").FindChild("Select");
		clearSlot3 = transform.FindChild("Slot_3").FindChild("Clear");
	}
	
	public void ChangeInfo(int refID)
	{	
		// The GameObject name must parse as an integer, or int.Parse throws. A row named "2" gives
		// idx 6, quest ids 10006, 10007 and 10008, and labels 7, 8 and 9.
		int idx = int.Parse(transform.name);
		idx *= 3;
		int id1 = idx + 10000; // id of first slot
		int id2 = idx + 10001; // id of second slot
		int id3 = idx + 10002; // id of third slot
		int questId = myAccount.instance.account.questId; // current id
		int iSlotNoti = 0; //노티
		int iCount = 0;

		// refID 0 skips the HeadpieceStorage lookup, so a current slot then shows only its Select
		// marker.
		if(refID != 0)
		{
			iSlotNoti = HeadpieceStorage.proGet(refID).Slot_Notice;	
		}	

		// Each slot is current, cleared or upcoming. Markers are only switched on here, never off,
		// so anything already active stays active across calls.
		if(id1 == questId) // current
		{						
			selectSlot1.gameObject.SetActive(true);			
			if(refID != 0)
			{
				transform.FindChild("Slot_1").FindChild("Notice_Normal").gameObject.SetActive(true);	
				
				// Notice level 1 adds nothing beyond Notice_Normal; level 2 also shows
				// Notice_Warrior.
				if(iSlotNoti == 1)
				{
				}
				else if(iSlotNoti == 2)
				{
					transform.FindChild("Slot_1").FindChild("Notice_Warrior").gameObject.SetActive(true);
				}
			}				
		}
		else if(id1 < questId) // old
		{
			clearSlot1.gameObject.SetActive(true);		
		}
		else if(id1 > questId) // new
		{
			// An upcoming slot takes its notice from that quest's own Quest_Ref rather than from
			// refID. A Quest_Ref of 0 shows no notice, and iCount is reused to hold the notice
			// level.
			iCount = QuestStorage.Get(id1).Quest_Ref;
			
			if(iCount != 0)
			{
				iCount = HeadpieceStorage.proGet(iCount).Slot_Notice;				  
						
				if(iCount == 1) // 초보전사	
				{
					transform.FindChild("Slot_1").FindChild("Notice_Normal").gameObject.SetActive(true);	
				}
				else if(iCount == 2) // 백전전사	
				{
					transform.FindChild("Slot_1").FindChild("Notice_Normal").gameObject.SetActive(true);	
					transform.FindChild("Slot_1").FindChild("Notice_Warrior").gameObject.SetActive(true);	
				}
			}
		}
		
		if(id2 == questId)
		{			
			selectSlot2.gameObject.SetActive(true);			
			if(refID != 0)
			{
				transform.FindChild("Slot_2").FindChild("Notice_Normal").gameObject.SetActive(true);	
				
				if(iSlotNoti == 1)
				{
				}
				else if(iSlotNoti == 2)
				{
					transform.FindChild("Slot_2").FindChild("Notice_Warrior").gameObject.SetActive(true);
				}
			}	
		}
		else if(id2 < questId)
		{
			clearSlot2.gameObject.SetActive(true);
		}
		else if(id2 > questId)
		{
			iCount = QuestStorage.Get(id2).Quest_Ref;
			
			if(iCount != 0)
			{
				iCount = HeadpieceStorage.proGet(iCount).Slot_Notice;				  
						
				if(iCount == 1) // 초보전사	
				{
					transform.FindChild("Slot_2").FindChild("Notice_Normal").gameObject.SetActive(true);	
				}
				else if(iCount == 2) // 백전전사	
				{
					transform.FindChild("Slot_2").FindChild("Notice_Normal").gameObject.SetActive(true);	
					transform.FindChild("Slot_2").FindChild("Notice_Warrior").gameObject.SetActive(true);	
				}
			}
		}
				
		if(id3 == questId)
		{						
			selectSlot3.gameObject.SetActive(true);			
			if(refID != 0)
			{
				transform.FindChild("Slot_3").FindChild("Notice_Normal").gameObject.SetActive(true);	
				
				if(iSlotNoti == 1)
				{
				}
				else if(iSlotNoti == 2)
				{
					transform.FindChild("Slot_3").FindChild("Notice_Warrior").gameObject.SetActive(true);
				}
			}		
			
			// Advertisement
			if(questId == 10149 )
			{
				transform.FindChild("Slot_3").FindChild("UILabel_Num").gameObject.SetActive(false);	
				transform.FindChild("Slot_3").FindChild("UILabel_Day").gameObject.SetActive(false);	
				transform.FindChild("Slot_3").FindChild("Label_Wait").gameObject.SetActive(true);	
				
			}
		}
		else if(id3 < questId)
		{
			clearSlot3.gameObject.SetActive(true);
		}
		else if(id3 > questId)
		{
			iCount = QuestStorage.Get(id3).Quest_Ref;
			
			if(iCount != 0)
			{
				iCount = HeadpieceStorage.proGet(iCount).Slot_Notice;				  
						
				if(iCount == 1) // 초보전사	
				{
					transform.FindChild("Slot_3").FindChild("Notice_Normal").gameObject.SetActive(true);	
				}
				else if(iCount == 2) // 백전전사	
				{
					transform.FindChild("Slot_3").FindChild("Notice_Normal").gameObject.SetActive(true);	
					transform.FindChild("Slot_3").FindChild("Notice_Warrior").gameObject.SetActive(true);	
				}
			}
		}
		// Count
		transform.FindChild("Slot_1").FindChild("UILabel_Num").GetComponent<UILabel>().text = (idx+1).ToString();
		// Labels are 1-based: slots 1 to 3 show idx+1 to idx+3.
		transform.FindChild("Slot_2").FindChild("UILabel_Num").GetComponent<UILabel>().text = (idx+2).ToString();
		transform.FindChild("Slot_3").FindChild("UILabel_Num").GetComponent<UILabel>().text = (idx+3).ToString();
	}			
}
#endregion
