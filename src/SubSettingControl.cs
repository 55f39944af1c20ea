/*
 * Fills a settings panel with the last save time, the sound on/off icons, the high or low graphics
 * icon, a language flag and the user ID. Start sets all of these once. OnChangeSaveTime refreshes
 * only the save-time label, and refreshLocal re-reads the stored country code to pick the flag.
 */
using UnityEngine;
using System;

public class SubSettingControl : MonoBehaviour {
    void Awake()
    {
    }

    public void OnChangeSaveTime()
    {
        Transform saveControl = transform.FindChild("BTN_Save");
        // A lastSaveTime of 0 leaves the label empty instead of showing a date.
        if (myAccount.instance.account.lastSaveTime == 0)
        {
            saveControl.FindChild("Label_Time").GetComponent<UILabel>().text = string.Empty;
        }
        else
        {
            // The stored value is used as DateTime ticks, and the "/" in the format becomes the
            // current culture's date separator.
            DateTime date = new DateTime(myAccount.instance.account.lastSaveTime);
            saveControl.FindChild("Label_Time").GetComponent<UILabel>().text = date.ToString("MM/dd/yyyy HH:mm:ss");
        }
    }

	void Start () {
        Transform saveControl = transform.FindChild("BTN_Save");
        if (myAccount.instance.account.lastSaveTime == 0)
        {
            saveControl.FindChild("Label_Time").GetComponent<UILabel>().text = string.Empty;
        }
        else
        {
            DateTime date = new DateTime(myAccount.instance.account.lastSaveTime);
            saveControl.FindChild("Label_Time").GetComponent<UILabel>().text = date.ToString("MM/dd/yyyy HH:mm:ss");
        }

        Transform soundBtn = transform.FindChild("BTN_Sound");
        float soundVolume = EncryptedPlayerPrefs.GetFloat("mSound");
        // Only exactly 0 shows "off" and only 1 or more shows "on". A value between them leaves
        // both icons as they already were.
        if (soundVolume == 0f)
        {
            soundBtn.FindChild("Sound_On").gameObject.SetActive(false);
            soundBtn.FindChild("Sound_Off").gameObject.SetActive(true);
        }
        else if (soundVolume >= 1f)
        {
            soundBtn.FindChild("Sound_On").gameObject.SetActive(true);
            soundBtn.FindChild("Sound_Off").gameObject.SetActive(false);
        }

        Transform graphicBtn = transform.FindChild("BTN_Graphic");
        // Exactly one of High and Low is active, depending on isHighQuality.
        graphicBtn.FindChild("High").gameObject.SetActive(myAccount.instance.account.opt.isHighQuality);
        graphicBtn.FindChild("Low").gameObject.SetActive(!myAccount.instance.account.opt.isHighQuality);

        refreshLocal();

        transform.FindChild("Label_ID").GetComponent<UILabel>().text = myAccount.instance.account.opt.userID;
    }
    public void refreshLocal()
    {
        string strLocal = string.Empty;
        string _country = string.Empty;
        _country = EncryptedPlayerPrefs.GetString("gCountry");
        // Any code not listed, including an empty string, falls back to the same flag as USA.
        switch(_country)
        {
            case "KOR":
                strLocal = "Nflag_korea";
                break;
            case "JPN":
                strLocal = "Nflag_japan";
                break;
            case "CHN":
                strLocal = "Nflag_china";
                break;
            case "USA":
                strLocal = "Nflag_eng";
                break;
            default:
                strLocal = "Nflag_eng";
                break;
        }
        transform.FindChild("BTN_Language").FindChild("icon_nation").GetComponent<UISprite>().spriteName = strLocal;
        // The size is fixed at 61 by 61 after the sprite changes, so every flag is drawn at the
        // same size.
        transform.FindChild("BTN_Language").FindChild("icon_nation").GetComponent<UISprite>().SetDimensions(61, 61);
    }
}
