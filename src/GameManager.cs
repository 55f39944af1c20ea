/*
 * Runs one battle round: it builds a squad of warriors from quest, weapon and headpiece data,
 * moves the squad across the board while the player taps to turn it, and drives the dragon
 * encounter, damage, pickups and the end-of-round UI. Awake starts CountDownStart, which calls one
 * of two setup routines depending on GV.gGameMode; those routines roll a random start direction
 * and place the starting base. Taps then move the state from START to MOVE, and LateUpdate only
 * moves the squad while the state is MOVE. mGameState is the switch shared by input, movement,
 * poison ticks and pause handling, and GameStatus compares hitarrow with dragonHP to choose
 * between the dragon's death and its retreat.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A scene singleton reached through MonoSingleton&lt;GameManager&gt;.instance. GameStatus uses
/// that instance to call FinishGame. Object fields such as warriors, gameUI, cam and tapLable are
/// dereferenced without checks, so they must be assigned before Awake runs.
/// </summary>
public class GameManager : MonoSingleton<GameManager> {
    /// <summary>
    /// Round states. LateUpdate moves the squad only in MOVE, a tap in START begins the run, WAIT
    /// holds everything still, and poisonStart skips its ticks in PAUSE.
    /// </summary>
    public enum GAMESTATE
    {
        IDLE = 0,
        READY,
        MOVE,
        FINISH,
        DRAGONFIGHT,
        WAIT,
        START,
        COMPLETE,
        PAUSE,
        FAILED,
        STATUS,
        ADDBUY,
    };
    
    /// <summary>
    /// Stays null until the first OnReadyBoss creates the dragon. OnReadyBoss branches on it to
    /// decide whether to reuse the cached dragon.
    /// </summary>
    private Animator dragonAni;
    private GameObject dragonObj;

    /// <summary>
    /// The last direction sent to the camera; dragonBack sends the camera back along its negation.
    /// </summary>
    Vector3 camMoveDir;
    /// <summary>
    /// Lets the hit sound play once per round; ContinueGame clears it.
    /// </summary>
    bool bHitSound = false;
    /// <summary>
    /// Warriors remaining. The setup routines set it to GV.gMyWarriorCount and ResetWarrior raises
    /// it. It feeds the bridge size lookups and the hit sound index.
    /// </summary>
    public int remainW_Count = 0;
    int count = 0;
    /// <summary>
    /// Percentage damage bonus from pickup 5003. While it is nonzero a second pickup of that kind
    /// is ignored; ContinueGame sets it back to 0.
    /// </summary>
    int weaponUp = 0;
    /// <summary>
    /// Added to remainW_Count before the bridge size lookups.
    /// </summary>
    int addWarrior = 0;
    /// <summary>
    /// Extra bridge steps from pickup 5005. It is added after the size lookup and is then capped.
    /// </summary>
    int addSize = 0;
    
    /// <summary>
    /// Number of speed raises taken in mode 1, limited in increaseW_Speed by Speed_Warrior_Limit /
    /// Speed_Warrior_Add.
    /// </summary>
    int speedIncreaseCnt = 0;

    /// <summary>
    /// The equipped headpiece. Its speed, damage and posion values change the warriors' speed,
    /// their damage and the poison ticks.
    /// </summary>
    Account.HeadPeace myHead;

    /// <summary>
    /// True when the quest's base count is even; it is computed before the base count gets its +1
    /// adjustment.
    /// </summary>
    public bool bMiddle = false;

    [HideInInspector]
    public List<GameObject> mGoldObj = new  List<GameObject>();
    /// <summary>
    /// Hidden and re-armed through SilverCollider in FloatingReset and ContinueGame.
    /// </summary>
    [HideInInspector]
    public List<GameObject> mGold2Obj = new List<GameObject>();
    /// <summary>
    /// Collects each BaseStart instance created by makeBaseStart.
    /// </summary>
    [HideInInspector]
    public List<GameObject> mBaseObj = new  List<GameObject>();
   
    /// <summary>
    /// The weapon slot index left after setup. childIndex counts down from 120, so with 10 warriors
    /// it ends at 110.
    /// </summary>
    int remainWeapon_cnt = 0;
    /// <summary>
    /// Index of the squad child that holds the boss prefab. Every loop over the squad uses it to
    /// pick bossAniControl instead of warriorAniControl.
    /// </summary>
    int bossPosCnt = 0;
    /// <summary>
    /// The largest delay reported through setDelayAttack since the last getDelayAttack.
    /// </summary>
    float maxAttackDelay = 0f;
    /// <summary>
    /// Counts the poison ticks that were applied. Only the two setup routines reset it, so poison
    /// can start once per setup.
    /// </summary>
    int poisonCount = 0;
    int poisonDamage = 0;

    public UILabel[] testLb;

    int testRuby = 0;

    public GameObject StartBase;
    GameObject dBase;
    public Transform StartPos;
    public GameObject warriors;
	public GameObject BaseObject;
    public GameObject ballonObj;
    public int gameStep = 0;
    public UILabel tapLable;

    [SerializeField]
    public float upStep = 1f;
    [SerializeField]
    public float minDownLength = -20f;
    [SerializeField]
    public float bridgeUpDurationTime = 0.5f;
    [SerializeField]
    public float baseUpDurationTime = 0.5f;

    /// <summary>
    /// Heading states stepped through by OnLeftClick and OnRightClick.
    /// </summary>
    enum TARGETMOVE
    {
        FF = 0,
        BB = 1,
        FL = 2,
        FR = 3,
        BL = 4,
        BR = 5
    };

    TARGETMOVE targetmove;

    Transform warriorsTr;
    Vector3 warriorMove;

    public GameUIManager gameUI;

    int hitarrow = 0;
    /// <summary>
    /// A fallback value that InitGameSetting replaces with QuestItem.Dragon_HP_Max.
    /// </summary>
    int dragonHP = 110;
    /// <summary>
    /// Damage added to hitarrow by each arrow hit. It is the weapon damage raised by the head's
    /// damage percentage, and raised again by weaponUp when attacking.
    /// </summary>
    int weaponDamage = 0;

    float alpha = 1.0f;

    /// <summary>
    /// Assigned through setMiddleBaseTr. It must be set before OnReadyBoss, ContinueGame or the
    /// nextLevel calls, since each of them reads its BasePosition.
    /// </summary>
    Transform middleTr;

    public camTargetMove cam;
    
    /// <summary>
    /// Overwritten with IDLE in Awake.
    /// </summary>
    public GAMESTATE mGameState = GAMESTATE.READY;
    /// <summary>
    /// The state saved by StopTime and OnApplicationPause so that a resume can restore it.
    /// </summary>
    public GAMESTATE previsousState = GAMESTATE.PAUSE;
    public int mgoldCount = 0;
    public QuestStorage.Item QuestItem;

    public GameObject dragonEffect;
    /// <summary>
    /// Plays the hide clip from its start at normal speed, waits three seconds, then deactivates
    /// the effect object. OnReadyBoss starts it by its string name.
    /// </summary>
    private IEnumerator disappearDragon()
    {
        Animation anim = dragonEffect.GetComponent<Animation>();
        anim.Play("Dragon_Appear_Effect_Hide");
        // Setting time to 0 after Play restarts the clip even if it was already running.
        anim["Dragon_Appear_Effect_Hide"].time = 0f;
        anim["Dragon_Appear_Effect_Hide"].speed = 1f;
        yield return new WaitForSeconds(3f);
        dragonEffect.SetActive(false);
    }
    /// <summary>
    /// Places the dragon at a base chosen by BasePosition and swings the camera towards it. The
    /// first call loads and instantiates the prefab and caches its object and animator. Later calls
    /// reparent the cached dragon, reactivate it and replay "appear". Both paths set GV.bAni.
    /// </summary>
    public void OnReadyBoss()
    {
        if (dragonEffect.activeSelf)
        {
            StartCoroutine("disappearDragon");
        }
        MonoSingleton<AccountManager>.instance._audio.dragonAppearSound();
        if (dragonAni != null)
        {
            // The dragon is reparented to the new base and its local transform is reset, so it
            // sits at the base's origin with the base's rotation.
            dBase = setDragonPosition();
            dragonObj.transform.parent = dBase.transform;

             dragonObj.transform.localScale = Vector3.one;
            dragonObj.transform.localPosition = Vector3.zero;
            dragonObj.transform.localEulerAngles = Vector3.zero;
            dragonObj.SetActive(true);

            CameraMovingToTarget((dBase).name);
            dragonAni.Play("appear", 0, 0f);
            GV.bAni = true;

            // Returning here skips loading a second dragon.
            return;
        }
        
        dBase = setDragonPosition();
        CameraMovingToTarget((dBase).name);

        string name = QuestItem.Dragon_Name;
        name = "D_3000";
        // The prefab is loaded from Resources under prefab/Dragon.
        GameObject prefab = Resources.Load("prefab/Dragon/" + name, typeof(GameObject)) as GameObject;
        if (null == prefab) Debug.LogWarning("car is null");
        GameObject dragon = Instantiate(prefab) as GameObject;
        dragon.transform.parent = dBase.transform;

        dragon.transform.localScale = Vector3.one;
        dragon.transform.localPosition = Vector3.zero;
        dragon.transform.localEulerAngles = Vector3.zero;

        // DragonAnim is added at runtime to the prefab's first child. Its animator becomes
        // dragonAni, which dragonBack, dragonDeath and dragonFire use.
        DragonAnim da = dragon.transform.GetChild(0).gameObject.AddComponent<DragonAnim>();
        dragonAni = da.getAnimator;
        dragonObj = dragon;
        GV.bAni = true;
    }

    /// <summary>
    /// Maps a base name to a unit direction on the XZ plane: P_1 gives +Z, P_2 gives +X, P_3 gives
    /// -Z and P_4 gives -X. Any other name leaves the direction at zero. The camera then lerps half
    /// of GV.gMiddleSize along that direction.
    /// </summary>
    private void CameraMovingToTarget(string baseName)
    {
        Vector3 dir = Vector3.zero;
        
       switch (baseName)
       {
           case "P_1":
               dir = new Vector3(0f, 0f, 1f);
               break;
           case "P_2":
               dir = new Vector3(1f, 0f, 0f);
               break;
           case "P_3":
               dir = new Vector3(0f, 0f, -1f);
               break;
           case "P_4":
               dir = new Vector3(-1f, 0f, 0f);
               break;
       }

        cam.movingdistance = GV.gMiddleSize/2;
        cam.MoveDir = dir;
        // Stored so that dragonBack can reverse the same vector.
        camMoveDir = dir;
        cam.StartLerping();

    }

    private GameObject setDragonPosition()
    {
        return middleTr.GetComponent<BasePosition>().selectDragonPosition();
    }

    /// <summary>
    /// Setting WAIT stops LateUpdate from moving the squad while the dragon retreats and the camera
    /// returns.
    /// </summary>
    public void dragonBack()
    {
        mGameState = GAMESTATE.WAIT;

        MonoSingleton<AccountManager>.instance._audio.dragonAwaySound();

        dragonAni.Play("back", 0, 0f);
        GV.bAni = true;

        gameUI.warriorCheck(GV.gMyWarriorCount, remainW_Count);
        // camMoveDir keeps the last direction, so this undoes the move made in CameraMovingToTarget.
        cam.MoveDir = -camMoveDir;
        cam.StartLerping();

    }

    public void ReGameStart()
    {
        ReGame();
    }

    public void dragonDeath()
    {
        gameUI.DragonTimeSet = false;
        MonoSingleton<AccountManager>.instance._audio.dragonDieSound();
        dragonAni.Play("death_1" , 0, 0f);
        GV.bAni = true;
    }

    public void dragonFire()
    {
        dragonAni.Play("fly_fire", 0, 0f);
        GV.bAni = true;
    }

    /// <summary>
    /// Sets GV.nStatus to 1 and then brings the dragon in the usual way.
    /// </summary>
    private void dragonTimeOut()
    {
        GV.nStatus = 1;
        OnReadyBoss();
    }


    /// <summary>
    /// Status 0 is the end-of-attack check: the dragon dies if hitarrow has reached dragonHP and
    /// retreats otherwise. With dragonHP 110, a hitarrow of 110 kills it and 109 sends it back. A
    /// nonzero status switches to STATUS, and status 1 ends the round as a failure.
    /// </summary>
    public void GameStatus(int status = 0)
    { 
        if(status != 0)
        {
            mGameState = GAMESTATE.STATUS;

            if (status == 1)
            {
                // FinishGame replaces the STATUS state with FAILED straight away.
                MonoSingleton<GameManager>.instance.FinishGame(0);
            }else
            {
                if (dragonObj == null)
                    Debug.LogWarning("???????");
            }
        }else{
            if (hitarrow >= dragonHP) {
                dragonDeath();
            }else{
                MonoSingleton<AccountManager>.instance._audio.bossAwaySound();
                dragonBack();
            }
        }

    }

    /// <summary>
    /// Idles the squad, stops the dragon timer and passes idx on to the failure UI.
    /// </summary>
    public void FinishGame(int idx) {

        warriorIdleAnimation();

        mGameState = GAMESTATE.FAILED;
        gameUI.DragonTimeSet = false;
        gameUI.OnMissionFail(idx);
    }
    
    /// <summary>
    /// Hides the dragon before showing the success UI.
    /// </summary>
    public void CompleteGame() {

        setfalseDragon();

        mGameState = GAMESTATE.COMPLETE;
        gameUI.OnMissionSuccess();
    }
    
    public void ReGame() {
        ContinueGame();
    }

    /// <summary>
    /// Deactivates the dragon and detaches it from its base. dragonObj and dragonAni stay set, so
    /// the next OnReadyBoss takes the reuse path.
    /// </summary>
    public void setfalseDragon()
    {
        if (dragonObj != null)
        {
            dragonObj.SetActive(false);
            dragonObj.transform.parent = null;
        }

    }

    /// <summary>
    /// Adds one hit's damage and refreshes the HP slider with the running total.
    /// </summary>
    public void HitDragonArrow() {
        hitarrow += weaponDamage;
        gameUI.OnChangeSlider(hitarrow, dragonHP);
        if (hitarrow >= dragonHP) {
        }
    }

    /// <summary>
    /// Picks the attack sound by the remaining warrior count, clamped to at most 4: 6 warriors give
    /// index 4 and 2 warriors give index 2.
    /// </summary>
    public void hitDragonSound() {
        if (bHitSound) return;
        bHitSound = true;
        int soundIdx = remainW_Count;

        if (soundIdx >= 4) soundIdx = 4;
        else soundIdx = remainW_Count;

        MonoSingleton<AccountManager>.instance._audio.dragonAttackSound(soundIdx);
    }

    /// <summary>
    /// Sizes the squad's BoxCollider to a near-square footprint. A band ends where the warrior
    /// count equals the box area: up to 4 warriors give 2x2, up to 6 give 2x3, up to 9 give 3x3,
    /// and so on. Each axis with an odd length gets a 0.5 centre offset. For example, 10 warriors
    /// give totalW 9, which falls in the 3x4 band with its centre moved 0.5 on X.
    /// </summary>
    void setWarriorCollider()
    {
        BoxCollider box = warriors.GetComponent<BoxCollider>();

        Vector3 center = Vector3.zero;
        Vector3 size = Vector3.zero;
        int totalW = GV.gMyWarriorCount - 1;

        int weaponID = 0;
        if (totalW <= 3)
        {
            center = Vector3.zero;
            size = new Vector3(2f, 1f, 2f);
        }
        else if (totalW <= 5)
        {
            center = new Vector3(0f, 0f, 0.5f);
            size = new Vector3(2f, 1f, 3f);
        }
        else if (totalW <= 8)
        {
            center = new Vector3(0.5f, 0f, 0.5f);
            size = new Vector3(3f, 1f, 3f);
        }
        else if (totalW <= 11)
        {
            center = new Vector3(0.5f, 0f, 0f);
            size = new Vector3(3f, 1f, 4f);
        }
        else if (totalW <= 15)
        {
            center = Vector3.zero;
            size = new Vector3(4f, 1f, 4f);
        }
        else if (totalW <= 19)
        {
            center = new Vector3(0f, 0f, 0.5f);
            size = new Vector3(4f, 1f, 5f);
        }
        else if (totalW <= 24)
        {
            center = new Vector3(0.5f, 0f, 0.5f);
            size = new Vector3(5f, 1f, 5f);
        }
        else if (totalW <= 29)
        {
            center = new Vector3(0.5f, 0f, 0);
            size = new Vector3(5f, 1f, 6f);
        }
        else if (totalW <= 35)
        {
            center = Vector3.zero;
            size = new Vector3(6f, 1f, 6f);
        }
        else if (totalW <= 41)
        {
            center = new Vector3(0f, 0f, 0.5f);
            size = new Vector3(6f, 1f, 7f);
        }
        else if (totalW <= 48)
        {
            center = new Vector3(0.5f, 0f, 0.5f);
            size = new Vector3(7f, 1f, 7f);
        }
        else if (totalW <= 55)
        {
            center = new Vector3(0.5f, 0f, 0);
            size = new Vector3(7f, 1f, 8f);
        }
        else if (totalW <= 63)
        {
            center = Vector3.zero;
            size = new Vector3(8f, 1f, 8f);
        }
        else if (totalW <= 71)
        {
            center = new Vector3(0, 0f, 0.5f);
            size = new Vector3(8f, 1f, 9f);
        }
        else if (totalW <= 80)
        {
            center = new Vector3(0.5f, 0f, 0.5f);
            size = new Vector3(9f, 1f, 9f);
        }
        else if (totalW <= 89)
        {
            center = new Vector3(0.5f, 0f, 0);
            size = new Vector3(9f, 1f, 10f);
        }
        else
        {
            center = Vector3.zero;
            size = new Vector3(10f, 1f, 10f);
            weaponID = 13;
        }

        box.center = center;
        box.size = size;
    }
    /// <summary>
    /// Shows the balloon object; the balloon pickup calls it.
    /// </summary>
    void setBallonCollider(int mC = 0)
    {
         ballonObj.SetActive(true);
    }

    /// <summary>
    /// Rotates every warrior's local yaw: -90 for index 0 or 3, +90 for index 1, and no change
    /// otherwise. The rotation is added to the current yaw, so turns accumulate; a yaw of 0 becomes
    /// -90 after a left tap and returns to 0 after a right tap. X and Z rotation are reset to 0.
    /// </summary>
    void ChangeWarriorPos(int index)
    {
        
        Vector3 rot = Vector3.zero;
        float rotPlus = 0f;

        if (index == 0) //L
        {
            rotPlus = -90f;
        }
        else if (index == 1) //R
        {
            rotPlus = 90f;
        }
        else if (index == 3) //L
        {
            rotPlus = -90f;
        }
        else
        {
            rotPlus = 0f;
        }
        
        for (int i = 0; i < GV.gMyWarriorCount; i++)
        {
            Transform t = warriors.transform.GetChild(i);
            rot = t.transform.localEulerAngles;
            t.transform.localEulerAngles = new Vector3(0f, rot.y + rotPlus, 0f);
        }

    }

    /// <summary>
    /// Bridge steps follow square bands: a count up to n*n gives n, with a minimum of 2. So 10
    /// warriors give 4 and 17 give 5. Counts above 121 give 0 before addSize. The cap of 11 applies
    /// only when addSize is nonzero; for example, 30 warriors with addSize 3 give 6 + 3 = 9.
    /// </summary>
    public int ChangeCubeBridgeCount()
    {

        int barrack = remainW_Count;

        if (addWarrior != 0)
        {
            barrack += addWarrior;
        }

        int changeSize = 0;
        
        if (barrack <= 1)
            changeSize = 2;       //step
        else if (barrack <= 4)
            changeSize = 2;       //step
        else if (barrack <= 9)
			changeSize = 3;       //step
        else if (barrack <= 16)
            changeSize = 4;   //step
        else if (barrack <= 25)
            changeSize = 5;   //step
        else if (barrack <= 36)
            changeSize = 6;   //step
        else if (barrack <= 49)
            changeSize = 7;   //step
        else if (barrack <= 64)
            changeSize = 8;   //step
        else if (barrack <= 81)
            changeSize = 9;   //step
        else if (barrack <= 100)
            changeSize = 10;  //step
        else if (barrack <= 121)
            changeSize = 11;  //step
       

        if (addSize != 0)
        {
            changeSize += addSize;
            if (changeSize > 11) changeSize = 11;
        }

        return changeSize;
    }

    /// <summary>
    /// Uses the same square bands as ChangeCubeBridgeCount shifted up by 4, with 5 for one warrior,
    /// and then adds QuestItem.MB_SizeUp. For example, 10 warriors give 8 plus MB_SizeUp. The cap
    /// of 15 applies only when addSize is nonzero.
    /// </summary>
    public int ChangeMilddleBridgeCount() {
        int barrack = remainW_Count;

        if (addWarrior != 0)
        {
            barrack += addWarrior;
        }

        int changeSize = 0;

        if (barrack <= 1)
            changeSize = 5;       //step
        else if (barrack <= 4)
            changeSize = 6;       //step
        else if (barrack <= 9)
            changeSize = 7;       //step
        else if (barrack <= 16)
            changeSize = 8;   //step
        else if (barrack <= 25)
            changeSize = 9;   //step
        else if (barrack <= 36)
            changeSize = 10;   //step
        else if (barrack <= 49)
            changeSize = 11;   //step
        else if (barrack <= 64)
            changeSize = 12;   //step
        else if (barrack <= 81)
            changeSize = 13;   //step
        else if (barrack <= 100)
            changeSize = 14;  //step
        else if (barrack <= 121)
            changeSize = 15;  //step
        
        changeSize += QuestItem.MB_SizeUp;

        if (addSize != 0)
        {
            changeSize += addSize;

            if (changeSize > 15) changeSize = 15;
        }

        return changeSize;
    }

    /// <summary>
    /// Editor-only keyboard controls: S taps left, D taps right, and F forces START.
    /// </summary>
    void Update()
    {
        if (!Application.isEditor)
            return;

        if (Input.GetKeyDown(KeyCode.S))
        {
            OnLeftClick();
        }

        if (Input.GetKeyDown(KeyCode.D))
        {
            OnRightClick();
        }

        if (Input.GetKeyDown(KeyCode.F))
        {
            mGameState = GAMESTATE.START;
        }
    }

    /// <summary>
    /// In MOVE a left tap steps the heading FF→FL→BB→FR→FF, setting the move direction to forward,
    /// left, back and right in turn. In START it begins the run instead.
    /// </summary>
    public void OnLeftClick()
    {
        if (mGameState == GAMESTATE.MOVE)
        {
            switch (targetmove)
            {
                case TARGETMOVE.FF:
                    warriorMove = Vector3.forward;
                    targetmove = TARGETMOVE.FL;
                    break;
                case TARGETMOVE.FL:
                    warriorMove = Vector3.left;
                    targetmove = TARGETMOVE.BB;
                    break;

                case TARGETMOVE.FR:
                    warriorMove = Vector3.right;
                    targetmove = TARGETMOVE.FF;
                    break;
                case TARGETMOVE.BB:
                    warriorMove = Vector3.back;
                    targetmove = TARGETMOVE.FR;
                    break;
                case TARGETMOVE.BL:
                    warriorMove = Vector3.left;
                    targetmove = TARGETMOVE.BB;
                    break;
                case TARGETMOVE.BR:
                    warriorMove = Vector3.left;
                    targetmove = TARGETMOVE.BB;
                    break;
            }
            // Random.Range with int arguments excludes the maximum, so the sound index is 0, 1 or
            // 2.
            int rnd = UnityEngine.Random.Range(0, 3);
            MonoSingleton<AccountManager>.instance._audio.bossTurnSound(rnd);
            
            ChangeWarriorPos(0);
        }
        else if (mGameState == GAMESTATE.START)
        {
            // Starts the run: the run animation plays, the state becomes MOVE, the dragon timer
            // starts and the tap prompt is hidden.
            warriorRnuAnimation();
            mGameState = GAMESTATE.MOVE;
            gameUI.DragonTimeSet = true;
            tapLable.transform.gameObject.SetActive(false);
            MonoSingleton<AccountManager>.instance._audio.StartBattleGo();
        }
        else if (mGameState == GAMESTATE.ADDBUY)
        {
        }
    }
    /// <summary>
    /// A right tap steps the heading FF→FR→BB→FL→FF, the reverse of a left tap, and turns the
    /// models +90.
    /// </summary>
    public void OnRightClick()
    {
        if (mGameState == GAMESTATE.MOVE)
        {
            switch (targetmove)
            {
                case TARGETMOVE.FF:
                    warriorMove = Vector3.back;
                    targetmove = TARGETMOVE.FR;
                    break;
                case TARGETMOVE.FL:
                    warriorMove = Vector3.right;
                    targetmove = TARGETMOVE.FF;
                    break;
                case TARGETMOVE.FR:
                    warriorMove = Vector3.left;
                    targetmove = TARGETMOVE.BB;
                    break;
                case TARGETMOVE.BB:
                    warriorMove = Vector3.forward;
                    targetmove = TARGETMOVE.FL;
                    break;
                case TARGETMOVE.BL:
                    warriorMove = Vector3.right;
                    targetmove = TARGETMOVE.FF;
                    break;
                case TARGETMOVE.BR:
                    warriorMove = Vector3.right;
                    targetmove = TARGETMOVE.FF;
                    break;
            }

            int rnd = UnityEngine.Random.Range(0, 3);
            MonoSingleton<AccountManager>.instance._audio.bossTurnSound(rnd);

            ChangeWarriorPos(1);
        }
        else if (mGameState == GAMESTATE.START)
        {
            warriorRnuAnimation();
            mGameState = GAMESTATE.MOVE;
            gameUI.DragonTimeSet = true;
            tapLable.transform.gameObject.SetActive(false);
            MonoSingleton<AccountManager>.instance._audio.StartBattleGo();
        }
        else if (mGameState == GAMESTATE.ADDBUY)
        {
        }
    }

    public int AddSize
    {
        get { return addSize; }
        set { addSize = value; }
    }

    /// <summary>
    /// Always true in the editor. Otherwise it needs more than half the HP, using integer division:
    /// with HP 110 the threshold is 55, so a hitarrow of 56 is required.
    /// </summary>
    public bool checkDragonHP()
    {
        if (Application.isEditor)
            return true;

        gameUI.OnChangeSlider(hitarrow, dragonHP);
        int dragonOneHalf = (dragonHP / 2);
        if (hitarrow > dragonOneHalf)
            return true;

        return false;
    }

    /// <summary>
    /// Maps a draw into buckets: below 5000 gives 0, 5000–6499 gives 1, 6500–7999 gives 2,
    /// 8000–8999 gives 3, 9000–9998 gives 4, and anything higher gives 0.
    /// </summary>
    int proGold()
    {
        uint rand = 0;
        rand = Well512.Next(0, 10000);

        if (rand < 0) return 0;
        else if (rand < 5000) return 0; /*= 0.5 */
        else if (rand < 6500) return 1;  /*= 0.15 */
        else if (rand < 8000) return 2;  /*= 0.15 */
        else if (rand < 9000) return 3; /*= 0.1 */
        else if (rand < 9999) return 4; /*= 0.1 */
        else return 0;
    }

    /// <summary>
    /// Hides every floating item and re-arms its SilverCollider, then resets the UI text.
    /// </summary>
    public void FloatingReset()
    {
        int cnt = mGold2Obj.Count;
        for (int i = 0; i < cnt; i++)
        {
            mGold2Obj[i].SetActive(false);
            mGold2Obj[i].GetComponent<SilverCollider>().getReadyStatus = true;
        }

        gameUI.ResetText();
    }

    /// <summary>
    /// Plays the pickup sound, then returns in mode 2. Otherwise it draws a shop key from 5000
    /// upward. 5001 applies a slow-speed effect of random strength between the row's Status_Min and
    /// Status_Max for the row's Time, 5002 starts the balloons, 5003 adds a damage bonus and 5005
    /// adds bridge size. 5000, 5004 and any other key do nothing.
    /// </summary>
    public void FloatingGold(Transform initPos)
    {
        MonoSingleton<AccountManager>.instance._audio.GainKeySound();

        if (GV.gGameMode == 2)
            return;

        int key = 5000;
        key += (int)Well512.Next(0, 6);
        ShopStorage.MiddleItem pot = ShopStorage.mGet(key);

        if (key == 5000)
            return;
        else if (key == 5001)
        {
            int rnd = (int)Well512.Next(pot.Status_Min, pot.Status_Max);
            gameUI.startSpeedItem1(rnd, pot.Time);
            gameUI.GlodFloatingTextPot(initPos, "low speed","31402");

        }else if (key == 5002)
        {
            gameUI.bollonEffect.SetActive(true);
            setBallonCollider();
            gameUI.startBallonItem(pot.Time);

            gameUI.GlodFloatingTextPot(initPos, "ballons", "31404");
        }else if (key == 5003)
        {
            if (GV.gGameMode == 2)
                return;

            // Only the first damage pickup counts until ContinueGame sets weaponUp back to 0.
            if (weaponUp == 0)
            {
                int rnd = (int)Well512.Next(pot.Status_Min, pot.Status_Max);
                weaponUp = weaponUp + rnd;

                gameUI.GlodFloatingTextPot(initPos, "arrow damage", "31401");
                gameUI.startDamageItem(weaponUp);
            }
        }
        else if (key == 5004)
        {
        }
        else if (key == 5005)
        {
            // addSize is only rolled while it is 0; the label and the cube item are shown either
            // way.
            if(	addSize == 0){
                int rnd = (int)Well512.Next(pot.Status_Min, pot.Status_Max);
                addSize = addSize + rnd;
            }

            gameUI.GlodFloatingTextPot(initPos, "add size", "31403");
            gameUI.addCubeItem(true);
        }
    }

    /// <summary>
    /// Each call raises warrior speed by Speed_Warrior_Add / 1000 and rate by Speed_Rate_Add /
    /// 1000. In mode 1 the number of raises is capped: a limit of 300 with a step of 50 allows 6.
    /// Speed_Warrior_Add must be nonzero there or the integer division throws.
    /// </summary>
    public void increaseW_Speed()
    {
        gameUI.addCubeItem(false);
        if(GV.gGameMode == 1)
        {
            int maxIncreaseCnt = QuestItem.Speed_Warrior_Limit / QuestItem.Speed_Warrior_Add;

            if (speedIncreaseCnt >= maxIncreaseCnt)
                return;

            speedIncreaseCnt++;

            QuestItem.fSpeed_Warrior += (float)QuestItem.Speed_Warrior_Add * 0.001f;
            QuestItem.fSpeed_Rate += (float)QuestItem.Speed_Rate_Add * 0.001f;
            
        }else{
            QuestItem.fSpeed_Warrior += (float)QuestItem.Speed_Warrior_Add * 0.001f;
            QuestItem.fSpeed_Rate += (float)QuestItem.Speed_Rate_Add * 0.001f;
        }
        
    }
    
    public void FloatingGoldTest()
    {
    }

    /// <summary>
    /// Clears the floating items, then lets BasePosition advance the level.
    /// </summary>
    public void nextLevelOdd()
    {
        FloatingReset();
        middleTr.GetComponent<BasePosition>().NextLevelOdd();
    }

    public void nextLevelEven()
    {
        FloatingReset();
        middleTr.GetComponent<BasePosition>().NextLevelEven();
    }

    /// <summary>
    /// If GV.bTest is false, it loads the main scene instead and sets the flag, so setup only runs
    /// on a later load of this scene.
    /// </summary>
    void Awake(){
        if (!GV.bTest){
            Application.LoadLevel("main");
            GV.bTest = true;
            return;
        }
        
        MonoSingleton<AccountManager>.instance._audio.StartBattleSound();
        mGameState = GAMESTATE.IDLE;
        warriorsTr = warriors.transform;
        
        gameStep = 0;
        StartCoroutine("CountDownStart");
    }
    
    /// <summary>
    /// The setup routine picks GV.startDir, so it must run before the start position is chosen. A
    /// true value puts the base at (0,0,-10) heading FF; a false value puts it at (-10,0,0) heading
    /// FL.
    /// </summary>
    IEnumerator CountDownStart(){


        if (GV.gGameMode == 1)
        {
            InitGameSetting();
        }
        else
        {
            InitGameUnLimitSetting();
        }

        Vector3 initPos = Vector3.zero;

        if (GV.startDir)
        {
            initPos = new Vector3(0, 0, -10f);
            warriorMove = Vector3.right;
            targetmove = TARGETMOVE.FF;
 
        }
        else
        {
            initPos = new Vector3(-10, 0, 0);
            warriorMove = Vector3.forward;
            targetmove = TARGETMOVE.FL;
        }

        Instantiate(BaseObject, initPos, Quaternion.Euler(Vector3.zero));
        yield return new WaitForSeconds(1f);
    }
    
    /// <summary>
    /// BaseObject is loaded from Resources only when it is not already assigned. The BaseStart
    /// prefab is placed under StartPos with its local transform reset and recorded in mBaseObj.
    /// </summary>
    void makeBaseStart(string name, string path)
    {
        name = "Env_01_NBP";
        
        if(BaseObject == null)
            BaseObject = Resources.Load("prefab/ENV/" + path + "/" + name, typeof(GameObject)) as GameObject;
        
        GameObject prefab = Resources.Load("prefab/ENV/" + path + "/BaseStart", typeof(GameObject)) as GameObject;
		if (null == prefab) Debug.LogWarning("car is null");
		GameObject baseStart = Instantiate(prefab) as GameObject;
		baseStart.transform.parent = StartPos.transform;
		baseStart.transform.localScale = Vector3.one;
		baseStart.transform.localPosition = Vector3.zero;
		baseStart.transform.localEulerAngles = Vector3.zero;
        mBaseObj.Add(baseStart);
    }//makeBaseStart

    public void AddWarriorRuby()
    {
        tapLable.transform.gameObject.SetActive(true);
    }

    /// <summary>
    /// Restarts a round after the dragon. It keeps the existing GV.startDir and recomputes the
    /// direction values and the base count: 300000 in mode 2, otherwise MidPan_M1_Num, plus 1 when
    /// startDir is false. It then clears the floating items, rebuilds the base, returns every
    /// warrior to its start, resets the heading and drops the weapon bonus.
    /// </summary>
    void ContinueGame()
    {
        bHitSound = false;

        int init = 0;

        if (GV.startDir)
            init = 0;
        else
            init = 1;

        GV.InitValue = init;
        GV.gBaseCount = (GV.gGameMode == 2) ? 300000 : QuestItem.MidPan_M1_Num;
        if (!GV.startDir)
        {
            GV.gBaseCount++;
        }

        int dragonInit;
        if (GV.startDir)
            dragonInit = 0;
        else
            dragonInit = 1;

        GV.gDragonInit = dragonInit;


        int cnt = mGold2Obj.Count;
        for (int i = 0; i < cnt; i++)
        {
            mGold2Obj[i].SetActive(false);
            mGold2Obj[i].GetComponent<SilverCollider>().getReadyStatus = true;
        }

        middleTr.GetComponent<BasePosition>().reBuildBase();


        // The boss's rotation is read before the loop so that inactive warriors can copy it.
        Transform tWarrior = warriors.transform.GetChild(bossPosCnt);
        Vector3 rot = tWarrior.GetChild(0).localEulerAngles;

        for (int i = 0; i < GV.gMyWarriorCount; i++)
        {
            Transform t = warriors.transform.GetChild(i);
            // A child with no children would make GetChild(0) throw, so it is skipped.
            if (t.childCount == 0)
                continue;

            if (bossPosCnt == i)
            {
                t.GetChild(0).GetChild(0).GetComponent<bossAniControl>().setInitPos();
            }
            else if (t.GetChild(0).gameObject.activeSelf)
            {
                t.GetChild(0).GetChild(0).GetComponent<warriorAniControl>().setInitPos();
            }
            else
            {
                t.GetComponent<WarriorPos>().setPosition(rot);
            }
        }//for

        Vector3 changeDir = Vector3.zero;
        
        if (GV.startDir)
        {
            warriorMove = Vector3.right;
            targetmove = TARGETMOVE.FF;
            ChangeWarriorPos(4);
        }
        else
        {
            warriorMove = Vector3.forward;
            targetmove = TARGETMOVE.FL;
            ChangeWarriorPos(3);
        }

        // Recomputes damage without weaponUp. For example, damage 20 with a head damage of 10
        // gives 20 + 2 = 22.
        if (weaponUp != 0)
        {
            int nDamage = WeaponStorage.Get(myAccount.instance.account.weaponID).Damage;
            weaponDamage = nDamage + (int)(((float)myHead.damage * 0.01f) * nDamage);
            weaponUp = 0;
        }
        
        if (cam.getLerping)
        {
           
        }
    }

    /// <summary>
    /// Cancels its own repeating invoke once the camera has stopped lerping.
    /// </summary>
    void DelayClick()
    {
        if (cam.getLerping == false)
        {
            CancelInvoke("DelayClick");
        }
    }

    /// <summary>
    /// Mode 1 setup. It loads quest, head and weapon data, rolls the start direction and base
    /// parity, builds the starting base, and gives each warrior a weapon from a slot counted down
    /// from 120. A randomly chosen warrior is swapped for the boss prefab.
    /// </summary>
    void InitGameSetting()
    {
        int questID = myAccount.instance.account.questId;
        QuestItem = new QuestStorage.Item();
        QuestStorage.Item questRow = QuestStorage.Get(questID);
        // The JSON round trip makes a new object, so the speed changes in this round are made on
        // the copy rather than on the object QuestStorage.Get returned.
        QuestItem = JsonUtility.FromJson<QuestStorage.Item>(JsonUtility.ToJson(questRow));

        if (QuestItem.ID == MonoSingleton<AccountManager>.instance.QuestItem.ID)
        {
            gameUI.setMatColor();
        }
        else
        {
            MonoSingleton<AccountManager>.instance.QuestItem = QuestStorage.Get(questID);
            gameUI.setMatColor();
        }

        MonoSingleton<AccountManager>.instance.CheckAD();

        gameUI.DragonTime = QuestItem.Time_limit;

        dragonHP = QuestItem.Dragon_HP_Max;

        myHead = MonoSingleton<AccountManager>.instance.getMyHead(myAccount.instance.account.mHeadIndex);

        gameUI.setHeadAttribute(myHead);
        
        // Head speed is a percentage reduction: a speed of 5 with a head speed of 10 becomes 5 -
        // 0.5 = 4.5.
        QuestItem.fSpeed_Warrior = QuestItem.fSpeed_Warrior - QuestItem.fSpeed_Warrior * 0.01f * myHead.speed;

        gameUI.setSlider(QuestItem.Dragon_HP_Max, QuestItem.Dragon_HP_Max);

        WeaponStorage.Item myItemWeapon = WeaponStorage.Get(myAccount.instance.account.weaponID);

        int tmpweaponDamage = myItemWeapon.Damage;
        // The int cast truncates: damage 15 with a head damage of 10 gives 15 + (int)1.5 = 16.
        weaponDamage = tmpweaponDamage + (int)(((float)myHead.damage * 0.01f) * tmpweaponDamage);
        int rnd = (int)Well512.Next(0, 100);

        // An even roll gives startDir true; a true startDir sets InitValue and gDragonInit to 0, a
        // false one to 1.
        GV.startDir = ((rnd % 2) == 0) ? true : false;

        int init = 0;

        if (GV.startDir)
            init = 0;
        else
            init = 1;

        GV.InitValue = init;

        int dragonInit;
        if (GV.startDir)
            dragonInit = 0;
        else
            dragonInit = 1;

        GV.gDragonInit = dragonInit;

        GV.gBaseCount = QuestItem.MidPan_M1_Num;

        if (GV.gBaseCount % 2 == 0)
            bMiddle = true;
        else
            bMiddle = false;

        if (!GV.startDir)
        {
            GV.gBaseCount++;
        }
        GV.gGameGold = 0;
        poisonCount = 0;

        questRuby();

        string pathFile = QuestItem.R_Late;
        string pathName = pathFile + "_NBP";
        makeBaseStart(pathName, pathFile);


        // The Weapons child must have at least 121 children, because warrior 0 uses slot 120,
        // warrior 1 uses slot 119, and so on.
        Transform weaponsTr = warriors.transform.FindChild("Weapons");

        int childIndex = 120;

        GameObject spawned = null;
        string weaponName = myItemWeapon.prefab;
        GameObject prefab = Resources.Load("prefab/Weapon/" + weaponName, typeof(GameObject)) as GameObject;

        // weaponName is reused to hold the head prefab name, which is passed to the boss's
        // Initailize.
        weaponName = HeadpieceStorage.Get(myHead.headId).prefab;

        // The boss index is drawn from the warrior count.
        rnd = (int)Well512.Next(0, GV.gMyWarriorCount);

        bossPosCnt = rnd;

        remainW_Count = GV.gMyWarriorCount;

		for (int i = 0; i < GV.gMyWarriorCount; i++) {
            // Every warrior, the boss included, gets a weapon instance under its slot's
            // Weapon_Pos.
            spawned = Instantiate(prefab) as GameObject;
            spawned.transform.parent = weaponsTr.GetChild(childIndex).FindChild("Weapon_Pos");
            

            spawned.transform.localScale = Vector3.one;
            spawned.transform.localPosition = Vector3.zero;
            spawned.transform.localEulerAngles = Vector3.zero;

            if (rnd == i)
            {
                GameObject bossPrefab = Resources.Load("prefab/Warrior/B_1000", typeof(GameObject)) as GameObject;
                spawned = Instantiate(bossPrefab) as GameObject;
                // The slot's default child is detached and the boss prefab takes its place, so
                // later GetChild(0) calls find the boss.
                warriors.transform.GetChild(i).GetChild(0).parent = null;
                spawned.transform.parent = warriors.transform.GetChild(i);
                spawned.transform.localScale = Vector3.one;
                spawned.transform.localPosition = Vector3.zero;
                spawned.transform.localEulerAngles = Vector3.zero;
                spawned.transform.GetChild(0).GetComponent<bossAniControl>().Initailize(weaponName);
                spawned.transform.GetChild(0).GetComponent<bossAniControl>().setWeapon(weaponsTr.GetChild(childIndex));
                spawned.gameObject.AddComponent<warriorCollider>();

                warriors.transform.GetChild(i).GetComponent<WarriorPos>().setWarriorObj();
            }
            else
            {
                Transform myObj = warriors.transform.GetChild(i).GetChild(0);
                myObj.gameObject.SetActive(true);
                myObj.GetChild(0).GetComponent<warriorAniControl>().Initailize();
                myObj.GetChild(0).GetComponent<warriorAniControl>().setWeapon(weaponsTr.GetChild(childIndex));
                myObj.gameObject.AddComponent<warriorCollider>();
                warriors.transform.GetChild(i).GetComponent<WarriorPos>().setmyObj();
            }

            
            if (GV.startDir)
            {
                // Yaw is 0 or -90 depending on the start direction, to match the first heading.
                warriors.transform.GetChild(i).transform.localEulerAngles = new Vector3(0, 0, 0);
            }
            else
            {
                warriors.transform.GetChild(i).transform.localEulerAngles = new Vector3(0, -90f, 0);
            }
            
            childIndex--;
            
        }
        
        speedIncreaseCnt = 0;
        remainWeapon_cnt = childIndex;
    }//close

    void testfunction()
    {
        gameUI.DragonTimeSet = false;
    }
    
    /// <summary>
    /// Mode 2 setup. It uses the fixed Base_Weapon prefab and the head prefab for the boss, hides
    /// the dragon timer and gives a base count of 300000, or 300001 when startDir is false. Unlike
    /// InitGameSetting, it neither calls questRuby nor calls the WarriorPos set methods.
    /// </summary>
    void InitGameUnLimitSetting()
    {
        MonoSingleton<AccountManager>.instance.CheckAD();
        int questID = myAccount.instance.account.questId;
        QuestItem = new QuestStorage.Item();
        QuestStorage.Item questRow = QuestStorage.Get(questID);
        QuestItem = JsonUtility.FromJson<QuestStorage.Item>(JsonUtility.ToJson(questRow));

        gameUI.DragonDisableTime();

        myHead = MonoSingleton<AccountManager>.instance.getMyHead(myAccount.instance.account.mHeadIndex);
        gameUI.setHeadAttribute(myHead);

        QuestItem.fSpeed_Warrior = QuestItem.fSpeed_Warrior - QuestItem.fSpeed_Warrior * 0.01f * myHead.speed;

        gameUI.setSlider(QuestItem.Dragon_HP_Max, QuestItem.Dragon_HP_Max);

        WeaponStorage.Item myItemWeapon = WeaponStorage.Get(myAccount.instance.account.weaponID);

        int tmpweaponDamage = myItemWeapon.Damage;
        weaponDamage = tmpweaponDamage + (int)(((float)myHead.damage * 0.01f) * tmpweaponDamage);

        gameUI.setMatColor();

        int rnd = (int)Well512.Next(0, 100);

        GV.startDir = ((rnd % 2) == 0) ? true : false;

        int init = 0;

        if (GV.startDir)
            init = 0;
        else
            init = 1;

        GV.InitValue = init;

        int dragonInit;
        if (GV.startDir)
            dragonInit = 0;
        else
            dragonInit = 1;

        GV.gDragonInit = dragonInit;

        //for unlimit mode

        GV.gBaseCount = 300000;

        // 300000 is even, so bMiddle is true and gCurrnetBase is "even".
        if (GV.gBaseCount % 2 == 0)
            bMiddle = true;
        else
            bMiddle = false;

        GV.gCurrnetBase = (bMiddle) ? "even" : "odd";

        if (!GV.startDir)
        {
            GV.gBaseCount++;
        }
        GV.gGameGold = 0;
        poisonCount = 0;

        string pathFile = QuestItem.R_Late;
        string pathName = pathFile + "_NBP";
        makeBaseStart(pathName, pathFile);

        Transform weaponsTr = warriors.transform.FindChild("Weapons");

        int childIndex = 120;

        GameObject spawned = null;
        string weaponName = "Base_Weapon";
        string headName = HeadpieceStorage.Get(myHead.headId).prefab;
        GameObject prefab = Resources.Load("prefab/Weapon/" + weaponName, typeof(GameObject)) as GameObject;

        rnd = (int)Well512.Next(0, GV.gMyWarriorCount);
        bossPosCnt = rnd;

        remainW_Count = GV.gMyWarriorCount;

		for (int i = 0; i < GV.gMyWarriorCount; i++) {
            spawned = Instantiate(prefab) as GameObject;
            spawned.transform.parent = weaponsTr.GetChild(childIndex).FindChild("Weapon_Pos");
            
            spawned.transform.localScale = Vector3.one;
            spawned.transform.localPosition = Vector3.zero;
            spawned.transform.localEulerAngles = Vector3.zero;

            if (rnd == i)
            {
                GameObject bossPrefab = Resources.Load("prefab/Warrior/B_1000", typeof(GameObject)) as GameObject;
                spawned = Instantiate(bossPrefab) as GameObject;
                warriors.transform.GetChild(i).GetChild(0).parent = null;
                spawned.transform.parent = warriors.transform.GetChild(i);
                spawned.transform.localScale = Vector3.one;
                spawned.transform.localPosition = Vector3.zero;
                spawned.transform.localEulerAngles = Vector3.zero;
                spawned.transform.GetChild(0).GetComponent<bossAniControl>().Initailize(headName);
                spawned.transform.GetChild(0).GetComponent<bossAniControl>().setWeapon(weaponsTr.GetChild(childIndex));
                spawned.gameObject.AddComponent<warriorCollider>();
            }
            else
            {
                Transform myObj = warriors.transform.GetChild(i).GetChild(0);
                myObj.gameObject.SetActive(true);
                myObj.GetChild(0).GetComponent<warriorAniControl>().Initailize();
                myObj.GetChild(0).GetComponent<warriorAniControl>().setWeapon(weaponsTr.GetChild(childIndex));
                myObj.gameObject.AddComponent<warriorCollider>();
            }

            if (GV.startDir)
            {
                warriors.transform.GetChild(i).transform.localEulerAngles = new Vector3(0, 0, 0);
            }
            else
            {
                warriors.transform.GetChild(i).transform.localEulerAngles = new Vector3(0, -90f, 0);
            }

            childIndex--;

        }

        speedIncreaseCnt = 0;
        remainWeapon_cnt = childIndex;
    }//close

    /// <summary>
    /// The catch handles the UnityException that GetChild throws when an index is out of range, so
    /// one empty slot does not stop the loop.
    /// </summary>
    public void warriorRnuAnimation()
    {
        for (int i = 0; i < GV.gMyWarriorCount; i++)
        {
            Transform wt = warriors.transform.GetChild(i);

            try
            {

                if (bossPosCnt == i)
                {
                    wt.GetChild(0).GetChild(0).GetComponent<bossAniControl>().runAnim();
                }
                else if (wt.GetChild(0).gameObject.activeSelf)
                {
                    wt.GetChild(0).GetChild(0).GetComponent<warriorAniControl>().runAnim();
                }
            }
            catch (UnityException)
            {

            }
        }
    }

    /// <summary>
    /// Adds mCnt to the remaining count, then places up to mCnt non-boss warriors whose wPos is
    /// false, in child order. With mCnt 0 the break never matches, because cnt is at least 1 when
    /// checked, so every free slot is filled.
    /// </summary>
    public void ResetWarrior(int mCnt)
    {
        int cnt = 0;
        remainW_Count += mCnt;

        for (int i = 0; i < GV.gMyWarriorCount; i++)
        {
            Transform t = warriors.transform.GetChild(i);
            if (bossPosCnt == i)
                continue;

            WarriorPos wp = t.GetComponent<WarriorPos>();

            if (wp.wPos == false)
            {
                warriors.transform.GetChild(i).GetComponent<WarriorPos>().setMyPos();
                cnt++;

                if (mCnt == cnt) break;
            }
        }
    }
    
    /// <summary>
    /// Applies any weaponUp bonus before the attack, turns each warrior to yaw 0 and plays its
    /// attack aimed at dBase. dBase must already be set by OnReadyBoss.
    /// </summary>
    public void warriorAttackAnimation()
    {
        if (weaponUp != 0)
        {
            int nDamage = WeaponStorage.Get(myAccount.instance.account.weaponID).Damage;
            nDamage += (int)(((float)myHead.damage * 0.01f) * nDamage);
            // weaponUp is a percentage bonus on the damage from the weapon and head. At damage 20
            // and weaponUp 15 it adds (int)3.0, so damage becomes 23, however often the squad
            // attacks while weaponUp is nonzero.
            weaponDamage = nDamage + (int)((float)weaponUp * 0.01f * nDamage);
            gameUI.stopDamageItem();
        }

        for (int i = 0; i < GV.gMyWarriorCount; i++)
        {
            Transform wt = warriors.transform.GetChild(i);
            Vector3 origin = wt.transform.localEulerAngles;
            wt.transform.localEulerAngles = new Vector3(0, 0, 0);

            try
            {
                if (bossPosCnt == i)
                {
                    wt.GetChild(0).GetChild(0).GetComponent<bossAniControl>().attackAnim(dBase.transform);
                }
                else if (wt.GetChild(0).gameObject.activeSelf)
                {
                    wt.GetChild(0).GetChild(0).GetComponent<warriorAniControl>().attackAnim(dBase.transform);
                }
            }
            catch (UnityException)
            {

            }
        }
    }

    public void warriorIdleAnimation()
    {
        for (int i = 0; i < GV.gMyWarriorCount; i++)
        {
            Transform wt = warriors.transform.GetChild(i);

            try
            {

                if (bossPosCnt == i)
                {
                    wt.GetChild(0).GetChild(0).GetComponent<bossAniControl>().idleAnim();
                }
                else if (wt.GetChild(0).gameObject.activeSelf)
                {
                    wt.GetChild(0).GetChild(0).GetComponent<warriorAniControl>().idleAnim();
                }
            }
            catch (UnityException)
            {

            }
        }
    }

    void Start()
    {

    }

    /// <summary>
    /// Keeps the largest reported delay: reports of 0.3, 0.8 and 0.5 leave 0.8.
    /// </summary>
    public void setDelayAttack(float x)
    {
        if (x > maxAttackDelay)
            maxAttackDelay = x;
    }
    /// <summary>
    /// Returns the stored maximum and clears it, so the next round of reports starts from 0.
    /// </summary>
    public float getDelayAttack()
    {
        float x = maxAttackDelay;
        maxAttackDelay = 0f;
        return x;
    }

    void LateUpdate()
    {
        // Translate uses the squad root's local axes. The distance per frame is warriorMove ×
        // deltaTime × fSpeed_Warrior, and it is applied only in MOVE.
        switch (mGameState)
        {
            case GAMESTATE.IDLE:
                break;
            case GAMESTATE.WAIT:
                break;
            case GAMESTATE.MOVE:
                warriorsTr.Translate(warriorMove * Time.deltaTime * QuestItem.fSpeed_Warrior);
                break;
            case GAMESTATE.FINISH:
                break;
        }
        
    }

    /// <summary>
    /// Starts one-second poison ticks once per setup. It returns if the head has no poison, if
    /// ticks were already applied, or if a run is already invoking.
    /// </summary>
    public void poisonInvokeStart()
    {
        if (poisonCount != 0)
            return;

        if (myHead.posion == 0) return;

        if (IsInvoking("poisonStart"))
            return;

        gameUI.PoisionTween(true);

        poisonDamage = myHead.posion;
        InvokeRepeating("poisonStart", 1, 1);
    }

    /// <summary>
    /// A tick in PAUSE is skipped and not counted. After 10 applied ticks the poison stops. It also
    /// stops early, without applying, if the hit would reach 80% of HP. With HP 110 the cap is 88:
    /// a hitarrow of 80 with poison 5 becomes 85, and the next tick stops because 90 ≥ 88.
    /// </summary>
    void poisonStart()
    {
        if (mGameState == GAMESTATE.PAUSE)
            return;

        if (poisonCount >= 10)
        {
            //endPoison
            gameUI.PoisionTween(false);
            CancelInvoke("poisonStart");
            return;
        }
        poisonCount++;
        int chkAttack = hitarrow;
        chkAttack += poisonDamage;

        int poisonCap = (int)(((float)dragonHP * 0.8f));
        if (poisonCap <= chkAttack)
        {
            CancelInvoke("poisonStart");
            gameUI.PoisionTween(false);
            return;
        }else{
            hitarrow += poisonDamage;
            gameUI.OnChangeSlider(hitarrow, dragonHP);
        }
    }

    /// <summary>
    /// m 0 saves the state, holds in WAIT and idles the squad. Any other m shows the tap prompt,
    /// sets the timer to reSetTime × 60 (2 gives 120) and waits in START for a tap.
    /// </summary>
    public void StopTime(int m, int reSetTime = 0)
    {
        if (m == 0)
        {
            previsousState = mGameState;
            mGameState = GAMESTATE.WAIT;
            gameUI.DragonTimeSet = false;
            warriorIdleAnimation();
        }
        else
        {
            tapLable.transform.gameObject.SetActive(true);
            gameUI.DragonTime = reSetTime * 60;
            mGameState = GAMESTATE.START;
        }
    }

    /// <summary>
    /// Pausing saves the state and forces WAIT, and a moving squad is also idled with the tap
    /// prompt shown. On resume a squad that was moving comes back in START, so it needs another
    /// tap; other states are restored unchanged.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            previsousState = mGameState;

            if (mGameState == GAMESTATE.MOVE)
            {
                mGameState = GAMESTATE.WAIT;
                tapLable.transform.gameObject.SetActive(true);
                gameUI.DragonTimeSet = false;
                warriorIdleAnimation();
            }
            else
            {
                mGameState = GAMESTATE.WAIT;
            }

        }
        else
        {
            if (previsousState == GAMESTATE.MOVE)
            {
                mGameState = GAMESTATE.START;
            }
            else
            {
                mGameState = previsousState;
            }

            previsousState = GAMESTATE.IDLE;
        }
    }

    public void updateLuby(int m)
    {
        
    }

    public void rebirthRuby(int m)
    {
        
    }

    /// <summary>
    /// Writes GV.gGameGold into the second label of the info panel.
    /// </summary>
    public void questRuby()
    {
        gameUI.myInfo.lbLabes[1].text = string.Format("{0}", GV.gGameGold);
    }

    /// <summary>
    /// Sets middleTr, the base whose BasePosition drives dragon placement, rebuilds and level
    /// changes.
    /// </summary>
    public Transform setMiddleBaseTr
    {
        get { return (middleTr); }
        set { middleTr = value; }
    }

    public Texture2D blackTexture;
    private float fadeTime = 0;
    /// <summary>
    /// fade starts at fadein, the enum's first value, so the fade-in runs as soon as the scene
    /// starts.
    /// </summary>
    enum fadeState{fadein, fadeout, nothing};
    private fadeState fade;
    /// <summary>
    /// Draws a full-screen black overlay. During fade-in, alpha is 0.5 minus clamp01(deltaTime +
    /// fadeTime), and fadeTime grows by 0.02 on each OnGUI call, which can happen several times per
    /// frame. After 5 calls at a deltaTime of 0.016, alpha is 0.384. The fade ends once alpha drops
    /// to 0 or below.
    /// </summary>
    void OnGUI()
	{
		// In the nothing state fadeTime is reset, so a later fade starts from the beginning.
		if (fade == fadeState.nothing) { fadeTime = 0; return; }

        if (fade == fadeState.fadein)
        {
            alpha = 0.5f;
            fadeTime += 0.02f;
            alpha -= Mathf.Clamp01(Time.deltaTime + fadeTime);
            GUI.color = new Color(0, 0, 0, alpha);
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), blackTexture);
            if (alpha <= 0)
            {
                fade = fadeState.nothing;
            }
        }else if(fade == fadeState.fadeout){
            alpha = 0.5f;
            fadeTime += 0.02f;
            alpha += Mathf.Clamp01(Time.deltaTime + fadeTime);
            GUI.color = new Color(0, 0, 0, alpha);
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), blackTexture);
            if (alpha >= 1)
            {
            }
        }
        
    }

    void OnDestroy()
    {
        // Forces a full garbage collection when this object is destroyed.
        GC.Collect();
    }

    bool bChk = false;
    /// <summary>
    /// Escape is polled as a held key, so bChk locks it for 1.5 seconds through resetbChk. A set
    /// OnBack handler runs once and is cleared; with none set, the exit button action runs instead.
    /// </summary>
    void FixedUpdate()
    {
        if (Input.GetKey(KeyCode.Escape))
        {
            if (bChk)
                return;

            Invoke("resetbChk", 1.5f);
            bChk = true;

            if (OnBack != null)
            {
                OnBack();
                OnBack = null;
            }
            else
            {
                gameUI.GameExitButton();
            }
        }
    }

    void resetbChk()
    {
        bChk = false;
    }

    /// <summary>
    /// A one-shot back handler that FixedUpdate clears after calling it.
    /// </summary>
    public Action OnBack = null;
}
