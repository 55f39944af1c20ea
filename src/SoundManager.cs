/*
 * Awake adds two sources: one that loops for music and one for one-shot effects. bBGM remembers
 * that music was asked for, so turning the option back on resumes it; StopBGMSound clears that
 * flag.
 */
using UnityEngine;

/// <summary>
/// Plays the game's sounds; each clip is loaded from Resources/Sound by the sound's name. The
/// background music loops on its own source; with the sound option off nothing plays.
/// </summary>
public class SoundManager : MonoBehaviour {
	private AudioSource bgmSource;
	private AudioSource fxSource;
	private bool bSound = true;
	private bool bBGM = false;

	void Awake () {
		bgmSource = gameObject.AddComponent<AudioSource> ();
		bgmSource.loop = true;
		fxSource = gameObject.AddComponent<AudioSource> ();
	}

	AudioClip getClip(string name)
	{
		return Resources.Load ("Sound/" + name, typeof(AudioClip)) as AudioClip;
	}

	void PlayBGM(string name)
	{
		bgmSource.clip = getClip (name);
		// bBGM is set even while sound is off, so a later setOptSound(true) starts this clip.
		bBGM = true;
		if (bSound)
			bgmSource.Play ();
	}

	void PlayFx(string name)
	{
		if (!bSound)
			return;
		// PlayOneShot lets effects overlap on the single effect source. getClip returns null when
		// no clip has that name.
		fxSource.PlayOneShot (getClip (name));
	}

	public void setOptSound(bool on)
	{
		bSound = on;
		if (!on) {
			// Stopping fxSource also cuts effects that are still playing.
			bgmSource.Stop ();
			fxSource.Stop ();
		} else if (bBGM) {
			bgmSource.Play ();
		}
	}

	public void StopBGMSound()
	{
		bBGM = false;
		bgmSource.Stop ();
	}

	public void StartBattleSound()	{ PlayBGM ("BGM_Battle"); }
	public void battleStartSound()	{ PlayFx ("Battle_Start"); }
	public void StartBattleGo()	{ PlayFx ("Battle_Go"); }
	/// <summary>
	/// Example: bossTurnSound(2) plays the clip named Boss_Turn_2.
	/// </summary>
	public void bossTurnSound(int i)	{ PlayFx ("Boss_Turn_" + i); }
	public void bossAwaySound()	{ PlayFx ("Boss_Away"); }
	public void dragonAppearSound()	{ PlayFx ("Dragon_Appear"); }
	public void dragonAwaySound()	{ PlayFx ("Dragon_Away"); }
	public void dragonAttackSound(int i)	{ PlayFx ("Dragon_Attack_" + i); }
	public void dragonDieSound()	{ PlayFx ("Dragon_Die"); }
	public void GainRubySound()	{ PlayFx ("Gain_Ruby"); }
	public void GainKeySound()	{ PlayFx ("Gain_Key"); }
	public void startBattleSuccess()	{ PlayFx ("Battle_Success"); }
	public void startBattleFail()	{ PlayFx ("Battle_Fail"); }
}
