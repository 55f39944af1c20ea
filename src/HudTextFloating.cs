/*
 * Shows either a value or a localized key on the first child label, holds it for the stay time,
 * then raises and fades it over duration seconds and hides the parent object.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// The floating text's label: shows the value, rises, fades and hides its text object for reuse.
/// </summary>
public class HudTextFloating : MonoBehaviour {

	public float duration = 1.5f;
	public float rise = 100f;

	UILabel mLabel;

	public void Add(object obj, Color c)
	{
		AddText(string.Format("+{0}", obj), c, 0f, null);
	}

	public void AddText(object obj, Color c, float stayDuration, string key)
	{
		mLabel = transform.GetChild(0).GetComponent<UILabel>();

		if(string.IsNullOrEmpty(key))
			mLabel.text = obj.ToString();
		else
			mLabel.text = Localization.Get(key);

		mLabel.color = c;

		transform.parent.gameObject.SetActive(true);
		gameObject.SetActive(true);

		// A float that is still running is stopped first, so a second call restarts the rise from
		// the bottom instead of leaving two coroutines moving one label.
		StopCoroutine("Floating");
		StartCoroutine("Floating", stayDuration);
	}

	IEnumerator Floating(float stay)
	{
		Transform lt = mLabel.transform;
		lt.localPosition = Vector3.zero;

		yield return new WaitForSeconds(stay);

		float t = 0f;
		while(t < duration)
		{
			t += Time.deltaTime;
			lt.localPosition = Vector3.up * rise * (t / duration);
			// Example: with duration 1.5 and t 0.75, the label sits 50 up at alpha 0.5.
			mLabel.alpha = 1f - t / duration;
			yield return null;
		}

		lt.localPosition = Vector3.zero;
		transform.parent.gameObject.SetActive(false);
	}
}
