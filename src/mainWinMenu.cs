/*
 * Drives one popup panel whose child subwindows offer rewards: like, ad ruby, warrior, a headpiece
 * box and a shop. Each public opener activates a named child and stores one callback in mCallback,
 * and the button handlers call it with true for accept or false for back, then clear it. Opening
 * another subwindow first replaces a stored callback, which is then never called. Headpiece flow:
 * adHeadReward or goldHeadReward prepares the window, a Claim or Launch click starts
 * selectHeadPieace with a path index, and resultHead reads that index to charge the gold price or
 * start a cooldown that FixedUpdate counts down.
 */
using UnityEngine;
using System.Collections;
using System;

public class mainWinMenu : MonoBehaviour {
    public UIButton[] buttons;
    Animation mAnim = null;
    bool bPress = false;
    /// <summary>
    /// True plays the clip forward in StartAnimation, false plays it in reverse.
    /// </summary>
    bool aniDir = false;

    void Awake()
    {
        mAnim = this.GetComponent<Animation>();
    }

    /// <summary>
    /// Reads aniDir before its first yield, so the direction is fixed the moment aniStart starts
    /// it. Either branch waits one clip length before calling the callback.
    /// </summary>
    IEnumerator StartAnimation(string clipname, System.Action callback)
    {
        bPress = true;
        if (aniDir)
        {
            mAnim[clipname].time = 0.0f;
            mAnim[clipname].speed = 1.0f;
            mAnim.Play(clipname);
            yield return new WaitForSeconds(mAnim[clipname].length);
            if (callback != null)
                callback();
        }
        else
        {
            // Reverse playback starts at the clip's end with speed -1 so it runs back to 0.
            // Starting at time 0 with negative speed would end at once.
            mAnim[clipname].time = mAnim[clipname].length;
            mAnim[clipname].speed = -1;
            mAnim.Play(clipname);
            yield return new WaitForSeconds(mAnim[clipname].length);
            if (callback != null)
                callback();
        }

        yield return null;
    }

    /// <summary>
    /// Sets the direction before starting the coroutine, because StartAnimation reads aniDir
    /// straight away.
    /// </summary>
    public void aniStart(bool b, string strClip, System.Action callback = null)
    {
        aniDir = b;
        StartCoroutine(StartAnimation(strClip, callback));
    }

    public GameObject openAni;
    private System.Action<bool> mCallback = null;
    
    void Start()
    {
        // Buttons are bound by fixed inspector positions, so the array needs at least nine
        // entries. Index 4 gets no handler here.
        buttons[0].onClick.Add(new EventDelegate(this, "OnBack"));
        buttons[1].onClick.Add(new EventDelegate(this, "OnBack"));
        buttons[2].onClick.Add(new EventDelegate(this, "OnBack"));
        buttons[3].onClick.Add(new EventDelegate(this, "OnBack"));
        buttons[5].onClick.Add(new EventDelegate(this, "OnRewardClaim"));
        buttons[6].onClick.Add(new EventDelegate(this, "OnWarriorReward"));
        buttons[7].onClick.Add(new EventDelegate(this, "OnLikeReward"));
        buttons[8].onClick.Add(new EventDelegate(this, "OnBack"));
    }

    void OnDisable()
    {
        // Starts at 1 so the first child stays active while every other subwindow is hidden, and
        // the next opener starts from a clean panel.
        int childCount = this.transform.childCount;
        for(int i=1; i<childCount; ++i)
        {
            this.transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Reports a decline and clears the callback, so a later click can't report again.
    /// </summary>
    void OnBack()
    {
        if (mCallback != null)
            mCallback(false);

        mCallback = null;
    }

    /// <summary>
    /// Expects a child named Like_Reward; FindChild returning null would make the SetActive call
    /// fail.
    /// </summary>
    public void LikeReward(System.Action<bool> callback)
    {
        Transform tm = transform.FindChild("Like_Reward");
        tm.gameObject.SetActive(true);

        mCallback = callback;
    }

    void OnLikeReward()
    {
        if (mCallback != null)
            mCallback(true);

        mCallback = null;
    }

    public void adReward(System.Action<bool> callback)
    {
        Transform tm = transform.FindChild("AD_Reward");
        tm.gameObject.SetActive(true);
        // The ruby amount from the quest data is shown as a plain number.
        int n = MonoSingleton<AccountManager>.instance.QuestItem.AD_Ruby;
        tm.FindChild("Reward_info").FindChild("Label_text").GetComponent<UILabel>().text = string.Format("{0}", n);
             
        mCallback = callback;
    }

    /// <summary>
    /// Gates the countdown in FixedUpdate; every path that sets it true also fills lbTime first.
    /// </summary>
    bool bChk = false;
    System.TimeSpan mCompareTime;
    UILabel lbTime;
	void FixedUpdate () {
        if (bChk == false)
            return;

        // lastViewHeadTime holds the DateTime ticks when the cooldown ends, so the difference is
        // the time left and a negative value means it has ended.
        mCompareTime = new DateTime(myAccount.instance.account.lastViewHeadTime) - DateTime.Now;
        if (mCompareTime.TotalSeconds < 0)
        {
            Transform tm = transform.FindChild("AD_Reword_Headpiece");
            tm.FindChild("BTN_Claim").gameObject.SetActive(true);
            tm.FindChild("BTN_Launch").gameObject.SetActive(false);
            bChk = false;

            // The claim button comes back once the countdown ends, and the head timer is cleared.
            myAccount.instance.account.lastViewHeadTime = 0;
        }
        else
        {
            // Example: 2 hours, 30 minutes and 5 seconds left shows 02:30:05. The Hours part is
            // 0–23, which covers the 12-hour cooldown set in resultHead.
            lbTime.text = string.Format("{0:00}:{1:00}:{2:00}", mCompareTime.Hours, mCompareTime.Minutes, mCompareTime.Seconds);
        }
	}

    public void adHeadReward(System.Action<bool> callback)
    {
        Transform tm = transform.FindChild("AD_Reword_Headpiece");
        tm.gameObject.SetActive(true);
        tm.FindChild("Box_Ani").gameObject.SetActive(true);

        tm.FindChild("Box_Opened").gameObject.SetActive(false);
        tm.FindChild("BTN_OK").gameObject.SetActive(false);
        mCallback = callback;

              
        // Zero means no cooldown has been recorded, so the free claim is offered at once.
        if (myAccount.instance.account.lastViewHeadTime == 0)
        {
            tm.FindChild("BTN_Claim").gameObject.SetActive(true);
            tm.FindChild("BTN_Launch").gameObject.SetActive(false);

            UIButton bt = tm.FindChild("BTN_Claim").GetComponent<UIButton>();
            // Cleared before adding so reopening the window doesn't stack handlers and start the
            // box coroutine more than once per click.
            bt.onClick.Clear();
            bt.onClick.Add(new EventDelegate(this, "OnHeadClaim"));
            bChk = false;
                        
        }else{
            // A stored cooldown that has already passed shows the claim button straight away with
            // an empty timer label.
            DateTime dt = new DateTime(myAccount.instance.account.lastViewHeadTime);
            // Same comparison as FixedUpdate.
            if ((dt - System.DateTime.Now).TotalSeconds < 0)
            {
                bChk = false;
                if (lbTime == null)
                {
                    lbTime = tm.FindChild("Label_Time").GetComponent<UILabel>();
                }
                lbTime.text = string.Empty;
                    

                tm.FindChild("BTN_Claim").gameObject.SetActive(true);
                tm.FindChild("BTN_Launch").gameObject.SetActive(false);
                
                UIButton bt = tm.FindChild("BTN_Claim").GetComponent<UIButton>();
                bt.onClick.Clear();
                bt.onClick.Add(new EventDelegate(this, "OnHeadClaim"));
            }
            else
            {
                // The cooldown is still running, so both buttons are hidden. FixedUpdate updates
                // the label and brings the claim button back when the time is up.
                bChk = true;
                tm.FindChild("BTN_Claim").gameObject.SetActive(false);
                tm.FindChild("BTN_Launch").gameObject.SetActive(false);
                if (lbTime == null)
                {
                    lbTime = tm.FindChild("Label_Time").GetComponent<UILabel>();
                }
            }
        }

        setHeadInfo();

    }

    /// <summary>
    /// Hiding Back keeps the window open during the box animation. Index 0 marks the ad path for
    /// resultHead, and the string name must match the coroutine's method name.
    /// </summary>
    void OnHeadClaim()
    {
        Transform tm = transform.FindChild("AD_Reword_Headpiece");
        tm.FindChild("BTN_Claim").gameObject.SetActive(false);
        tm.FindChild("Back").gameObject.SetActive(false);
        StartCoroutine("selectHeadPieace", 0);
    }

    /// <summary>
    /// The price is kept in hPrice for resultHead to deduct after the box opens.
    /// </summary>
    public void goldHeadReward(System.Action<bool> callback,int _price)
    {

        hPrice = _price;
        Transform tm = transform.FindChild("AD_Reword_Headpiece");
        tm.gameObject.SetActive(true);
        tm.FindChild("Box_Ani").gameObject.SetActive(true);

        tm.FindChild("Box_Opened").gameObject.SetActive(false);
        tm.FindChild("BTN_OK").gameObject.SetActive(false);
        mCallback = callback;

        tm.FindChild("BTN_Claim").gameObject.SetActive(false);
        tm.FindChild("BTN_Launch").gameObject.SetActive(true);

        UIButton bt = tm.FindChild("BTN_Launch").GetComponent<UIButton>();
        bt.transform.FindChild("Label_Price").GetComponent<UILabel>().text = _price.ToString();
        bt.onClick.Clear();
        bChk = false;
        // The Launch button's handlers were just cleared, so when checkMyGold fails the button
        // stays visible but a click does nothing.
        if (MonoSingleton<AccountManager>.instance.checkMyGold(_price)) { 
            bt.onClick.Add(new EventDelegate(this, "OnHeadLaunch"));
        }

        setHeadInfo();

    }

    /// <summary>
    /// Shows the largest stat values the reference headpiece can roll. A stat whose percent is zero
    /// gets an empty text and half-alpha label and icon; for example, Damage_Max 30 shows "~30%".
    /// </summary>
    void setHeadInfo()
    {
        Transform tm = transform.FindChild("AD_Reword_Headpiece");
        tm.FindChild("Back").gameObject.SetActive(true);

        Transform info = tm.FindChild("Box_Ani").FindChild("Info_Headpiece");

        HeadpieceStorage.proItem _pro = MonoSingleton<AccountManager>.instance.getRefHead();

        if(_pro.Percent_Damage == 0)
        {
            info.FindChild("UILabel_stat1").GetComponent<UILabel>().text = string.Empty;
            info.FindChild("UILabel_stat1").GetComponent<UILabel>().alpha = 0.5f;
            info.FindChild("icon_1").GetComponent<UISprite>().alpha = 0.5f;
        }
        else
        {
            info.FindChild("UILabel_stat1").GetComponent<UILabel>().text = string.Format("~{0}%", _pro.Damage_Max);
            info.FindChild("UILabel_stat1").GetComponent<UILabel>().alpha = 1.0f;
            info.FindChild("icon_1").GetComponent<UISprite>().alpha = 1.0f;
        }
        if (_pro.Percent_Speed == 0)
        {
            info.FindChild("UILabel_stat2").GetComponent<UILabel>().text = string.Empty;
            info.FindChild("UILabel_stat2").GetComponent<UILabel>().alpha = 0.5f;
            info.FindChild("icon_2").GetComponent<UISprite>().alpha = 0.5f;
        }
        else
        {
            info.FindChild("UILabel_stat2").GetComponent<UILabel>().text = string.Format("~{0}%", _pro.Speed_Max);
            info.FindChild("UILabel_stat2").GetComponent<UILabel>().alpha = 1.0f;
            info.FindChild("icon_2").GetComponent<UISprite>().alpha = 1.0f;
        }
        if (_pro.Percent_Warrior == 0)
        {
            info.FindChild("UILabel_stat3").GetComponent<UILabel>().text = string.Empty;
            info.FindChild("UILabel_stat3").GetComponent<UILabel>().alpha = 0.5f;
            info.FindChild("icon_3").GetComponent<UISprite>().alpha = 0.5f;
        }
        else
        {
            info.FindChild("UILabel_stat3").GetComponent<UILabel>().text = string.Format("~{0}%", _pro.Warrior_Max);
            info.FindChild("UILabel_stat3").GetComponent<UILabel>().alpha = 1.0f;
            info.FindChild("icon_3").GetComponent<UISprite>().alpha = 1.0f;
        }
        // Unlike the three checks above, poison is also dimmed for negative percents.
        if (_pro.Percent_Poison <= 0) 
        {
            info.FindChild("UILabel_stat4").GetComponent<UILabel>().text = string.Empty;
            info.FindChild("UILabel_stat4").GetComponent<UILabel>().alpha = 0.5f;
            info.FindChild("icon_4").GetComponent<UISprite>().alpha = 0.5f;
        }
        else 
        {
            info.FindChild("UILabel_stat4").GetComponent<UILabel>().text = string.Format("~{0}DPS(10s)", _pro.Poison_Max);
            info.FindChild("UILabel_stat4").GetComponent<UILabel>().alpha = 1.0f;
            info.FindChild("icon_4").GetComponent<UISprite>().alpha = 1.0f;
        }
    }

    int hPrice = 0;
    void OnHeadLaunch()
    {
        Transform tm = transform.FindChild("AD_Reword_Headpiece");
        tm.FindChild("BTN_Launch").gameObject.SetActive(false);
        tm.FindChild("Back").gameObject.SetActive(false);
        StartCoroutine("selectHeadPieace", 1);
    }

    /// <summary>
    /// Reads headViewIndex from selectHeadPieace and takes the last entry of mHeadList as the piece
    /// just obtained. The list must already hold it; with an empty list lastIndex would be -1.
    /// </summary>
    public void resultHead()
    {
        ProbabilityClass pg = new ProbabilityClass();
        int index = pg.getHeadTablepieace(0);

        Transform tm = transform.FindChild("AD_Reword_Headpiece");

        // Index 1 is the gold path: the stored price is deducted through rubyChange with a
        // negative amount, then reset.
        if (headViewIndex == 1)
        {
            tm.FindChild("BTN_Launch").gameObject.SetActive(false);
            MonoSingleton<AccountManager>.instance.rubyChange(-hPrice);
            hPrice = 0;
        }
        else
        {
            // The ad path sets the cooldown end 720 minutes (12 hours) from now in ticks and
            // starts the countdown with an empty label.
            myAccount.instance.account.lastViewHeadTime = (System.DateTime.Now).AddMinutes(720).Ticks;
            tm.FindChild("BTN_Claim").gameObject.SetActive(false);
            bChk = true;
            if (lbTime == null)
            {
                lbTime = tm.FindChild("Label_Time").GetComponent<UILabel>();
            }
            lbTime.text = string.Empty;
        }
        
        tm.FindChild("Box_Ani").gameObject.SetActive(false);
        tm.FindChild("Box_Opened").gameObject.SetActive(true);
        tm.FindChild("BTN_OK").gameObject.SetActive(true);

        Transform rs = tm.FindChild("Box_Opened");

        rs.FindChild("Label_Name").GetComponent<UILabel>().text = string.Empty;
        int lastIndex = myAccount.instance.account.mHeadList.Count-1;
        Account.HeadPeace hp1 = myAccount.instance.account.mHeadList[lastIndex];
        
        // Damage and warrior show with "+", speed with "-", and poison as DPS over 10 seconds.
        // Zero or negative stats are blanked and dimmed.
        if (hp1.damage <= 0)
        {
            rs.FindChild("Stat_1").GetComponent<UILabel>().text = string.Empty;
            rs.FindChild("Stat_1").GetComponent<UILabel>().alpha = 0.5f;
            rs.FindChild("icon_1").GetComponent<UISprite>().alpha = 0.5f;
        }
        else
        {
            rs.FindChild("Stat_1").GetComponent<UILabel>().text = string.Format("+{0}%", hp1.damage);
            rs.FindChild("Stat_1").GetComponent<UILabel>().alpha = 1.0f;
            rs.FindChild("icon_1").GetComponent<UISprite>().alpha = 1.0f;
        }
        if (hp1.speed <= 0)
        {
            rs.FindChild("Stat_2").GetComponent<UILabel>().text = string.Empty;
            rs.FindChild("Stat_2").GetComponent<UILabel>().alpha = 0.5f;
            rs.FindChild("icon_2").GetComponent<UISprite>().alpha = 0.5f;
        }
        else
        {
            rs.FindChild("Stat_2").GetComponent<UILabel>().text = string.Format("-{0}%", hp1.speed);
            rs.FindChild("Stat_2").GetComponent<UILabel>().alpha = 1.0f;
            rs.FindChild("icon_2").GetComponent<UISprite>().alpha = 1.0f;
        }
        if (hp1.warriorCount <= 0)
        {
            rs.FindChild("Stat_3").GetComponent<UILabel>().text = string.Empty;
            rs.FindChild("Stat_3").GetComponent<UILabel>().alpha = 0.5f;
            rs.FindChild("icon_3").GetComponent<UISprite>().alpha = 0.5f;
        }
        else
        {
            rs.FindChild("Stat_3").GetComponent<UILabel>().text = string.Format("+{0}%", hp1.warriorCount);
            rs.FindChild("Stat_3").GetComponent<UILabel>().alpha = 1.0f;
            rs.FindChild("icon_3").GetComponent<UISprite>().alpha = 1.0f;
        }
        if (hp1.posion <= 0)
        {
            rs.FindChild("Stat_4").GetComponent<UILabel>().text = string.Empty;
            rs.FindChild("Stat_4").GetComponent<UILabel>().alpha = 0.5f;
            rs.FindChild("icon_4").GetComponent<UISprite>().alpha = 0.5f;
        }
        else
        {
            rs.FindChild("Stat_4").GetComponent<UILabel>().text = string.Format("{0}DPS(10s)", hp1.posion);
            rs.FindChild("Stat_4").GetComponent<UILabel>().alpha = 1.0f;
            rs.FindChild("icon_4").GetComponent<UISprite>().alpha = 1.0f;
        }

        // 머리핀 [mesh] 추출
        var con = rs.FindChild("Mesh").GetChild(0);

        // 머리핀 이름으로 DB 데이터 조회
        HeadpieceStorage.Item db = HeadpieceStorage.Get(hp1.headId);

        // Label 처리
        var label = rs.FindChild("Label_Name").GetComponent<UILocalize>();
        // Either way a new UILocalize ends up on the label before its key is set to the
        // headpiece's name.
        if (label == null)
        {
            label = rs.FindChild("Label_Name").gameObject.AddComponent<UILocalize>();
        }
        else
        {
			Destroy(label);
			label = rs.FindChild("Label_Name").gameObject.AddComponent<UILocalize>();
		}
        label.key = db.Name;


        // 별개수 처리
        var starCon = rs.FindChild("Star");

        // All four stars are first set to the empty state (child 1 on, child 0 off), then the
        // first starCount are lit. This assumes starCount is in 0..4.
        for (int i = 0; i < 4; i++)
        {
            starCon.GetChild(i).GetChild(0).gameObject.SetActive(false);
            starCon.GetChild(i).GetChild(1).gameObject.SetActive(true);
        }

        for (int i = 0; i < hp1.starCount; i++)
        {
            starCon.GetChild(i).GetChild(0).gameObject.SetActive(true);
            starCon.GetChild(i).GetChild(1).gameObject.SetActive(false);
        }

        // 검사후 동적 해제
        
            if (con.childCount != 0)
            {
                // Removes the model from the last result, so only the new one is shown under the
                // container.
                GameObject.Destroy(con.GetChild(0).gameObject);
            }
        

        // 동적 생성
        string modelPath = "prefab/Headpiece_GUI/" + db.prefab;
        // The model prefab is loaded by name from Resources under prefab/Headpiece_GUI.
        UnityEngine.Object prefab = Resources.Load(modelPath, typeof(GameObject)) as GameObject;
        if (prefab == null)
        {
            Debug.LogWarning("car is null");
        }
        GameObject headModel = GameObject.Instantiate(prefab) as GameObject;
        // Parenting to the container and resetting the local transform puts the model at the
        // container's origin at unit scale.
        headModel.transform.parent = con.transform;
        headModel.transform.localScale = Vector3.one;
        headModel.transform.localPosition = Vector3.zero;
        headModel.transform.localEulerAngles = Vector3.zero;
        
    }

    int headViewIndex;
    /// <summary>
    /// Stores the path index for resultHead, then holds GV.bNet true for the box-open clip's length
    /// plus half a second.
    /// </summary>
    IEnumerator selectHeadPieace(int index)
    {
        GV.bNet = true;
        headViewIndex = index;
        openAni.SetActive(true);
        Animation an = openAni.GetComponent<Animation>();
        an.Play("GUI_FX_BoxOpen_Ani");

        yield return new WaitForSeconds(an["GUI_FX_BoxOpen_Ani"].length);
        openAni.SetActive(false);
        yield return new WaitForSeconds(0.5f);

        GV.bNet = false;
       
    }

    /// <summary>
    /// Clears GV.bNet as well, in case it is still set from the box coroutine.
    /// </summary>
    public void OnHeadOk()
    {
        if (mCallback != null)
            mCallback(true);
        mCallback = null;

        GV.bNet = false;
    }

    /// <summary>
    /// OnBack then finds mCallback null, so only true is reported.
    /// </summary>
    void OnRewardClaim()
    {
        if (mCallback != null)
            mCallback(true);
        mCallback = null;
        OnBack();
    }

    public void warriorAdReward(System.Action<bool> callback)
    {
        Transform tm = transform.FindChild("AD_Reward_Warrior");
        tm.gameObject.SetActive(true);     
        // Replaces any earlier stored callback, like every opener here.
        mCallback = callback;
    }

    void OnWarriorReward()
    {
        if (mCallback != null)
            mCallback(true);
        mCallback = null;
        OnBack();
    }

    /// <summary>
    /// The shop's setInit runs after the window is activated, so it sees an active object.
    /// </summary>
    public void OnShop(System.Action<bool> callback)
    { 
        Transform tm = transform.FindChild("ShopWindow");
        tm.gameObject.SetActive(true);

        mCallback = callback;

        shopControl sc = tm.GetComponent<shopControl>();
        sc.setInit();
    }

    /// <summary>
    /// Reopens the shop without touching mCallback or calling setInit again.
    /// </summary>
    public void OnResetShop()
    {
        Transform tm = transform.FindChild("ShopWindow");
        tm.gameObject.SetActive(true);
    }
}
