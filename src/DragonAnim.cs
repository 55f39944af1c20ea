using UnityEngine;

/// <summary>
/// On the dragon model: follows the state GameManager last played (GV.bAni) and moves the fight
/// on when it ends. The fight lasts fightTime seconds of DRAGONFIGHT after "appear".
/// </summary>
public class DragonAnim : MonoBehaviour {

	Animator ani;

	// The poison's ten ticks, one a second after the first, all fall inside the fight.
	public float fightTime = 11f;
	float leftTime;
	bool bFight;

	public Animator getAnimator
	{
		get
		{
			if(ani == null)
				ani = GetComponent<Animator>();
			return ani;
		}
	}

	void Update () {
		GameManager gm = MonoSingleton<GameManager>.instance;
		if(gm.mGameState == GameManager.GAMESTATE.PAUSE)
			return;

		// After time bought during the fight the tap turns the squad back to the dragon, not onward.
		if(bFight && gm.mGameState == GameManager.GAMESTATE.MOVE)
		{
			gm.mGameState = GameManager.GAMESTATE.DRAGONFIGHT;
			gm.warriorAttackAnimation();
		}

		if(bFight && gm.mGameState == GameManager.GAMESTATE.DRAGONFIGHT)
		{
			leftTime -= Time.deltaTime;
			if(leftTime <= 0f)
			{
				bFight = false;
				gm.warriorIdleAnimation();
				gm.GameStatus(0);
				return;
			}
		}

		if(!GV.bAni)
			return;

		AnimatorStateInfo info = getAnimator.GetCurrentAnimatorStateInfo(0);

		if(info.IsName("appear") && gm.mGameState == GameManager.GAMESTATE.MOVE)
		{
			// The squad stops in front of the dragon.
			gm.mGameState = GameManager.GAMESTATE.DRAGONFIGHT;
			gm.warriorIdleAnimation();
		}

		if(info.normalizedTime < 1f)
			return;

		GV.bAni = false;

		if(info.IsName("appear"))
		{
			gm.warriorAttackAnimation();
			gm.poisonInvokeStart();
			gm.dragonFire();
			leftTime = fightTime;
			bFight = true;
		}
		else if(info.IsName("fly_fire"))
		{
			if(bFight)
				gm.dragonFire();
		}
		else if(info.IsName("death_1"))
		{
			gm.CompleteGame();
		}
		else if(info.IsName("back"))
		{
			gm.setfalseDragon();
		}
	}
}
