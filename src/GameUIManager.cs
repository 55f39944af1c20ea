/*
 * Drives the in-battle HUD: the countdown clock, the health bar, timed item icons, floating reward
 * texts, and the panels that offer to buy back dead warriors or extra time. LateUpdate runs the
 * clock while bTime is set. When the clock passes zero, StartTimeOut stops the game and slides the
 * time panel in. The addTime_ buttons charge rubies through DisCountRuby, and the panel's out
 * animation then resumes play. Speed slows lower QuestItem.fSpeed_Warrior on the GameManager and
 * restore it when their icon empties, sharing speedBeforeSlow so overlapping slows restore one
 * base speed. Several coroutines are started and stopped by name string, so those strings must
 * match the method names.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameUIManager : MonoBehaviour {

	public GameObject floatingTextPrefab; // The prefab to instantiate for each floating text
	/// <summary>
	/// Reusable floating texts for ruby rewards. An entry is free for reuse whenever it is
	/// inactive, and ResetText makes every entry inactive.
	/// </summary>
	public List<GameObject> mObjPoll;
	public UILabel lbTime;
	public UILabel lbHp;
	public UISlider lbSlider;

	public myInfoControl myInfo;
	
	public GameObject menuObj;
	public GameObject ItemObj;

	public GameObject _timeSprite;
	public GameObject _limitSprite;

	public GameObject lbSkill;
	

	/// <summary>
	/// Seconds left on the clock. LateUpdate counts it down only while bTime is true.
	/// </summary>
	float timeLimit = 0;

	float totalTime;
	
	/// <summary>
	/// Next number shown by the final countdown label. It runs from 10 down to 0, and the call
	/// after 0 hides the label.
	/// </summary>
	int lastTimeCount = 10;
	
	/// <summary>
	/// Whether the clock runs. DragonTimeSet lets it become true only in game mode 1.
	/// </summary>
	bool bTime = false;

	public Material bgMat;

	int poolCount;

	/// <summary>
	/// Tints the background material with the quest item's additive colour channels, with alpha
	/// fixed at 255.
	/// </summary>
	public void setMatColor()
	{
		Color32 color32 = new Color32( (byte)MonoSingleton<AccountManager>.instance.QuestItem.AddColor_R , (byte)MonoSingleton<AccountManager>.instance.QuestItem.AddColor_G , (byte)MonoSingleton<AccountManager>.instance.QuestItem.AddColor_B , (byte) (255));		
		bgMat.SetColor("_Color", color32);
	}

	public GameObject headItem;
	public GameObject bollonEffect;
	public GameObject ballonAni;
	public UILabel lbTimeCount;

	public GameObject addWarrior;
	public GameObject addTime;

	public GameObject keyObj;

	/// <summary>
	/// Makes one icon fully visible for each head stat above zero. Icons are only turned on here;
	/// none is hidden when its stat is zero.
	/// </summary>
	public void setHeadAttribute(Account.HeadPeace mHead)
	{
		if(mHead.damage>0)
		{
			headItem.transform.FindChild("Stat_01").GetComponent<UISprite>().alpha =1f;	
		}
		if(mHead.posion>0)
		{
			headItem.transform.FindChild("Stat_04").GetComponent<UISprite>().alpha =1f;
		}
		if(mHead.warriorCount>0)
		{
			headItem.transform.FindChild("Stat_03").GetComponent<UISprite>().alpha =1f;
		}
		if(mHead.speed>0)
		{
			headItem.transform.FindChild("Stat_02").GetComponent<UISprite>().alpha =1f;
		}
	}

	void Start () {
		mObjPoll = new List<GameObject>();
		bTime = false;
	}
	
	public float DragonTime
	{
		get { return timeLimit; }
		// Writes minutes and seconds from a float: 125.7 shows "02:06", because the whole time is
		// rounded to 126 first.
		set { timeLimit = value; lbTime.text = string.Format("{0:00}:{1:00}",Mathf.Floor(Mathf.Round(timeLimit)/60), Mathf.Round(timeLimit) % 60); }
	}
	/// <summary>
	/// Clears the clock text, hides the clock sprite and shows the limit sprite in its place.
	/// </summary>
	public void DragonDisableTime()
	{
		lbTime.text = string.Empty;
		_timeSprite.SetActive(false);
		_limitSprite.SetActive(true);
	}
	/// <summary>
	/// Only game mode 1 can start the clock. Any other mode forces it off, so setting true there
	/// has no effect.
	/// </summary>
	public bool DragonTimeSet
	{
		get { return bTime; }
		set
		{
			if(GV.gGameMode==1)
				bTime = value;
			else
				bTime = false;
		} 
	}

	/// <summary>
	/// Activates GameMenuWindow and plays its slide-in tween. GameFinishButton does the same steps.
	/// </summary>
	public void GameFailedButton()
	{
		Transform tr = transform.FindChild("Center").FindChild("GameMenuWindow");
		tr.gameObject.SetActive(true);
		
		TweenPosition tp = tr.GetComponent<TweenPosition>();
		EventDelegate.Add(tp.onFinished, delegate{

		}, true);
		
		tp.PlayForward();
	}
	public void GameFinishButton()
	{
		Transform tr = transform.FindChild("Center").FindChild("GameMenuWindow");
		tr.gameObject.SetActive(true);
		
		TweenPosition tp = tr.GetComponent<TweenPosition>();
		EventDelegate.Add(tp.onFinished, delegate{
			
		}, true);
		
		tp.PlayForward();
	}



	/// <summary>
	/// Shows the amount as floating text at the skill label, adds it to GV.gGameGold, then calls
	/// GameManager.questRuby.
	/// </summary>
	public void GlodFloatingTextGold( Transform tr,  int gold)
	{

		GlodFloatingText_Gold(tr, gold);
		
		GV.gGameGold += gold;
		MonoSingleton<GameManager>.instance.questRuby();
		
	}
	/// <summary>
	/// Passes gold 0 so that GlodFloatingText_Gold shows the string rather than a number, with k
	/// passed on to AddText.
	/// </summary>
	public void GlodFloatingTextPot( Transform tr,  string gold, string k)
	{
		
		GlodFloatingText_Gold(tr, 0, gold, k);
		
	}
	
	/// <summary>
	/// Hiding each pooled text frees it for GlodFloatingTextTest, which reuses the first inactive
	/// entry.
	/// </summary>
	public void ResetText()
	{
		int totalNum = mObjPoll.Count; 
		for (int i = 0; i < totalNum; i++)
		{
			mObjPoll[i].SetActive(false);
		}
	}
	/// <summary>
	/// Rolls a reward between the quest item's Gold_Min and Gold_Max with Well512, adds it to
	/// GV.gGameGold, and shows it as pink floating text that follows mTr.
	/// </summary>
	public void GlodFloatingTextTest( Transform mTr)
	{
		MonoSingleton<AccountManager>.instance._audio.GainRubySound();
		Color mClolor = new Color32(0XFE,0X2D,0X8A,0XFF);
		int rewardGold = 0;
		
		rewardGold = (int)Well512.Next(MonoSingleton<GameManager>.instance.QuestItem.Gold_Min,MonoSingleton<GameManager>.instance.QuestItem.Gold_Max);
		
		GV.gGameGold += rewardGold;
		MonoSingleton<GameManager>.instance.questRuby();
		
		
		GameObject txt = null;
		
		// When the pool is empty, the first text is created directly and named "1".
		if(mObjPoll.Count ==0)
		{
			txt = CreateFloatingText();
			txt.transform.GetChild(0).GetComponent<FloatingText>().SetLabelTargetTest(mTr);
			txt.transform.GetChild(0).GetComponent<HudTextFloating>().Add(rewardGold,mClolor);
			txt.name = "1";
			mObjPoll.Add(txt);
			
		}
		else
		{
			// Reuses the first inactive pooled text by retargeting it to mTr and reactivating its
			// label child. A new text is created and added only when every entry is active.
			bool bOpen= false;
			int totalPoll = mObjPoll.Count;
			for (int i = 0; i < totalPoll; i++)
			{
				GameObject tmpObj = mObjPoll[i];
				if(!tmpObj.activeSelf)
				{
					tmpObj.SetActive(true);
					tmpObj.transform.GetChild(0).GetComponent<FloatingText>().target = mTr;
					tmpObj.transform.GetChild(0).GetComponent<FloatingText>().SetLabelTargetTest(mTr);
					tmpObj.transform.GetChild(0).GetComponent<HudTextFloating>().Add(rewardGold,mClolor);
					tmpObj.transform.GetChild(0).gameObject.SetActive(true);
					
					
					bOpen = true;
					break;
				}
			}
			if(!bOpen)
			{
				txt = CreateFloatingText();
				txt.transform.GetChild(0).GetComponent<FloatingText>().SetLabelTargetTest(mTr);
				txt.transform.GetChild(0).GetComponent<HudTextFloating>().Add(rewardGold,mClolor);
				mObjPoll.Add(txt);
				
				// Names start at "1" for the first pooled text and then count up from poolCount, so
				// after the first creation the second gets "1" as well.
				poolCount++;
				
				txt.name = poolCount.ToString();
				
			}
			
		}
		
	}

	/// <summary>
	/// All gold texts go through the single keyObj, which is created on the first call and reused
	/// on later calls rather than pooled.
	/// </summary>
	public void GlodFloatingText_Gold( Transform initTarget,  int gold = 0, string strgold = null, string k = null)
	{
		GameObject txt = null;
		// The target argument is replaced here, so every text anchors to lbSkill's transform
		// whatever the caller passes.
		initTarget = lbSkill.transform;
		object igold = gold;
		
		// A gold of 0 switches to the string, so a numeric zero is never shown as a number. With a
		// null strgold, the object passed on is null.
		if(gold == 0)
			igold = strgold;

		
		if(keyObj == null)
		{
			txt = CreateFloatingText();
			txt.transform.GetChild(0).GetComponent<FloatingText>().SetLabelTargetGold(initTarget);
			txt.transform.GetChild(0).GetComponent<HudTextFloating>().AddText(igold, Color.white, 0f, k);
			txt.name = "Key";
			
			keyObj = txt;
		}
		else
		{
			keyObj.transform.GetChild(0).GetComponent<FloatingText>().target = initTarget;
			keyObj.transform.GetChild(0).GetComponent<FloatingText>().SetLabelTargetGold(initTarget);
			keyObj.transform.GetChild(0).GetComponent<HudTextFloating>().AddText(igold, Color.white, 0f, k);
			keyObj.transform.GetChild(0).gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Instantiates a new FloatingTxt object as a child of the UI manager.
	/// </summary>
	private GameObject CreateFloatingText ()
	{
		// Create floating text and set it 
		GameObject floatingText = Instantiate(floatingTextPrefab) as GameObject;
		floatingText.transform.parent = transform; // The parent here is a UI anchor
		// Local position and scale are reset after parenting so the instance sits at the anchor at
		// unit scale.
		floatingText.transform.localPosition = Vector3.zero;
		floatingText.transform.localScale = Vector3.one;
		floatingText.SetActive(true);
		// Return the newly instantiated prefab -- you can add class properties to this prefab to finely tweak the effect
		return floatingText;
	}
	
	
	/// <summary>
	/// Counts the clock down by frame time while bTime is set and redraws it in the same mm:ss form
	/// as DragonTime's setter.
	/// </summary>
	void LateUpdate () {

		if(bTime)
		{
			timeLimit -= Time.deltaTime;
			if(timeLimit >= 0f)
			{
				lbTime.text = string.Format("{0:00}:{1:00}",Mathf.Floor(Mathf.Round(timeLimit)/60), Mathf.Round(timeLimit) % 60);
				
				// From 11 seconds onward this runs every frame. startTimeCount's own guard makes
				// every call after the first do nothing.
				if(timeLimit <=11f)
				{
					startTimeCount();
				}
			}
			else
			{
				// Past zero, the per-second countdown is cancelled and cleared, and StartTimeOut
				// stops the game and offers more time. bTime goes false, so this branch runs once.
				if( IsInvoking("starLabelCount") )
				{
					CancelInvoke("starLabelCount");
				}
				
				lbTimeCount.text = string.Empty;
				
				StartTimeOut();
				bTime = false;
				lbTime.text = string.Empty;
			}
		}



	}

	/// <summary>
	/// The active check makes the repeating invoke start only once, because the label stays active
	/// until the countdown ends.
	/// </summary>
	void startTimeCount()
	{
		if(lbTimeCount.transform.gameObject.activeSelf)
			return;
		
		lbTimeCount.transform.gameObject.SetActive(true);
		
		lbTimeCount.text = string.Empty;
		
		InvokeRepeating("starLabelCount", 0f, 1f );
	}
	
	/// <summary>
	/// Called every second. Each call adds a fresh one-second fade-in and a 1x-to-3x scale tween to
	/// the label, then shows lastTimeCount. While bTime is false a call does nothing, and the
	/// repeating invoke keeps running.
	/// </summary>
	void starLabelCount()
	{
		if(bTime)
		{
			if(lastTimeCount<0)
			{
				CancelInvoke("starLabelCount");
				lbTimeCount.transform.gameObject.SetActive(false);
				return;
			}
			
			
			TweenAlpha tAlpha = lbTimeCount.transform.gameObject.AddComponent<TweenAlpha>();
			tAlpha.duration =1f;
			tAlpha.to =1f;
			tAlpha.from =0f;
			
			tAlpha.method = UITweener.Method.EaseIn;
			tAlpha.PlayForward();
			
			TweenScale tSc = lbTimeCount.transform.gameObject.AddComponent<TweenScale>();
			tSc.duration =1f;
			tSc.to = new Vector3(3f,3f,1f);
			tSc.from = new Vector3(1f,1f,1f);
			
			tSc.method = UITweener.Method.EaseIn;
			tSc.PlayForward();
			
			lbTimeCount.text = string.Format("{0}",lastTimeCount);
			
			lastTimeCount--;
			
			
		}

	   
	}
	
		
	/// <summary>
	/// In game mode 2 the bar is hidden and no text is set. Otherwise the bar is filled and the
	/// text shows value/max.
	/// </summary>
	public void setSlider(int value, int max)
	{
		
		if(GV.gGameMode == 2)
		{
			lbSlider.transform.gameObject.SetActive(false);
			return;
		}

		lbSlider.value = 1f;
		
		lbHp.text = string.Format("{0}/{1}", value, max );
	}

	/// <summary>
	/// Enables the colour tween on the bar's Foreground and plays it when b is true. When b is
	/// false, the tween is only disabled, leaving the colour wherever it stopped.
	/// </summary>
	public void PoisionTween(bool b)
	{
		
		Transform tr = lbSlider.transform.FindChild("Foreground");
		TweenColor tc = tr.GetComponent<TweenColor>();
		tc.enabled = b;
		if(b)
		{
			tc.Play();
		}
		
	}
	
	/// <summary>
	/// value is the amount taken from max: max 200 with value 50 leaves 150, a bar of 0.75 and the
	/// text "150/200". Any value at or past max shows an empty bar and "0/max".
	/// </summary>
	public void OnChangeSlider(int value, int max)
	{
		int remainingHp = max - value;

		if(remainingHp <= 0)
		{
			lbSlider.value = 0.0f;
			lbHp.text = string.Format("{0}/{1}", 0, max );
			return;
		}

		float mslider = ( (float)max - (float)value) / max;


		if(mslider <= 0)
		{
			lbSlider.value = 0.0f;
			lbHp.text = string.Format("{0}/{1}", 0, max );
		}
		else
		{
			lbSlider.value = mslider;
			
			lbHp.text = string.Format("{0}/{1}", remainingHp, max );
		}
	}
	
	/// <summary>
	/// Stops the clock before the battle menu handles the failure.
	/// </summary>
	public void OnMissionFail(int idx =0)
	{
		DragonTimeSet = false;
		menuObj.GetComponent<battleMenu>().OnMissionFail(idx);
	}
	
	public void OnMissionSuccess()
	{
		menuObj.GetComponent<battleMenu>().OnMissionSuccess();
	}
	
	/// <summary>
	/// If the balloon icon is still showing, its running countdown is stopped so the new delay
	/// starts a fresh one. The balloon animation plays forward on every call.
	/// </summary>
	public void startBallonItem( float delay )
	{
		if(ItemObj.transform.GetChild( 1 ).gameObject.activeSelf)
		{
			StopCoroutine("setStartIconBallon");
		}
		
		StartCoroutine("ballonAnimation", true );
		
		StartCoroutine("setStartIconBallon", delay);
	}




	

	/// <summary>
	/// With b true, shows the balloon and plays FX_Poision_Moon from the start. With b false, plays
	/// the clip backwards from its end and waits for its length.
	/// </summary>
	IEnumerator ballonAnimation(bool b)
	{
		Animation anim = ballonAni.transform.parent.GetComponent<Animation>();

		if(b)
		{
			ballonAni.SetActive(true);

			anim["FX_Poision_Moon"].time =0.0f;
			anim["FX_Poision_Moon"].speed =1.0f;

			anim.Play("FX_Poision_Moon");
		}
		else
		{
		
			
			anim["FX_Poision_Moon"].time =anim["FX_Poision_Moon"].length;
			anim["FX_Poision_Moon"].speed =-1.0f;

			anim.Play("FX_Poision_Moon");
			
			yield return new WaitForSeconds(anim["FX_Poision_Moon"].length);
			

		}
	}



	/// <summary>
	/// dTime is in hundredths of a second: 500 gives 5 seconds and a fill step of 0.1/5 = 0.02 per
	/// 0.1-second tick, so the icon empties in 50 ticks. Every 10 ticks, the label drops by one
	/// second.
	/// </summary>
	IEnumerator setStartIconBallon( float dTime)
	{
		
		UILabel lb = ItemObj.transform.GetChild( 1 ).FindChild("Label").GetComponent<UILabel>(); 
		ItemObj.transform.GetChild( 1 ).gameObject.SetActive(true);
		UISprite sp = ItemObj.transform.GetChild( 1 ).FindChild("icon").GetComponent<UISprite>();

		float delay = dTime * 0.01f;
		float fillStep = 0.1f/delay;

		sp.fillAmount =1.0f;
		float value = 1f;
		
		int tickCount = 0;
		lb.text = string.Format("{0}s",delay);
		
		while(true)
		{
			if(tickCount == 10)
			{
				delay--;	

				lb.text = string.Format("{0}s",delay);

				tickCount = 0;

			}

			tickCount++;
			
			value =value -fillStep;
			
			sp.fillAmount = value;
			
			// Once empty, hides the icon, GameManager's balloon object and the effect, then plays
			// the balloon animation in reverse.
			if(value <= 0.0f)
			{
				sp.fillAmount = 0.0f;
				lb.text = string.Format("{0}s",0);
				
				ItemObj.transform.GetChild( 1 ).gameObject.SetActive(false);
				MonoSingleton<GameManager>.instance.ballonObj.SetActive(false);
				
				bollonEffect.SetActive(false);
				StartCoroutine("ballonAnimation", false );
				yield break;
			}
			
			yield return new WaitForSeconds(0.1f);
		}
	}
	
	/// <summary>
	/// Shows "-delta%" on the speed icon and runs setStartIcon on it. That coroutine is started by
	/// reference, unlike setStartIcon1, which is started by name.
	/// </summary>
	public void startSpeedItem( int delta , float delay)
	{
		ItemObj.transform.GetChild( 0 ).FindChild("Label").GetComponent<UILabel>().text  = string.Format("-{0}%",delta);
		ItemObj.transform.GetChild( 0 ).gameObject.SetActive(true);

		StartCoroutine(setStartIcon( ItemObj.transform.GetChild( 0 ).FindChild("icon").GetComponent<UISprite>() , delta, delay));
	}
	
	/// <summary>
	/// Percent of the slow run by setStartIcon1. It is nonzero while that slow is active.
	/// </summary>
	int slowPercent;
	
	/// <summary>
	/// Warrior speed from before any running slow. A value of 0 means no slow has saved a speed.
	/// </summary>
	float speedBeforeSlow;
	
	/// <summary>
	/// A running setStartIcon1 slow is stopped and the saved speed put back before the new slow
	/// starts, so two such slows do not compound.
	/// </summary>
	public void startSpeedItem1( int delta , float delay)
	{
		if(slowPercent !=0)
		{
			StopCoroutine("setStartIcon1");
			
			if(speedBeforeSlow != 0.0f)
				MonoSingleton<GameManager>.instance.QuestItem.fSpeed_Warrior = speedBeforeSlow;
		}
		
		slowPercent = delta;

		StartCoroutine("setStartIcon1", delay);
	}
	
	IEnumerator setStartIcon1( float dTime)
	{
		ItemObj.transform.GetChild( 0 ).FindChild("Label").GetComponent<UILabel>().text  = string.Format("-{0}%",slowPercent);
		ItemObj.transform.GetChild( 0 ).gameObject.SetActive(true);
		
		
		UISprite sp = ItemObj.transform.GetChild( 0 ).FindChild("icon").GetComponent<UISprite>();
		
		// Same timing as the balloon icon: dTime 300 gives 3 seconds, emptied over 30 ticks of 0.1
		// seconds.
		float delay = dTime * 0.01f;
		float fillStep = 0.1f/delay;
		
		sp.fillAmount =1.0f;
		float value = 1f;
		
		float baseSpeed = (speedBeforeSlow != 0.0f) ? speedBeforeSlow : MonoSingleton<GameManager>.instance.QuestItem.fSpeed_Warrior;
		speedBeforeSlow = baseSpeed;
		
		// Lowers fSpeed_Warrior by delta percent: speed 10 with delta 20 becomes 8. It is restored
		// to the saved value, the speed from before any running slow, when the icon empties.
		MonoSingleton<GameManager>.instance.QuestItem.fSpeed_Warrior= baseSpeed - (baseSpeed * 0.01f * slowPercent);
		
		while(true)
		{
			value =value -fillStep;
			
			sp.fillAmount = value;
			
			// Clearing speedBeforeSlow and slowPercent marks that no slow is running for the next
			// startSpeedItem1.
			if(value <= 0.0f)
			{
				sp.fillAmount = 0.0f;
				
				MonoSingleton<GameManager>.instance.QuestItem.fSpeed_Warrior = baseSpeed;
				ItemObj.transform.GetChild( 0 ).gameObject.SetActive(false);
				
				speedBeforeSlow =0.0f;
				slowPercent =0;
				yield break;
			}
			
			yield return new WaitForSeconds(0.1f);
		}
	}
	
	/// <summary>
	/// Same fill-down and slow as setStartIcon1, but it takes delta from its argument and leaves
	/// slowPercent untouched.
	/// </summary>
	IEnumerator setStartIcon( UISprite sp, int delta, float dTime)
	{
		float delay = dTime * 0.01f;
		float fillStep = 0.1f/delay;
		
		sp.fillAmount =1.0f;
		float value = 1f;

		float baseSpeed = (speedBeforeSlow != 0.0f) ? speedBeforeSlow : MonoSingleton<GameManager>.instance.QuestItem.fSpeed_Warrior;
		speedBeforeSlow = baseSpeed;
		
		// speedBeforeSlow is shared with setStartIcon1 and holds the speed from before any running slow,
		// so a slow started during another restores that speed too.
		MonoSingleton<GameManager>.instance.QuestItem.fSpeed_Warrior= baseSpeed - (baseSpeed * 0.01f * delta);
		
		while(true)
		{
			value =value -fillStep;

			sp.fillAmount = value;
			
			if(value <= 0.0f)
			{
				sp.fillAmount = 0.0f;

				MonoSingleton<GameManager>.instance.QuestItem.fSpeed_Warrior = baseSpeed;
			   
			   	ItemObj.transform.GetChild( 0 ).gameObject.SetActive(false);
				
				speedBeforeSlow =0.0f;
				yield break;
			}
			
			yield return new WaitForSeconds(0.1f);
		}
	}
	
	
	/// <summary>
	/// Only shows the "+delta%" damage icon. stopDamageItem hides it again.
	/// </summary>
	public void startDamageItem( int delta )
	{
		ItemObj.transform.GetChild( 2 ).FindChild("Label").GetComponent<UILabel>().text  = string.Format("+{0}%",delta);
		ItemObj.transform.GetChild( 2 ).gameObject.SetActive(true);
	}
	public void stopDamageItem()
	{
		ItemObj.transform.GetChild( 2 ).gameObject.SetActive(false);	
	}
	

	/// <summary>
	/// Shows or hides the fourth item icon.
	/// </summary>
	public void addCubeItem(bool b)
	{
		ItemObj.transform.GetChild(3).gameObject.SetActive( b );
	}
	
	bool bCubeIcon;

	void setBCubeIcon()
	{
		bCubeIcon =false;
	}

	public void OnReplay()
	{
		menuObj.GetComponent<battleMenu>().OnReplay();
	}

	public void OnExit()
	{
		menuObj.GetComponent<battleMenu>().OnExit();
	}
	public void OnResumeGame()
	{
		menuObj.GetComponent<battleMenu>().OnResumeGame();
	}
	/// <summary>
	/// Presses are ignored once the game is complete, failed or in STATUS.
	/// </summary>
	public void GameExitButton()
	{
		if(MonoSingleton<GameManager>.instance.mGameState == GameManager.GAMESTATE.COMPLETE
		   || MonoSingleton<GameManager>.instance.mGameState == GameManager.GAMESTATE.FAILED 
		   || MonoSingleton<GameManager>.instance.mGameState == GameManager.GAMESTATE.STATUS)
		{
			return;
		}
		
		
		// A pending OnBack handler takes priority and is cleared after one call, so the next press
		// pauses normally.
		if(MonoSingleton<GameManager>.instance.OnBack != null)
		{
			MonoSingleton<GameManager>.instance.OnBack();
			MonoSingleton<GameManager>.instance.OnBack = null;
			return;
		}
		
		bTime = false;
		
		// Pausing from IDLE records START as the state to return to. Any other state is recorded
		// as it is.
		if(MonoSingleton<GameManager>.instance.mGameState == GameManager.GAMESTATE.IDLE)
		{
			MonoSingleton<GameManager>.instance.previsousState = GameManager.GAMESTATE.START;
		}
		else
		{
			MonoSingleton<GameManager>.instance.previsousState = MonoSingleton<GameManager>.instance.mGameState ; 
		}
		
		MonoSingleton<GameManager>.instance.mGameState = GameManager.GAMESTATE.PAUSE;
		
		menuObj.GetComponent<battleMenu>().OnGameExit();
		

	}

	/// <summary>
	/// dTime is in hundredths of a second, so 250 gives 2.5 seconds. Lowers warrior speed by fs
	/// percent for that time, then restores the speed read at the start.
	/// </summary>
	IEnumerator middleItemsSpeed( int fs, int dTime)
	{
		float baseSpeed = MonoSingleton<GameManager>.instance.QuestItem.fSpeed_Warrior;
		MonoSingleton<GameManager>.instance.QuestItem.fSpeed_Warrior = baseSpeed - (baseSpeed * 0.01f * fs);
		
		float delay =dTime * 0.01f;
		
		yield return new WaitForSeconds(delay);
		
		MonoSingleton<GameManager>.instance.QuestItem.fSpeed_Warrior= baseSpeed;
	}

	/// <summary>
	/// Hides GameManager's balloon object after dTime hundredths of a second.
	/// </summary>
	IEnumerator middleItemsBallons( int dTime)
	{
		float delay = dTime * 0.01f;

		yield return new WaitForSeconds(delay);

		MonoSingleton<GameManager>.instance.ballonObj.SetActive(false);
	}
	
	/// <summary>
	/// Slides the buy-back panel out and restarts the game.
	/// </summary>
	public void EndAddWarrior()
	{
		StartCoroutine("moveAddWarrior", false);
		
		MonoSingleton<GameManager>.instance.ReGameStart();
	}
	
	/// <summary>
	/// Once the buy-back panel has been shown, later warriorCheck calls restart at once without
	/// offering again.
	/// </summary>
	bool bAppearAddWarrior; 
	

	public void warriorCheck(int total, int remain)
	{
		

		if(!bAppearAddWarrior)
		{
			// If checkDragonHP returns false, the game restarts with no offer.
			if(!MonoSingleton<GameManager>.instance.checkDragonHP())
			{
				MonoSingleton<GameManager>.instance.ReGameStart();
				return;
			}
			
			int chargeMaxWariior = MonoSingleton<AccountManager>.instance.getRefHead().Warrior_Charge_Max;
			
			// Dead warriors are capped at the head's Warrior_Charge_Max: total 10 and remain 4
			// give 6 dead, cut to 5 when the cap is 5. With no dead warriors, the game restarts.
			int remainDead = total - remain;
			
			int addWarriorC= 0;
			
			if(remainDead>chargeMaxWariior)
				addWarriorC = chargeMaxWariior;
			else if (remainDead == 0)
			{
				MonoSingleton<GameManager>.instance.ReGameStart();
				return;
			}
			else
				addWarriorC = remainDead;

			
			
			int gold = 0;
			
			int rebirthPrice= MonoSingleton<AccountManager>.instance.QuestItem.Rebirth_Ruby;
			

			
			int TotalWarrior = 0;
			// Price rises with each warrior: with Rebirth_Ruby 10, the totals checked are 10, 20,
			// 30 and so on. Counting stops at the first total checkMyGameGold rejects, and when
			// none is affordable the game restarts.
			for(int i =0; i< addWarriorC; i++)
			{
				gold = (i* rebirthPrice) + rebirthPrice;
				
				if(MonoSingleton<AccountManager>.instance.checkMyGameGold(gold))
				{
					TotalWarrior ++;
				}
				else
					break;
			}
			
			if(TotalWarrior == 0)
			{
				MonoSingleton<GameManager>.instance.ReGameStart();
				
			}
			else
			{
				
				// Switches to the ADDBUY state before the panel slides in with its count and
				// price.
				MonoSingleton<GameManager>.instance.mGameState = GameManager.GAMESTATE.ADDBUY;
				
				ChangeBTNInfo(TotalWarrior, rebirthPrice);
				StartCoroutine("moveAddWarrior",  true);
				
				bAppearAddWarrior= true;
				
			}
			
		}
		else
		{

			MonoSingleton<GameManager>.instance.ReGameStart();
		}
	}
	int offeredWarriorCount;
	
	
	/// <summary>
	/// Revives the offered warriors, charges for them, slides the panel out and restarts. The
	/// offered count is cleared afterwards.
	/// </summary>
	public void addWarriorBtn()
	{
		MonoSingleton<GameManager>.instance.AddWarriorRuby();
		MonoSingleton<GameManager>.instance.ResetWarrior(offeredWarriorCount);
		// Charges offeredWarriorCount times Rebirth_Ruby, matching the price shown by ChangeBTNInfo.
		DisCountRuby(offeredWarriorCount*MonoSingleton<AccountManager>.instance.QuestItem.Rebirth_Ruby);
		StartCoroutine("moveAddWarrior",  false);

		MonoSingleton<GameManager>.instance.ReGameStart();
		
		offeredWarriorCount =0;
		
	}
	
	/// <summary>
	/// Declining still calls AddWarriorRuby, then closes the panel and restarts.
	/// </summary>
	public void addWarriorNo()
	{
		MonoSingleton<GameManager>.instance.AddWarriorRuby();
		
		StartCoroutine("moveAddWarrior",  false);
		MonoSingleton<GameManager>.instance.ReGameStart();
		
		offeredWarriorCount = 0;
	}

	/// <summary>
	/// Takes the cost from myCoin first, and any shortfall comes off GV.gGameGold: myCoin 30 with
	/// cost 50 leaves myCoin 0 and takes 20 from gGameGold. Then calls questRuby and saves the game
	/// data.
	/// </summary>
	void DisCountRuby(int cost)
	{
		int ownGold=   myAccount.instance.account.myCoin;
		
		int leftMoney=  ownGold-cost ;
		
		if(leftMoney < 0)
		{
			myAccount.instance.account.myCoin = 0;
			GV.gGameGold += leftMoney;

		}
		else
		{
			myAccount.instance.account.myCoin = leftMoney;
		}

		MonoSingleton<GameManager>.instance.questRuby();
		MonoSingleton<AccountManager>.instance.SaveGameDatas();
	}



	
	/// <summary>
	/// Stops the game clock with StopTime(0), prices the two buttons at 5 and 10 times Time_Ruby,
	/// and slides the time panel in.
	/// </summary>
	void StartTimeOut()
	{
		MonoSingleton<GameManager>.instance.StopTime(0);
		
		int timeGold= MonoSingleton<AccountManager>.instance.QuestItem.Time_Ruby;
		
		
		addTime.transform.FindChild("BTN_Time_1").FindChild("Label_Ruby").GetComponent<UILabel>().text = ( timeGold * 5 ).ToString();
		
		addTime.transform.FindChild("BTN_Time_2").FindChild("Label_Ruby").GetComponent<UILabel>().text = ( timeGold * 10 ).ToString();
		
		StartCoroutine("addTimeAnimation1",  true);
	}
	
    /// <summary>
    /// Minutes granted by the last chosen option. addTimeAnimation1 reads it once its out animation
    /// finishes.
    /// </summary>
    int addMinutes;
	/// <summary>
	/// Does nothing when the cost is not affordable, so the panel stays open.
	/// </summary>
	public void addTime_1()
	{
		int gold = MonoSingleton<AccountManager>.instance.QuestItem.Time_Ruby * 5; 
		
		if(MonoSingleton<AccountManager>.instance.checkMyGameGold(gold))
		{
			addMinutes = 5;
			StartCoroutine("addTimeAnimation1",  false);
			DisCountRuby(gold);
		}
		
	}
	
	public void addTime_2()
	{
		
		int gold = MonoSingleton<AccountManager>.instance.QuestItem.Time_Ruby * 10; 
		
		if(MonoSingleton<AccountManager>.instance.checkMyGold(gold))
		{
			addMinutes = 10;
			StartCoroutine("addTimeAnimation1",  false);
			DisCountRuby(gold);
		}
		
	}
	
	public void addTime_3()
	{
		MonoSingleton<AccountManager>.instance.ViewAdResult(delegate(bool b)
		                                                    {
			if(b)
			{
				// A watched ad gives the shortest extension, 2 minutes, at no ruby cost.
				addMinutes = 2;
				StartCoroutine("addTimeAnimation1",  false);
			}
		});
	}
	
	/// <summary>
	/// Closing without buying hides the panel and calls GameStatus(1) instead of resuming the
	/// clock.
	/// </summary>
	public void addTime_No()
	{
		StartCoroutine("addTimeAnimation",  false);
	}
	
	IEnumerator addTimeAnimation(bool b)
	{
		Animation anim = addTime.GetComponent<Animation>();
		
		if(b)
		{
			anim.Play("ChargeTime_Out");
		}
		else
		{
			anim.Play("ChargeTime_Out");
			
			yield return new WaitForSeconds(anim["ChargeTime_Out"].length);
			
			addTime.SetActive(false);
			
			MonoSingleton<GameManager>.instance.GameStatus( 1 );
			
		}
	}
	
	/// <summary>
	/// Activates the panel before playing so the clip runs on a visible object. With b true, it
	/// slides in. With b false, it slides out, waits for the clip's length, then hides.
	/// </summary>
	IEnumerator addTimeAnimation1(bool b)
	{
		Animation anim = addTime.GetComponent<Animation>();
		
		addTime.SetActive( true );
		
		
		
		if(b)
		{
			anim.Play("ChargeTime_In");
		}
		else
		{
			anim.Play("ChargeTime_Out");
			
			yield return new WaitForSeconds(anim["ChargeTime_Out"].length);
			
			addTime.SetActive(false);
			
			// Resumes the clock with the amount the player chose, taken from addMinutes.
			MonoSingleton<GameManager>.instance.StopTime(1, addMinutes);
			
		}
	}
	
	/// <summary>
	/// Shows the count and total price, and stores the count for addWarriorBtn.
	/// </summary>
	void ChangeBTNInfo( int warriorCount, int price)
	{
		Transform tr = addWarrior.transform.FindChild("BTN_ChargeWarrior");
		tr.FindChild("Label_Warrior").GetComponent<UILabel>().text = string.Format("+{0}",warriorCount);
		
		tr.FindChild("Label_Ruby").GetComponent<UILabel>().text = ( price * warriorCount ).ToString();
		
		offeredWarriorCount = warriorCount;
		
	}
	
	/// <summary>
	/// Activates the panel and waits one frame before playing. With b true, it slides in. With b
	/// false, it slides out and is hidden after the clip's length.
	/// </summary>
	IEnumerator moveAddWarrior(bool b)
	{
		addWarrior.gameObject.SetActive(true);
		
		yield return null;
		
		Animation anim = addWarrior.GetComponent<Animation>();
		
		if(b)
		{
			anim.Play("ChargeWarrior_In");
		}
		else
		{
			anim.Play("ChargeWarrior_Out");
			
			yield return new WaitForSeconds(anim["ChargeWarrior_Out"].length);
			addWarrior.gameObject.SetActive(false);
		}
	}
	
}
