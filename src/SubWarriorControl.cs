/*
 * Keeps a warrior panel's counters and purchase buttons in step with the account values and the GV
 * limits. Start sets the temporary-warrior label, links the shop icon to OnCash, dims the gold
 * button when gold is short and then calls OnChangeWarriorCount. The other public methods each
 * refresh part of the panel. Every price comes from WarriorPriceStorage at addWarriorCnt plus
 * 9000. The gold and cash buttons are hidden once warriorNumber reaches maxWarrior or
 * addWarriorCnt reaches maxBuyWarrior, and no method shown here shows them again.
 */
using UnityEngine;

public class SubWarriorControl : MonoBehaviour {
   

    /// <summary>
    /// Returns warriorNumber minus 1, because freeWarrior is always 0; for example, 5 warriors
    /// display as 4.
    /// </summary>
    int displayWarriorCount()
    {
        int army = myAccount.instance.account.warriorNumber - 1;
        int freeWarrior = 0;
        return army + freeWarrior;
    }

    void Start()
    {
        Transform Info = transform.FindChild("Info");
        Info.FindChild("CH_3").GetComponentInChildren<UILabel>().text = string.Format("{0}/{1}", GV.tempWarrior, GV.maxTempWarrior);

        //골드 버튼이 켜져 있을 경우
        UIButton _btnCash = transform.FindChild("BTN_Gold").FindChild("icon_Shop").GetComponent<UIButton>();
        // The delegate finds OnCash by its name as a string, so renaming that method silently
        // breaks the shop button.
        _btnCash.onClick.Add(new EventDelegate(this, "OnCash"));

        // For example, an addWarriorCnt of 3 reads price record 9003, the price of the next
        // purchase.
        int nextPriceId = myAccount.instance.account.addWarriorCnt + 9000;
        int goldPrice = WarriorPriceStorage.Get(nextPriceId).Gold;

        bool check = MonoSingleton<AccountManager>.instance.checkMyGold(goldPrice);
        // The "Off" overlay on the gold button is shown only when checkMyGold reports that the
        // price cannot be paid.
        if (check)
        {
            transform.FindChild("BTN_Gold").FindChild("Off").gameObject.SetActive(false);
        }
        else
        {
            transform.FindChild("BTN_Gold").FindChild("Off").gameObject.SetActive(true);
        }

        OnChangeWarriorCount();
    }

    void OnCash()
    {
        GameObject go = GameObject.Find("MainManager");
        go.GetComponent<MainManager>().OnCashClick(1);
    }

    public void OnChangeTempWarrior()
    {
        // Only when the temporary count equals its maximum is the AD button switched to its off
        // state with an empty timer label. This method never switches it back on.
        if (GV.tempWarrior == GV.maxTempWarrior)
        {
            Transform btnAD_TF = transform.FindChild("BTN_AD");
            btnAD_TF.FindChild("BTN_On").gameObject.SetActive(false);
            btnAD_TF.FindChild("BTN_Off").gameObject.SetActive(true);
            btnAD_TF.FindChild("BTN_Off").FindChild("Label_Time").GetComponent<UILabel>().text = string.Empty;
        }
        Transform Info = transform.FindChild("Info");
        Info.FindChild("CH_3").GetComponentInChildren<UILabel>().text = string.Format("{0}/{1}", GV.tempWarrior, GV.maxTempWarrior);
    }

    /// <summary>
    /// Unlike OnChangeGoldWarrior, this updates the price label but does not change the gold
    /// button's "Off" overlay.
    /// </summary>
    public void OnChangeWarrior()
    {
        transform.FindChild("Warrior_Full").FindChild("Info").GetChild(0).GetComponent<UILabel>().text = string.Format("{0}/{1}", myAccount.instance.account.addWarriorCnt, GV.maxBuyWarrior);

        Transform Info = transform.FindChild("Info");
        Info.FindChild("CH_2").GetComponentInChildren<UILabel>().text = string.Format("{0}", displayWarriorCount());

        int currentWarrior = myAccount.instance.account.warriorNumber;

        // The total warrior cap is checked first, so it hides both buttons even when purchases
        // remain.
        if (currentWarrior >= GV.maxWarrior)
        {
            transform.FindChild("BTN_Gold").gameObject.SetActive(false);
            transform.FindChild("BTN_Cash").gameObject.SetActive(false);
        }
        else
        {
            if (myAccount.instance.account.addWarriorCnt >= GV.maxBuyWarrior)
            {
                transform.FindChild("BTN_Gold").gameObject.SetActive(false);
                transform.FindChild("BTN_Cash").gameObject.SetActive(false);
                // Returning here leaves the price label showing its last value.
                return;
            }

            int nextPriceId = myAccount.instance.account.addWarriorCnt + 9000;
            WarriorPriceStorage.Item temp = WarriorPriceStorage.Get(nextPriceId);
            transform.FindChild("BTN_Gold").FindChild("BTN_Add").FindChild("Label").GetComponent<UILabel>().text = temp.Gold.ToString();

        }
    }

    /// <summary>
    /// Refreshes only the two Info counters and leaves the buttons as they are.
    /// </summary>
    public void CheckHeadWithWarrior()
    {
        Transform Info = transform.FindChild("Info");
        Info.FindChild("CH_2").GetComponentInChildren<UILabel>().text = string.Format("{0}", displayWarriorCount());
        Info.FindChild("CH_3").GetComponentInChildren<UILabel>().text = string.Format("{0}/{1}", GV.tempWarrior, GV.maxTempWarrior);
    }

    public void OnChangeGoldWarrior()
    {
        transform.FindChild("Warrior_Full").FindChild("Info").GetChild(0).GetComponent<UILabel>().text = string.Format("{0}/{1}", myAccount.instance.account.addWarriorCnt, GV.maxBuyWarrior);

        Transform Info = transform.FindChild("Info");
        Info.FindChild("CH_2").GetComponentInChildren<UILabel>().text = string.Format("{0}", displayWarriorCount());

        if (myAccount.instance.account.warriorNumber >= GV.maxWarrior)
        {
            transform.FindChild("BTN_Gold").gameObject.SetActive(false);
            transform.FindChild("BTN_Cash").gameObject.SetActive(false);
        }
        else
        {
            if (myAccount.instance.account.addWarriorCnt >= GV.maxBuyWarrior)
            {
                transform.FindChild("BTN_Gold").gameObject.SetActive(false);
                transform.FindChild("BTN_Cash").gameObject.SetActive(false);
                return;
            }
            int nextPriceId = myAccount.instance.account.addWarriorCnt + 9000;
            WarriorPriceStorage.Item temp = WarriorPriceStorage.Get(nextPriceId);

            bool check = MonoSingleton<AccountManager>.instance.checkMyGold(temp.Gold);
            // When gold is short, only the overlay is shown, and the price label keeps its earlier
            // text.
            if (check)
            {
                transform.FindChild("BTN_Gold").FindChild("Off").gameObject.SetActive(false);
                transform.FindChild("BTN_Gold").FindChild("BTN_Add").FindChild("Label").GetComponent<UILabel>().text = temp.Gold.ToString();
            }
            else
            {
                transform.FindChild("BTN_Gold").FindChild("Off").gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Applies the same hiding rules as the methods above but leaves the "Off" overlay and the Info
    /// counters untouched.
    /// </summary>
    public void OnChangeWarriorCount()
    {
        transform.FindChild("Warrior_Full").FindChild("Info").GetChild(0).GetComponent<UILabel>().text = string.Format("{0}/{1}", myAccount.instance.account.addWarriorCnt, GV.maxBuyWarrior);

        if (myAccount.instance.account.warriorNumber >= GV.maxWarrior)
        {
            transform.FindChild("BTN_Gold").gameObject.SetActive(false);
            transform.FindChild("BTN_Cash").gameObject.SetActive(false);
        }
        else if (myAccount.instance.account.addWarriorCnt >= GV.maxBuyWarrior)
        {
            transform.FindChild("BTN_Gold").gameObject.SetActive(false);
            transform.FindChild("BTN_Cash").gameObject.SetActive(false);
        }
        else
        {
            int nextPriceId = myAccount.instance.account.addWarriorCnt + 9000;
            WarriorPriceStorage.Item temp = WarriorPriceStorage.Get(nextPriceId);
            transform.FindChild("BTN_Gold").FindChild("BTN_Add").FindChild("Label").GetComponent<UILabel>().text = temp.Gold.ToString();
        }
    }
}
