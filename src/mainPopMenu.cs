/*
 * Drives a pop-up root object whose child panels (exit, cloud save, message, buy, upgrade, sell)
 * are opened by the public methods, each of which activates one panel and the root. Two stored
 * actions carry the outcome: mCallback runs with no arguments when Back, No or OK is pressed, and
 * buyCallback receives true or false from the Yes/No handlers of the purchase-style panels.
 * Buttons are bound by handler name through EventDelegate, and several panels clear and rebind
 * their buttons on every open. OnDisable hides every child but the first, so the next open shows
 * only the requested panel. GV.bNet blocks Back, Save and Load while a save or load is in
 * progress.
 */
using UnityEngine;
using System.Collections;

public class mainPopMenu : MonoBehaviour {

	/// <summary>
	/// Awake binds indices 0 to 6 in a fixed order (Yes, No, OK, Save, Load, cash Back, Back), so
	/// the array needs at least seven entries in that order.
	/// </summary>
	public UIButton[] buttons;
    public GameObject buyEffect;
    public GameObject upEffect;

    private Animation mAnim;
    private bool bPress;
    private bool aniDir;

    /// <summary>
    /// Run once by OnBack, OnNo or OnOk in place of hiding the root, then set to null, so a later
    /// open without a callback just hides.
    /// </summary>
    private System.Action mCallback;

    /// <summary>
    /// Set by OnBuyGoldPopup and spent by OnBuyGold, which resets it to zero.
    /// </summary>
    private int hPrice = 0;

    /// <summary>
    /// Each pop-up overwrites this, so only the most recently opened one receives the result.
    /// </summary>
    private System.Action<bool> buyCallback;

    /// <summary>
    /// Plays forward from time 0 or backward from the clip's end at speed -1. It waits one clip
    /// length, then calls the callback. For a 0.5 s clip with aniDir false, time starts at 0.5 and
    /// reaches 0 after the 0.5 s wait.
    /// </summary>
    IEnumerator StartAnimation(string clipname, System.Action callback)
    {
        
        bPress = true;

        if (aniDir)
        {
            mAnim[clipname].time = 0.0f;
            mAnim[clipname].speed = +1.0f;
            mAnim.Play(clipname);
            yield return new WaitForSeconds(mAnim[clipname].length);
            if (callback != null)
            {
                callback();
            }
        }
        else
        {
            mAnim[clipname].time = mAnim[clipname].length;
            mAnim[clipname].speed = -1.0f;
            mAnim.Play(clipname);
            yield return new WaitForSeconds(mAnim[clipname].length);
            if (callback != null)
            {
                callback();
            }
        }
        yield return null;
    }

    public void aniStart(bool b, string strClip, System.Action callback = null)
    {
        // The coroutine runs synchronously up to its first yield, so it reads aniDir inside this
        // call; a later aniStart cannot flip the direction of a clip already playing.
        aniDir = b;
        StartCoroutine(StartAnimation(strClip, callback));
    }

    void Awake()
    {
        mAnim = GetComponent<Animation>();

        // Handlers are found by these name strings, so renaming a method silently breaks its
        // button.
        buttons[0].onClick.Add(new EventDelegate(this, "OnYes"));
		buttons[1].onClick.Add(new EventDelegate(this, "OnNo"));
		buttons[2].onClick.Add(new EventDelegate(this, "OnOk"));
		buttons[3].onClick.Add(new EventDelegate(this, "OnSave"));
		buttons[4].onClick.Add(new EventDelegate(this, "OnLoad"));
        buttons[5].onClick.Add(new EventDelegate(this, "OnBackCash"));
        buttons[6].onClick.Add(new EventDelegate(this, "OnBack"));
    }
		
	void OnBack(){
        // Back is ignored while a save or load is still running.
        if (GV.bNet) return;

        // If a callback is stored, it decides what happens next and the root stays active;
        // otherwise the root is hidden.
        if (mCallback != null)
        {
            mCallback();
        }
        else
        {
            gameObject.SetActive(false);
        }
        mCallback = null;
    }

    void OnYes()
    {
		// Saves the game data before the application quits.
		MonoSingleton<AccountManager>.instance.SaveGameDatas();
		Application.Quit ();
    }
    void OnNo()
    {
        if (mCallback != null)
        {
            mCallback();
        }
        else
        {
            gameObject.SetActive(false);
        }
        mCallback = null;
    }
    void OnOk()
    { 
        if (mCallback != null)
        {
            mCallback();
        }
        else
        {
            gameObject.SetActive(false);
        }
        mCallback = null;
    }

	private void OnLoad(){
        if (GV.bNet) return;

        // The flag is raised before the SaveGameData component starts, and the completion lambda
        // lowers it whatever its argument.
        GV.bNet = true;
        gameObject.AddComponent<SaveGameData> ().InitOnLoad((x) => {
            GV.bNet = false;
            return;
        });
	}

	private void OnSave(){
        if (GV.bNet) return;

        GV.bNet = true;
		gameObject.AddComponent<SaveGameData> ().InitOnSave ((x) => {
            GV.bNet = false;
		    UILabel label = transform.FindChild ("CloudSave").FindChild ("BG_Group").FindChild ("Label_time").GetComponent<UILabel> ();
		    // lastSaveTime is read as DateTime ticks, in the same format OnCloudSave uses.
		    // MainManager is then told by SendMessage that the time changed.
		    label.text = new System.DateTime(myAccount.instance.account.lastSaveTime).ToString ("MM/dd/yyyy HH:mm:ss");
            GameObject.Find("MainManager").SendMessage("OnSaveTimeChange");
		    return;
		});
	}

    void OnDisable()
    {
        int cnt = transform.childCount;
        // Starts at 1, so child 0 stays active while every other panel is turned off for the next
        // open.
        for(int i=1; i<cnt; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    public void GameExit(System.Action callback = null)
    {
        transform.FindChild("Exit_Game").gameObject.SetActive(true);
        gameObject.SetActive(true);

        mCallback = callback;
    }

    public void OnCloudSave(System.Action callback = null)
    {
        transform.FindChild("CloudSave").gameObject.SetActive(true);
        gameObject.SetActive(true);

        // Zero means nothing has been saved, so the label is blanked instead of showing the
        // tick-zero date.
        if (myAccount.instance.account.lastSaveTime == 0)
        {
            transform.FindChild("CloudSave").FindChild("BG_Group").FindChild("Label_time").GetComponent<UILabel>().text = string.Empty;
        }
        else
        {
            UILabel label = transform.FindChild("CloudSave").FindChild("BG_Group").FindChild("Label_time").GetComponent<UILabel>();

            label.text = new System.DateTime(myAccount.instance.account.lastSaveTime).ToString("MM/dd/yyyy HH:mm:ss");
        }
        mCallback = callback;
    }

    public void OnDefaultPopup(System.Action callback = null)
    {
        transform.FindChild("Default_Popup").gameObject.SetActive(true);
        // The plain message shows its Back button; the cash variants hide it.
        transform.FindChild("Default_Popup").FindChild("Back").gameObject.SetActive(true);
        gameObject.SetActive(true);
        mCallback = callback;
    }

    public void OnCashDefaultPopup(bool success, System.Action<bool> callback, System.Action callbacks)
    {
        transform.FindChild("Default_Popup").gameObject.SetActive(true);
        transform.FindChild("Default_Popup").FindChild("Back").gameObject.SetActive(false);
        gameObject.SetActive(true);

        // OK is rebound for the cash result, and is restored to OnOk by OnCashOk, OnCashFail or
        // the mCallback below.
        buttons[2].onClick.Clear();

        GameObject labelObj = transform.FindChild("Default_Popup").FindChild("BG_Group").FindChild("Label_text").gameObject;

        if (success)
        {
            buttons[2].onClick.Add(new EventDelegate(this, "OnCashOk"));

            UILocalize localize = labelObj.GetComponent<UILocalize>();

            // Any existing UILocalize is destroyed and a new one added before its key is set. The
            // two branches differ only in handler and key.
            if (localize == null)
            {
                localize = labelObj.AddComponent<UILocalize>();
            }
            else {
                Destroy(localize);
                localize = labelObj.AddComponent<UILocalize>();
            }

            localize.key = "31040";

        }
        else
        {
            buttons[2].onClick.Add(new EventDelegate(this, "OnCashFail"));

            UILocalize localize = labelObj.GetComponent<UILocalize>();

            if (localize == null)
            {
                localize = labelObj.AddComponent<UILocalize>();
            }
            else
            {
                Destroy(localize);
                localize = labelObj.AddComponent<UILocalize>();
            }

            localize.key = "31041";
        }

        // Runs on the cash back button (or OK while OnOk is still bound), then puts OnOk back and
        // reports the stored result.
        mCallback = () => {

                buttons[2].onClick.Clear();
                buttons[2].onClick.Add(new EventDelegate(this, "OnOk"));

                callback(success);

            };
        // OK reports a fixed true or false through OnCashOk or OnCashFail, while the cash Back
        // path reports the success value given here.
        buyCallback = callback;
    }

    /// <summary>
    /// Same flow as OnCashDefaultPopup, with the root activated before Back is hidden.
    /// </summary>
    public void OnShopCashDefaultPopup(bool success, System.Action<bool> callback, System.Action callbacks)
    {
        transform.FindChild("Default_Popup").gameObject.SetActive(true);
        gameObject.SetActive(true);
        transform.FindChild("Default_Popup").FindChild("Back").gameObject.SetActive(false);

        GameObject labelObj = transform.FindChild("Default_Popup").FindChild("BG_Group").FindChild("Label_text").gameObject;

        buttons[2].onClick.Clear();

        if (success)
        {
            buttons[2].onClick.Add(new EventDelegate(this, "OnCashOk"));

            UILocalize localize = labelObj.GetComponent<UILocalize>();

            if (localize == null)
            {
                localize = labelObj.AddComponent<UILocalize>();
            }
            else
            {
                Destroy(localize);
                localize = labelObj.AddComponent<UILocalize>();
            }

            localize.key = "31040";

        }
        else
        {
            buttons[2].onClick.Add(new EventDelegate(this, "OnCashFail"));

            UILocalize localize = labelObj.GetComponent<UILocalize>();

            if (localize == null)
            {
                localize = labelObj.AddComponent<UILocalize>();
            }
            else
            {
                Destroy(localize);
                localize = labelObj.AddComponent<UILocalize>();
            }

            localize.key = "31041";
        }

        mCallback = () => {

            buttons[2].onClick.Clear();
            buttons[2].onClick.Add(new EventDelegate(this, "OnOk"));

            callback(success);

        };
        buyCallback = callback;
    }

    void OnBackCash()
    {
        // Routes through OnOk, so it runs the mCallback that the cash pop-ups stored.
        OnOk();
    }

    void OnCashOk()
    {
        buyCallback(true);
        // mCallback is cleared so a later Back does not report the result a second time.
        mCallback = null;

        buttons[2].onClick.Clear();
        buttons[2].onClick.Add(new EventDelegate(this, "OnOk"));
    }

    void OnCashFail()
    {
        buyCallback(false);
        mCallback = null;

        buttons[2].onClick.Clear();
        buttons[2].onClick.Add(new EventDelegate(this, "OnOk"));
    }

    public void OnBuyGoldPopup(System.Action<bool> callback, System.Action callbacks, int gold)
    {
        Transform mSel = transform.FindChild("Buy_Warrior");

        transform.FindChild("Buy_Warrior").gameObject.SetActive(true);

        // Cleared before adding, as in the upgrade and sell pop-ups, so reopening does not stack
        // handlers.
        mSel.FindChild("BTN_Yes").GetComponent<UIButton>().onClick.Clear();
        mSel.FindChild("BTN_Yes").GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "OnBuyGold"));
        mSel.FindChild("BTN_No").GetComponent<UIButton>().onClick.Clear();
        mSel.FindChild("BTN_No").GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "OnBuyCancle"));
        gameObject.SetActive(true);
        buyCallback = callback;
        mCallback = callbacks;

        // The shown price and hPrice hold the same value, so the amount charged matches the label.
        mSel.FindChild("BTN_Yes").FindChild("Price").GetComponent<UILabel>().text = gold.ToString();
        hPrice = gold;
    }

    void OnBuyGold()
    {
        // Adds one warrior to both counters and charges hPrice; with gold 300 this calls
        // rubyChange(-300) and then zeroes hPrice.
        myAccount.instance.account.warriorNumber++;
        myAccount.instance.account.addWarriorCnt++;
        MonoSingleton<AccountManager>.instance.rubyChange(-hPrice);
        hPrice = 0;

        Transform mSel = transform.FindChild("Buy_Warrior");
        // Yes is unbound so a second tap does nothing until the pop-up is reopened.
        mSel.FindChild("BTN_Yes").GetComponent<UIButton>().onClick.Clear();

        // Started by name with the effect object as its single argument.
        StartCoroutine("startEffect", buyEffect);

        buyCallback(true);
    }

    /// <summary>
    /// Shows the effect, plays its claim clip, and hides it again after the clip's length.
    /// </summary>
    IEnumerator startEffect(GameObject obj)
    {
        obj.SetActive(true);
        Animation an = obj.GetComponent<Animation>();
        an.Play ("GUI_FX_Claim_Ani");
        yield return new WaitForSeconds(an["GUI_FX_Claim_Ani"].length);
        obj.SetActive(false);
    }

    void OnBuyCancle()
    {
        Transform mSel = transform.FindChild("Buy_Warrior");

        mSel.FindChild("BTN_No").GetComponent<UIButton>().onClick.Clear();

        buyCallback(false);
    }

    public void OnUpgradePopup(bool success, System.Action<bool> callback, System.Action callbacks, int gold, int pDm, int nDm)
    {
        Transform mSel = transform.FindChild("Upgrade_Weapon");

        mSel.gameObject.SetActive(true);
        gameObject.SetActive(true);

        // Both values zero means there is no damage change to show, so both texts are cleared.
        if (pDm == 0 && nDm == 0)
        {
            mSel.FindChild("BG_Group").FindChild("Label_text").GetComponent<UILabel>().text = string.Empty;
            mSel.FindChild("BG_Group").FindChild("Label_text_plus").GetComponent<UILabel>().text = string.Empty;
        }
        else {
            // With pDm 10 and nDm 15, the labels read "10 ▶ 15" and "(+5)".
            mSel.FindChild("BG_Group").FindChild("Label_text").GetComponent<UILabel>().text = string.Format("{0} ▶ {1}", pDm, nDm);
            mSel.FindChild("BG_Group").FindChild("Label_text_plus").GetComponent<UILabel>().text = string.Format("(+{0})", nDm - pDm);
        }


        mSel.FindChild("BTN_Yes").GetComponent<UIButton>().onClick.Clear();
        mSel.FindChild("BTN_Yes").GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "OnBuyUpgrade"));
        mSel.FindChild("BTN_Yes").FindChild("Price").GetComponent<UILabel>().text = gold.ToString();

        mSel.FindChild("BTN_No").GetComponent<UIButton>().onClick.Clear();
        mSel.FindChild("BTN_No").GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "OnUpgradeCancle"));

        // Back or OK while this panel is open reports the success value passed in.
        mCallback = () => {

            callback(success);

        };
        
        buyCallback = callback;
    }

    void OnBuyUpgrade()
    {
        // Only plays the effect and reports true; no account values change here.
        StartCoroutine("startEffect", upEffect);
        buyCallback(true);
    }
    void OnUpgradeCancle()
    {
        buyCallback(false);
    }

    public void OnHeadSellPopup(System.Action<bool> callback, System.Action callbacks, int idx)
    {
        Transform mSel = transform.FindChild("Sell_Headpiece");

        mSel.gameObject.SetActive(true);
        gameObject.SetActive(true);

        mSel.FindChild("BTN_Yes").GetComponent<UIButton>().onClick.Clear();
        mSel.FindChild("BTN_Yes").GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "OnHeadSell"));

        Account.HeadPeace head = MonoSingleton<AccountManager>.instance.getMyHead(idx);

        // The price grows by 20 per star from a base of 20; 3 stars gives 80.
        var price = head.starCount * 20 + 20;

        mSel.FindChild("BTN_Yes").FindChild("Price").GetComponent<UILabel>().text = price.ToString();

        mSel.FindChild("BTN_No").GetComponent<UIButton>().onClick.Clear();
        mSel.FindChild("BTN_No").GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "OnHeadSellCancle"));

        // Leaving by Back counts as not selling.
        mCallback = () => {

            callback(false);
        };

        buyCallback = callback;
    }

    void OnHeadSell()
    {
        // Reports true and leaves the Yes binding in place.
        buyCallback(true);
    }
    void OnHeadSellCancle()
    {
        buyCallback(false);
    }
}
