/*
 * Sets up the weapon list under the scroll view's first child, adding a weaponItem to any child
 * that lacks one. On the first setInit it springs the view towards the equipped weapon after 0.4
 * seconds. ResetInit passes an index to every item's ChangeContents, and startUpgradeAniEffect
 * shows and plays the upgrade effect.
 */
using UnityEngine;

public class SubWeaponControl : MonoBehaviour {

    public GameObject scrollView;
    public GameObject upgradeAni;

    private bool bScrolled = false;
    private int weaponCnt;
    // Use this for initialization
    void Start () {
    }
	
	// Update is called once per frame
	void Update () {
	}

    void testSpring()
    {
        Vector3 temp = scrollView.GetComponent<SpringPanel>().target;
        // A Weapon value of 1 leaves the view where it is; for example, 4 moves the target 540 to
        // the left.
        if(weaponCnt == 1)
        {
            return;
        }
        else
        {
            int cnt = weaponCnt-1;
            float xPos = temp.x - (180 * cnt);
            SpringPanel.Begin(scrollView, new Vector3(xPos, temp.y, temp.z), 8f);
        }
    }

    public void setInit()
    {
        Transform weaponTF = scrollView.transform.GetChild(0);
        int childCnt = weaponTF.childCount;
        for(int i=0; i < childCnt; i++)
        {
            GameObject go = weaponTF.GetChild(i).gameObject;
            weaponItem _setInfo = go.GetComponent<weaponItem>();
            if (_setInfo == null) _setInfo = go.AddComponent<weaponItem>();
            _setInfo.setInit();
        }

        // bScrolled makes the scroll happen only on the first setInit call for this component.
        if(!bScrolled){
            int useWNum = myAccount.instance.account.weaponID;
            weaponCnt = WeaponStorage.Get(useWNum).Weapon;
            // Invoke finds testSpring by its name, and weaponCnt must already be set before it
            // runs.
            Invoke("testSpring",0.4f);
            bScrolled = true;
        }
    }

    void initialPos()
    {
        int weaponID = myAccount.instance.account.weaponID;
        int weaponNum = WeaponStorage.Get(weaponID).Weapon;
        // A Weapon value of 1 gives 0; any other value gives Weapon / 20, so 5 gives 0.25.
        if (weaponNum == 1)
        {
            scrollView.GetComponent<UIScrollBar>().value = 0f;
        }
        else
        {
            scrollView.GetComponent<UIScrollBar>().value = weaponNum / (float)20;
        }
    }

    public void ResetInit(int idx)
    {
        Transform weaponTF = scrollView.transform.GetChild(0);
        int childCnt = weaponTF.childCount;
        for (int i = 0; i < childCnt; i++)
        {
            GameObject go = weaponTF.GetChild(i).gameObject;
            weaponItem _setInfo = go.GetComponent<weaponItem>();
            if (_setInfo == null) _setInfo = go.AddComponent<weaponItem>();
            _setInfo.ChangeContents(idx);
        }
    }


    public void startUpgradeAniEffect()
    {
        // The effect object is activated before playing and is not deactivated here.
        upgradeAni.SetActive(true);
        Animation _anim = upgradeAni.GetComponent<Animation>();
        _anim.Play("GUI_FX_Upgrade_Ani");
    }
}
