using UnityEngine;

/// <summary>
/// On the pickups: the ruby on the bridges (Gain_Ruby) and the key on the middle bases (Gain_Key).
/// </summary>
public class SilverCollider : MonoBehaviour {

	bool bReady = true;

	public bool getReadyStatus
	{
		get { return bReady; }
		set { bReady = value; }
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.GetComponent<warriorCollider>() == null)
			return;

		GameObject body = transform.FindChild("Body").gameObject;
		if(!body.activeSelf)
			return;

		body.SetActive(false);

		Transform gain = transform.FindChild("Gain_Ruby");
		if(gain != null)
		{
			gain.gameObject.SetActive(true);
			GameManager.instance.gameUI.GlodFloatingTextTest(transform);
		}
		else
		{
			transform.FindChild("Gain_Key").gameObject.SetActive(true);
			GameManager.instance.FloatingGold(transform);
		}

		Invoke("setHide", 1f);
	}

	void OnDisable()
	{
		CancelInvoke("setHide");
	}

	void setHide()
	{
		gameObject.SetActive(false);
		bReady = true;
	}
}
