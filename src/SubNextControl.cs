/*
 * Runs a quest-progress panel. It plays a clip on the parent's Animation either forwards or
 * backwards, then runs an optional callback. It also shows the next number worked out from questId
 * and fills an unlock panel that compares a headpiece record with the one before it. Finally it
 * sets up the quest slots under the scroll view and centres the view on the current quest after a
 * delay. aniStart must set aniDir before the coroutine reads it, and setInit rebuilds the slots
 * and then triggers centring through Invoke.
 */
using System.Collections;
using UnityEngine;
using System;

public class SubNextControl : MonoBehaviour {
    public GameObject scrollview;

    Animation mAnim;
    bool bPress = false;
    bool aniDir = false;

    void Awake()
    {
        // The Animation is taken from the parent, so the clips named in aniStart must exist on the
        // parent object.
        mAnim = transform.parent.GetComponent<Animation>();
    }

    IEnumerator StartAnimation(string clipname, Action callback)
    {
        bPress = true;

        // When aniDir is true the clip plays forwards from time 0; otherwise it starts at its end
        // with speed -1 and runs back to 0.
        if (aniDir == true)
        {
            mAnim[clipname].time = 0f;
            mAnim[clipname].speed = 1f;
            mAnim.Play(clipname);
            yield return new WaitForSeconds(mAnim[clipname].length);
            if (callback != null) callback();
        }
        else
        {
            mAnim[clipname].time = mAnim[clipname].length;
            mAnim[clipname].speed = -1f;
            mAnim.Play(clipname);
            // The callback fires only after the wait, so it runs once the clip has finished in
            // either direction.
            yield return new WaitForSeconds(mAnim[clipname].length + 0.01f);
            if (callback != null) callback();
        }
        yield return null;

    }

    void Start()
    {
        // For example, a questId of 10004 gives 4, so the NextButton label shows 5.
        int currentCount = myAccount.instance.account.questId - 10000;
        transform.FindChild("NextButton").FindChild("Label").GetComponent<UILabel>().text = (currentCount + 1).ToString();
    }

    /// <summary>
    /// StartCoroutine runs StartAnimation at once up to its first yield, so the new aniDir is read
    /// straight away. A second call while a clip plays starts another coroutine, and the earlier
    /// callback still fires.
    /// </summary>
    public void aniStart(bool b,string strClip,Action callback = null)
    {
        aniDir = b;
        StartCoroutine(StartAnimation(strClip,callback));
    }

    // Update is called once per frame
    void Update ()
    {
    }

    /// <summary>
    /// For each of four stats, an unchanged value dims its icon to half alpha and clears its label;
    /// a changed value shows "previous▶new". Icons are only dimmed here, never restored.
    /// </summary>
    void ChangeSlotInfo( HeadpieceStorage.proItem item,int reID)
    {
        GameObject objInfo = transform.FindChild("BG_Group").FindChild("Unlock_info").gameObject;
        objInfo.SetActive(true);
        // The comparison record is the one at reID minus 1; for example, reID 7 is compared with
        // record 6.
        reID -= 1;
        HeadpieceStorage.proItem prevItem = HeadpieceStorage.proGet(reID);
        Transform objHeadInfo = objInfo.transform.FindChild("Info_Headpiece");
        objHeadInfo.gameObject.SetActive(true);
        if ((item.Damage_Max - prevItem.Damage_Max) == 0)
        {
            objHeadInfo.FindChild("icon_1").GetComponent<UISprite>().alpha = 0.5f;
            objHeadInfo.FindChild("UILabel_stat1").GetComponent<UILabel>().text = string.Empty;
        }
        else
        {
            objHeadInfo.FindChild("UILabel_stat1").GetComponent<UILabel>().text = string.Format("{0}▶{1}", prevItem.Damage_Max, item.Damage_Max);
        }

        if ((item.Speed_Max - prevItem.Speed_Max) == 0)
        {
            objHeadInfo.FindChild("icon_2").GetComponent<UISprite>().alpha = 0.5f;
            objHeadInfo.FindChild("UILabel_stat2").GetComponent<UILabel>().text = string.Empty;
        }else
        {
            // Speed is shown as negative percentages; for example, 5 then 10 gives "-5%▶-10%".
            objHeadInfo.FindChild("UILabel_stat2").GetComponent<UILabel>().text = string.Format("-{0}%▶-{1}%", prevItem.Speed_Max, item.Speed_Max);
        }

        if((item.Warrior_Max - prevItem.Warrior_Max) == 0)
        {
            objHeadInfo.FindChild("icon_3").GetComponent<UISprite>().alpha = 0.5f;
            objHeadInfo.FindChild("UILabel_stat3").GetComponent<UILabel>().text = string.Empty;
        }   else
        {
            objHeadInfo.FindChild("UILabel_stat3").GetComponent<UILabel>().text = string.Format("{0}%▶{1}%", prevItem.Warrior_Max, item.Warrior_Max);
        }

        if ((item.Poison_Max - prevItem.Poison_Max) == 0)
        {
            objHeadInfo.FindChild("icon_4").GetComponent<UISprite>().alpha = 0.5f;
            objHeadInfo.FindChild("UILabel_stat4").GetComponent<UILabel>().text = string.Empty;
        }else
        {
            objHeadInfo.FindChild("UILabel_stat4").GetComponent<UILabel>().text = string.Format("{0}DPS(10S)▶{1}DPS(10S)", prevItem.Poison_Max, item.Poison_Max);
        }

        // Info_Warrior is only switched on here and is never hidden when Slot_Notice is not 2.
        if (item.Slot_Notice == 2)
        {
            objInfo.transform.FindChild("Info_Warrior").gameObject.SetActive(true);
            objInfo.transform.FindChild("Info_Warrior").FindChild("UILabel_W").GetComponent<UILabel>().text = string.Format("{0}▶{1}", prevItem.Warrior_MaxCount, item.Warrior_MaxCount);
        }
    }

    public void setInit()
    {
        Transform campTF = scrollview.transform.GetChild(0);
        int campCnt = campTF.childCount;

        // The loop below renames the first child to "00", so every call after the first one
        // returns here and does nothing.
        if (campTF.GetChild(0).name == "00")
            return;

        int nQuestRef = MonoSingleton<AccountManager>.instance.QuestItem.Quest_Ref;
        // A Quest_Ref of 0 skips the unlock panel, but 0 is still passed to every slot's
        // ChangeInfo.
        if (nQuestRef != 0)
        {
            HeadpieceStorage.proItem itemP = HeadpieceStorage.proGet(nQuestRef);
            ChangeSlotInfo(itemP, nQuestRef);
        }
        for (int i = 0; i < campCnt; i++)
        {
            GameObject go = campTF.GetChild(i).gameObject;
            // D2 pads to two digits; for example, slot 3 is renamed "03".
            go.name = i.ToString("D2");
            questItem _setInfo = go.GetComponent<questItem>();
            if (_setInfo == null) _setInfo = go.AddComponent<questItem>();
	
            _setInfo.ChangeInfo(nQuestRef);
        }
        // The grid re-lays out its children, and centring is delayed 0.3 seconds through Invoke by
        // method name, so renaming centerOnSlot breaks the call without any compile error.
        campTF.GetComponent<UIGrid>().repositionNow = true;

        //센터에 둬라

        Invoke("centerOnSlot", 0.3f);
    }


    void centerOnSlot()
    {
        int idx = myAccount.instance.account.questId;
        idx -= 10000;
        // Integer division; for example, questId 10031 gives 31 / 3 = 10.
        idx /= 3;

        Vector3 temp = scrollview.GetComponent<SpringPanel>().target;
        float xPos = 0;
        int cnt = 18;

        // Both branches give target.x + 160 * (18 - idx). For example, idx 10 gives +1280 and idx
        // 20 gives -320.
        if (idx <= cnt)
        {
            xPos = temp.x + (160 * (cnt - idx));
        }
        else
        {
            xPos = temp.x - (160 * (idx - cnt));
        }
        // The panel springs towards the new x position with strength 8, keeping y and z unchanged.
        SpringPanel.Begin(scrollview, new Vector3(xPos, temp.y, temp.z), 8f);
    }

}
