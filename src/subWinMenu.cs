/*
 * Binds the side menu's buttons to handlers looked up by name on the MainManager component. Start
 * needs a scene object named MainManager carrying that component, and some handlers get a
 * GameObject as their first parameter.
 */
using UnityEngine;

public class subWinMenu : MonoBehaviour {
    public Transform[] subTr;
    public UIButton[] buttons;

	// Use this for initialization
	void Start () {
        // Looked up once by name; without it the GetComponent calls below would fail.
        GameObject mainMnager = GameObject.Find("MainManager");
        
        buttons[0].onClick.Add(new EventDelegate(mainMnager.GetComponent<MainManager>(), "btnLike"));
        buttons[1].onClick.Add(new EventDelegate(mainMnager.GetComponent<MainManager>(), "btnAd"));
        buttons[2].onClick.Add(new EventDelegate(mainMnager.GetComponent<MainManager>(), "btnCash"));

        EventDelegate ed = new EventDelegate(mainMnager.GetComponent<MainManager>(), "btnAdView");
        // Fills the delegate's first parameter with the button's parent, so the handler gets the
        // parent object rather than the clicked button.
        ed.parameters[0] = new EventDelegate.Parameter(buttons[4].transform.parent.gameObject);
        buttons[4].onClick.Add(ed);

        ed = new EventDelegate(mainMnager.GetComponent<MainManager>(), "btnbuyGold");
        ed.parameters[0] = new EventDelegate.Parameter(buttons[6].transform.parent.gameObject);
        buttons[6].onClick.Add(ed);

        ed = new EventDelegate(mainMnager.GetComponent<MainManager>(), "btnHeadAD");
        ed.parameters[0] = new EventDelegate.Parameter(buttons[8].transform.parent.gameObject);
        // This binding passes the parent of buttons[8], not of buttons[7], to btnHeadAD.
        buttons[7].onClick.Add(ed);

        ed = new EventDelegate(mainMnager.GetComponent<MainManager>(), "btnHeadLanuch");
        ed.parameters[0] = new EventDelegate.Parameter(buttons[8].transform.parent.gameObject);
        buttons[8].onClick.Add(ed);

        buttons[9].onClick.Add(new EventDelegate(mainMnager.GetComponent<MainManager>(), "btnMail"));
        buttons[10].onClick.Add(new EventDelegate(mainMnager.GetComponent<MainManager>(), "btnHome"));
        buttons[11].onClick.Add(new EventDelegate(mainMnager.GetComponent<MainManager>(), "btnSave"));
        
        ed = new EventDelegate(mainMnager.GetComponent<MainManager>(), "btnLanguage");
        // Unlike the others, the language handler gets the button's own GameObject.
        ed.parameters[0] = new EventDelegate.Parameter(buttons[12].transform.gameObject);
        buttons[12].onClick.Add(ed);


        // The low and high graphics handlers both get buttons[13]'s parent as their parameter.
        ed = new EventDelegate(mainMnager.GetComponent<MainManager>(), "btnGrpahicLow");
        ed.parameters[0] = new EventDelegate.Parameter(buttons[13].transform.parent.gameObject);
        buttons[13].onClick.Add(ed);

        ed = new EventDelegate(mainMnager.GetComponent<MainManager>(), "btnGrpahicHigh");
        ed.parameters[0] = new EventDelegate.Parameter(buttons[13].transform.parent.gameObject);
        buttons[14].onClick.Add(ed);

        // The sound on and off handlers both get buttons[15]'s parent as their parameter.
        ed = new EventDelegate(mainMnager.GetComponent<MainManager>(), "btnSoundOn");
        ed.parameters[0] = new EventDelegate.Parameter(buttons[15].transform.parent.gameObject);
        buttons[15].onClick.Add(ed);

        ed = new EventDelegate(mainMnager.GetComponent<MainManager>(), "btnSoundOff");
        ed.parameters[0] = new EventDelegate.Parameter(buttons[15].transform.parent.gameObject);
        buttons[16].onClick.Add(ed);
	}

	// Update is called once per frame
	void Update () {
	
	}
}
