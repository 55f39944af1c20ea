using UnityEngine;
using System.Collections;

/// <summary>
/// A warrior model in its slot: run, idle and attack clips, and the weapon slot that follows it.
/// Each shot that lands counts on the dragon through GameManager.HitDragonArrow.
/// </summary>
public class warriorAniControl : MonoBehaviour {

	Animation anim;
	Transform weaponTr;

	Vector3 initPos;
	Vector3 initRot;
	bool bAttack;

	// Warriors start their shots this far apart, so the squad does not shoot as one.
	const float shotGap = 0.1f;

	public void Initailize()
	{
		anim = GetComponent<Animation>();
		initPos = transform.localPosition;
		initRot = transform.localEulerAngles;
		idleAnim();
	}

	public void setWeapon(Transform tr)
	{
		weaponTr = tr;
		weaponTr.gameObject.SetActive(true);
		LateUpdate();
	}

	void LateUpdate()
	{
		if(weaponTr == null)
			return;

		weaponTr.position = transform.position;
		weaponTr.rotation = transform.rotation;
	}

	void OnEnable()
	{
		if(weaponTr != null)
			weaponTr.gameObject.SetActive(true);
	}

	void OnDisable()
	{
		if(weaponTr != null)
			weaponTr.gameObject.SetActive(false);
	}

	void playClip(string clip)
	{
		bAttack = false;
		StopCoroutine("shootArrow");
		anim[clip].time = 0f;
		anim.Play(clip);
	}

	public void runAnim()
	{
		playClip("run");
	}

	public void idleAnim()
	{
		playClip("idle");
	}

	public void setInitPos()
	{
		transform.localPosition = initPos;
		transform.localEulerAngles = initRot;
		idleAnim();
	}

	public void attackAnim(Transform target)
	{
		// Turns within the slot to face the dragon.
		Vector3 dir = transform.parent.InverseTransformPoint(target.position) - transform.localPosition;
		transform.localEulerAngles = new Vector3(0f, Mathf.Atan2(dir.x, dir.z) * Mathf.Rad2Deg, 0f);

		playClip("idle");
		bAttack = true;
		StartCoroutine("shootArrow");
	}

	IEnumerator shootArrow()
	{
		float length = anim["attack"].length;

		// Takes the next start time and hands the one after it to the next warrior.
		float delay = MonoSingleton<GameManager>.instance.getDelayAttack();
		if(delay + shotGap < length)
			MonoSingleton<GameManager>.instance.setDelayAttack(delay + shotGap);

		yield return new WaitForSeconds(delay);

		bool bFirst = true;
		while(bAttack)
		{
			anim["attack"].time = 0f;
			anim.Play("attack");

			yield return new WaitForSeconds(length);

			// A shot ending in the pause lands on resume.
			while(MonoSingleton<GameManager>.instance.mGameState == GameManager.GAMESTATE.PAUSE)
				yield return null;

			if(!bAttack)
				yield break;

			if(bFirst)
			{
				MonoSingleton<GameManager>.instance.hitDragonSound();
				bFirst = false;
			}
			MonoSingleton<GameManager>.instance.HitDragonArrow();
		}
	}
}
