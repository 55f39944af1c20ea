/*
 * Drives a panel with two reward rows: a like row whose OK or Complete button follows the
 * account's bFbLike flag, and an ad row with a cooldown. lastViewAdTime holds the DateTime ticks
 * at which the cooldown ends, or 0 when none is running. OnChangeAd starts a two-minute cooldown,
 * Start rebuilds the row state from the stored value, and FixedUpdate counts down while bChk is
 * set, clearing the value once the end time passes.
 */
using UnityEngine;

public class SubAdControl : MonoBehaviour {

	bool bChk = false;
	UILabel lbTime = null;
	/// <summary>
	/// Remaining cooldown, recomputed on every physics step as end time minus now.
	/// </summary>
	System.TimeSpan mCompareTime;
	void Start () {
		Transform mTran = transform.FindChild("Info_Like");

		if (!myAccount.instance.account.bFbLike)
		{
			mTran.FindChild("BTN_Ok").gameObject.SetActive(true);
			mTran.FindChild("BTN_Complete").gameObject.SetActive(false);
		}
		else
		{
			mTran.FindChild("BTN_Ok").gameObject.SetActive(false);
			mTran.FindChild("BTN_Complete").gameObject.SetActive(true);
		}

		mTran = transform.FindChild("Info_AD");

		int value = MonoSingleton<AccountManager>.instance.QuestItem.AD_Ruby;
		if (myAccount.instance.account.lastViewAdTime == 0)
		{
			mTran.FindChild("BTN_Ok").gameObject.SetActive(true);
			mTran.FindChild("BTN_Time").gameObject.SetActive(false);
			mTran.FindChild("Label_Price").GetComponent<UILabel>().text = value.ToString();
		}
		else
		{
			System.DateTime mDate = new System.DateTime(myAccount.instance.account.lastViewAdTime);
			// End time minus now; a negative span means the cooldown has already run out.
			System.TimeSpan mSpan = mDate - System.DateTime.Now;
			mTran.FindChild("Label_Price").GetComponent<UILabel>().text = value.ToString();
			if(mSpan.TotalSeconds < 0)
			{
				bChk = false;
				mTran.FindChild("BTN_Ok").gameObject.SetActive(true);
				mTran.FindChild("BTN_Time").gameObject.SetActive(false);
			}
			else
			{
				bChk = true;
				mTran.FindChild("BTN_Ok").gameObject.SetActive(false);
				mTran.FindChild("BTN_Time").gameObject.SetActive(true);
				// The label is only cached here when a countdown is live; OnChangeAd looks it up
				// itself if it is still null.
				lbTime = mTran.FindChild("BTN_Time").FindChild("Label_Time").GetComponent<UILabel>();
			}
		}
	}

	void FixedUpdate()
	{
		if (!bChk) return;

		mCompareTime = new System.DateTime(myAccount.instance.account.lastViewAdTime) - System.DateTime.Now;
		if (mCompareTime.TotalSeconds < 0)
		{
			Transform mTran = transform.FindChild("Info_AD");
			mTran.FindChild("BTN_Ok").gameObject.SetActive(true);
			mTran.FindChild("BTN_Time").gameObject.SetActive(false);
			bChk = false;

			// Resetting to 0 lets Start take the idle branch the next time the panel opens.
			myAccount.instance.account.lastViewAdTime = 0L;
		}
		else
		{
			// Only the minute and second components are shown, so 90 s left gives "01:30"; hours
			// are not displayed, which fits the two-minute cooldown.
			lbTime.text = string.Format("{0:00}:{1:00}", mCompareTime.Minutes, mCompareTime.Seconds);
		}
	}

	/// <summary>
	/// Re-applies the like buttons after bFbLike has changed while the panel is open.
	/// </summary>
	public void OnChangeLike()
	{
		Transform mTran = transform.FindChild("Info_Like");

		if (!myAccount.instance.account.bFbLike)
		{
			mTran.FindChild("BTN_Ok").gameObject.SetActive(true);
			mTran.FindChild("BTN_Complete").gameObject.SetActive(false);
		}
		else
		{
			mTran.FindChild("BTN_Ok").gameObject.SetActive(false);
			mTran.FindChild("BTN_Complete").gameObject.SetActive(true);
		}
	}

	public void OnChangeAd()
	{
		bChk = true;
		myAccount.instance.account.lastViewAdTime = System.DateTime.Now.AddMinutes(2d).Ticks;
		Transform mTran = transform.FindChild("Info_AD");
		mTran.FindChild("BTN_Ok").gameObject.SetActive(false);
		mTran.FindChild("BTN_Time").gameObject.SetActive(true);

		if (lbTime == null)
		{
			lbTime = mTran.FindChild("BTN_Time").FindChild("Label_Time").GetComponent<UILabel>();
		}
	}
}
