using UnityEngine;

/// <summary>
/// On each middle base. The squad reaching it lays the next bridge and walks faster; once the
/// whole squad stands on the base that carries the dragon effect, the dragon comes.
/// </summary>
public class MiddleCollider : MonoBehaviour {

	bool bReach = false;
	int warriorCount = 0;

	public void reStart()
	{
		bReach = false;
		warriorCount = 0;
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.GetComponent<warriorCollider>() == null)
			return;

		warriorCount++;
		if(bReach)
			return;

		// the base that rose with gDragonInit at gBaseCount carries the dragon effect (MiddleBase.MakeGoldPosition)
		if(GV.gDragonInit == GV.gBaseCount)
		{
			if(warriorCount < GameManager.instance.remainW_Count)
				return;

			bReach = true;
			GameManager.instance.OnReadyBoss();
			return;
		}

		bReach = true;
		GV.gDragonInit++;
		GameManager.instance.increaseW_Speed();

		// gNextStep 1: this is an odd base, so an even bridge follows.
		if(GV.gNextStep == 1)
			GameManager.instance.nextLevelEven();
		else
			GameManager.instance.nextLevelOdd();
	}

	void OnTriggerExit(Collider other)
	{
		if(other.GetComponent<warriorCollider>() != null)
			warriorCount--;
	}
}
