/*
 * Builds and refreshes a scroll view that holds one headItem slot per entry of the account's
 * mHeadList. setInit creates the view from a prefab when it is absent. It then either fills an
 * empty grid, after moving the selected head to the front, or asks the existing slots to refresh.
 * OnAddItems destroys the view so that setInit rebuilds it, and ResetSellInit updates the slots
 * after a sale. The "n/total" counter is written 0.2 s later by SetUILabel from mID. The class
 * also runs the BTN_Free cooldown from lastViewHeadTime, and FixedUpdate ticks it while bChk is
 * set.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class SubHeadControl : MonoBehaviour {

	public GameObject scrollView;

	public GameObject slotPrefabs;
	public GameObject scrollprefabs;
	public GameObject scrollTran;

	public GameObject col;
	public GameObject dragBack;
	public UILabel labelCnt;

	Vector3 springPos;
	float posX;
	/// <summary>
	/// Position of the selected head in mHeadList, used by the spring-panel offset helpers.
	/// </summary>
	int mHead = 0;
	int count = 0;

	int childCnt = 0;

	int getPosHead = 0;

	/// <summary>
	/// One-based position shown as the first number of the counter.
	/// </summary>
	int mID = 0;

	void Start()
	{
	}
	
	void Update()
	{
	}

	void testSping()
	{
		Vector3 temp = scrollView.GetComponent<SpringPanel>().target;
		SpringPanel.Begin(scrollView, new Vector3(temp.x - 200, temp.y, temp.z), 8f);
	}

	void InitPos(int mInt)
	{
	}

	void initializePos()
	{
		Vector3 temp = scrollView.GetComponent<SpringPanel>().target;
		SpringPanel.Begin(scrollView, new Vector3(temp.x - (220 * mHead), temp.y, temp.z), 8f);
	}

	IEnumerator testSp()
	{
		// Each pass reads the panel's current target and moves it a further 220*i to the left, so
		// the offsets add up: with mHead 2 the total shift is 0+220+440 = 660.
		for (int i = 0; i <= mHead; i++)
		{
			Vector3 temp = scrollView.GetComponent<SpringPanel>().target;
			SpringPanel.Begin(scrollView, new Vector3(temp.x - (220 * i), temp.y, temp.z), 8f);
			yield return new WaitForSeconds(0.2f);
		}
		
	}


	void initializePos2()
	{
		scrollView.GetComponent<SpringPanel>().target = springPos;
		SpringPanel.Begin(scrollView, new Vector3(posX, springPos.y, springPos.z), 8f);
	}


	void initialPosScroll()
	{
		int weaponId = myAccount.instance.account.weaponID;
		int weapon = WeaponStorage.Get(weaponId).Weapon;
		// Weapon 1 maps to the start of the bar; any other value maps to weapon/20, so weapon 10
		// gives 0.5.
		if (weapon == 1)
		{
			scrollView.GetComponent<UIScrollBar>().value = 0f;
		}
		else
		{
			float scrollPos = weapon / 20f;
			scrollView.GetComponent<UIScrollBar>().value = scrollPos;
		}
	}


	public void ChangeCntLabel(string strCnt)
	{
		int len = myAccount.instance.account.mHeadList.Count;
		// strCnt is a zero-based index string: "04" with 12 heads gives "5/12". A non-numeric
		// string makes int.Parse throw.
		labelCnt.text = string.Format("{0}/{1}", int.Parse(strCnt) + 1, len);
		
	}


	/// <summary>
	/// Moves the entry whose index equals mHeadIndex to the front of mHeadList; nothing changes if
	/// it is already first or is not found.
	/// </summary>
	void changeList()
	{
		int cnt = myAccount.instance.account.mHeadList.Count;
		for (int i = 0; i < cnt; i++)
		{
			Account.HeadPeace mPeace = myAccount.instance.account.mHeadList[i];
			if (mPeace.index == myAccount.instance.account.mHeadIndex)
			{
				if (i != 0)
				{
					myAccount.instance.account.mHeadList.RemoveAt(i);
					myAccount.instance.account.mHeadList.Insert(0, mPeace);
				}
				break;
			}
		}
	}

	public void setInit()
	{
		labelCnt.text = string.Empty;
		if (scrollView == null)
		{
			scrollView = NGUITools.AddChild(scrollTran, scrollprefabs);
		}

		Transform mTran = scrollView.transform.GetChild(0);
		
		int cnt = mTran.childCount;

		col.GetComponent<UIDragScrollView>().scrollView = scrollView.GetComponent<UIScrollView>();
		dragBack.GetComponent<UIDragScrollView>().scrollView = scrollView.GetComponent<UIScrollView>();

		childCnt = cnt;

		int maxHead = myAccount.instance.account.mHeadList.Count;
		
		// An empty grid is built from scratch; a filled grid only has each slot refresh through
		// setInit2.
		if(cnt == 0)
		{
			changeList();
			maxHead = myAccount.instance.account.mHeadList.Count;
			// The counter starts tweening its colour once the list holds 50 or more heads.
			if (maxHead >= 50)
			{
				labelCnt.transform.GetComponent<TweenColor>().enabled = true;
			}
			else
			{
				labelCnt.transform.GetComponent<TweenColor>().enabled = false;
			}

			for(int i = 0; i < maxHead; ++i)
			{
				GameObject go = NGUITools.AddChild(mTran.gameObject, slotPrefabs);
				// Slot names are the zero-padded index, such as 00, 07 or 12.
				go.name = i.ToString("D2");

				headItem slot = go.GetComponent<headItem>();
				if (slot == null)
				{
					slot = go.AddComponent<headItem>();
				}
				
				slot.setInit();
			}

			int maxsize = myAccount.instance.account.mHeadList.Count;
			for (int i = 0; i < maxsize; i++)
			{
				Account.HeadPeace mPeace = myAccount.instance.account.mHeadList[i];
				// changeList has already moved the selected head to index 0, so when that head is
				// present the search stops there.
				if (mPeace.index == myAccount.instance.account.mHeadIndex)
				{
					mHead = i;
					break;
				}
			}
			// Repositioning happens on the grid's next update; 0.2 s later SetUILabel writes the
			// counter as 1 of the total.
			mTran.GetComponent<UIGrid>().repositionNow = true;
			mID = 1;
			Invoke("SetUILabel", 0.2f);

		}
		else
		{
			int slotCount = mTran.childCount;
			for (int i = 0; i < slotCount; i++)
			{
				headItem slot = mTran.GetChild(i).GetComponent<headItem>();
				slot.setInit2();
			}
		}


		childCnt = mTran.childCount;
		mTran = transform.FindChild("BTN_Free");

		if (myAccount.instance.account.lastViewHeadTime == 0)
		{
			mTran.FindChild("BTN_AD").gameObject.SetActive(true);
			mTran.FindChild("BTN_Wait").gameObject.SetActive(false);
			bChk = false;
		}
		else
		{
			System.DateTime mDate = new System.DateTime(myAccount.instance.account.lastViewHeadTime);
			// lastViewHeadTime holds the cooldown's end in ticks; end minus now below zero means
			// the cooldown is over.
			System.TimeSpan mSpan = mDate - System.DateTime.Now;
			if (mSpan.TotalSeconds < 0)
			{
				bChk = false;
				if (lbTime == null)
				{
					lbTime = mTran.FindChild("BTN_Wait").FindChild("Label_Time").GetComponent<UILabel>();
				}
				lbTime.text = string.Empty;
				mTran.FindChild("BTN_AD").gameObject.SetActive(true);
				mTran.FindChild("BTN_Wait").gameObject.SetActive(false);
			}
			else
			{
				bChk = true;
				mTran.FindChild("BTN_AD").gameObject.SetActive(false);
				mTran.FindChild("BTN_Wait").gameObject.SetActive(true);
				if (lbTime == null)
				{
					lbTime = mTran.FindChild("BTN_Wait").FindChild("Label_Time").GetComponent<UILabel>();
				}
			}
		}
	}

	void SetUILabel()
	{
		int cnt = myAccount.instance.account.mHeadList.Count;
		labelCnt.text = string.Format("{0}/{1}", mID, cnt);
	}

	bool bChk = false;
	UILabel lbTime = null;
	System.TimeSpan mCompareTime;
	void FixedUpdate()
	{
		if (!bChk) return;

		mCompareTime = new System.DateTime(myAccount.instance.account.lastViewHeadTime) - System.DateTime.Now;
		if (mCompareTime.TotalSeconds < 0)
		{
			Transform mTran = transform.FindChild("BTN_Free");
			mTran.FindChild("BTN_AD").gameObject.SetActive(true);
			mTran.FindChild("BTN_Wait").gameObject.SetActive(false);
			bChk = false;

			myAccount.instance.account.lastViewHeadTime = 0L;
		}
		else
		{
			// Uses the Hours component rather than TotalHours, so a span of a day or more shows
			// only the leftover hours.
			lbTime.text = string.Format("{0:00}:{1:00}:{2:00}", mCompareTime.Hours, mCompareTime.Minutes, mCompareTime.Seconds);
		}
	}


	public void ResetInit(int idx)
	{
		OnAddItems();
	}
	public void ResetSellInit(int idx,int order)
	{
		if (scrollView == null)
		{
			scrollView = NGUITools.AddChild(scrollTran, scrollprefabs);
		}

		Transform mTran = scrollView.transform.GetChild(0);

		int cnt = mTran.childCount;

		col.GetComponent<UIDragScrollView>().scrollView = scrollView.GetComponent<UIScrollView>();
		dragBack.GetComponent<UIDragScrollView>().scrollView = scrollView.GetComponent<UIScrollView>();

		childCnt = cnt;

		int maxHead = myAccount.instance.account.mHeadList.Count;
		if (maxHead >= 50)
		{
			labelCnt.transform.GetComponent<TweenColor>().enabled = true;
		}
		else
		{
			labelCnt.transform.GetComponent<TweenColor>().enabled = false;
		}

		if (cnt == 0)
		{
			// With no slots there is nothing to update; only the tween state has been changed.
			return;
		}
		else
		{
			// order is the zero-based position after the sale, and mID is its one-based form
			// capped at the list size: order 11 with 11 heads left shows 11/11, not 12/11.
			mID = order + 1;

			if (maxHead < mID)
			{
				mID = maxHead;
			}
			int itemCnt = mTran.childCount;
			for (int i = 0; i < itemCnt; i++)
			{
				headItem slot = mTran.GetChild(i).GetComponent<headItem>();
				slot.sellResult(order);
			}

			Invoke("SetUILabel", 0.2f);
		}
	}




	public void OnAddItems()
	{
		if (scrollView != null)
		{
			// Deactivating first hides the view at once, because Destroy only takes effect at the
			// end of the frame; clearing the field makes setInit create a fresh view.
			scrollView.SetActive(false);
			Destroy(scrollView);
			scrollView = null;
		}
		count = 0;
		setInit();
	}

	public void unMount()
	{
		if (scrollView == null)
		{
			scrollView = NGUITools.AddChild(gameObject, scrollprefabs);
		}

		Transform mTran = scrollView.transform.GetChild(0);

		int cnt = mTran.childCount;

		if (cnt != 0)
		{
			int maxHead = myAccount.instance.account.mHeadList.Count;
			// The loop walks by head count, so the grid needs at least that many children for
			// GetChild to succeed.
			for (int i = 0; i < maxHead; ++i)
			{
				headItem slot = mTran.GetChild(i).GetComponent<headItem>();
				slot.unMountInit();
			}
		}
	}

	public void OnLeft()
	{
	}


	public void OnRight()
	{
	}

}
