using UnityEngine;

/// <summary>
/// On each middle base. The squad reaching it lays the next bridge and walks faster; on the base
/// that carries the dragon effect the dragon comes.
/// </summary>
public class MiddleCollider : MonoBehaviour {

	bool bReach = false;

	public void reStart()
	{
		bReach = false;
	}

	void OnTriggerEnter(Collider other)
	{
		if(bReach || other.GetComponent<warriorCollider>() == null)
			return;

		bReach = true;

		GameObject effect = GameManager.instance.dragonEffect;
		if(effect.activeSelf && effect.transform.parent == transform)
		{
			GameManager.instance.OnReadyBoss();
			return;
		}

		GV.gDragonInit++;
		GameManager.instance.increaseW_Speed();

		// gNextStep 1: this is an odd base, so an even bridge follows.
		if(GV.gNextStep == 1)
			GameManager.instance.nextLevelEven();
		else
			GameManager.instance.nextLevelOdd();
	}
}
