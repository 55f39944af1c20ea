/*
 * Updates a player info panel: lbLabes[0] shows experience progress as n/100, lbLabes[1] the coin
 * total and lbLabes[2] the level, with lbSlider as the experience bar. Callers put a pending
 * change into GV.addCoin or GV.addExp and start a coroutine. The coroutine takes that change, sets
 * the GV field back to 0 and commits it to the account at once, then animates the display toward
 * the new value. changeGold restarts the coin animation if one is still running.
 */
using UnityEngine;
using System.Collections;

public class myInfoControl : MonoBehaviour
{
	public UILabel[] lbLabes;
	public UISlider lbSlider;
	private bool isCounting;
	public void TestLV(int exp)
	{
		GV.addExp = exp;
		StartCoroutine("ExpCounting");

	}



	public void changeRuby()
	{
		lbLabes[1].text = string.Format("{0}", myAccount.instance.account.myCoin);
	}


	public void Initailize()
	{
		if (GV.addCoin == 0)
		{
			lbLabes[1].text = string.Format("{0}", myAccount.instance.account.myCoin);
		}
		else
		{
			StartCoroutine("CoinCounting");
		}
	}


	IEnumerator CoinCounting()
	{
		isCounting = true;
		int gold = GV.addCoin;
		GV.addCoin = 0;
		int shownGold = myAccount.instance.account.myCoin;
		// The stored total changes before the animation starts, so a restart by changeGold begins
		// from the already-updated amount.
		myAccount.instance.account.myCoin += gold;

		int step = 0;
		
		int total = shownGold + gold;

		bool bCountDown = false;
		if (gold < 0)
		{
			step = -5;
			bCountDown = true;
		}
		else
		{
			step = 5;
			bCountDown = false;
		}

		// Counts in steps of 5 every 0.02 s, capped at 100 steps up or 200 steps down, then the
		// label snaps to the total; adding 12 to 100 shows 105, then 110, then 112.
		int timeCount = 0;
		while (true)
		{
			shownGold += step;
			timeCount++;

			if (bCountDown)
			{
				if (timeCount >= 200 || total > shownGold)
				{
					lbLabes[1].text = string.Format("{0}", total);
					isCounting = false;
					break;
				}
				else
				{
					lbLabes[1].text = string.Format("{0}", shownGold);
				}
			}
			else
			{
				if (timeCount >= 100 || total < shownGold)
				{
					lbLabes[1].text = string.Format("{0}", total);
					isCounting = false;
					break;
				}
				else
				{
					lbLabes[1].text = string.Format("{0}", shownGold);
				}
			}
			yield return new WaitForSeconds(0.02f);
		}
	}




	IEnumerator ExpCounting()
	{
		int addExp = GV.addExp;

		GV.addExp = 0;
		int exExp = myAccount.instance.account.myExp;
		int totalExp = exExp + addExp;

		int mLv = myAccount.instance.account.myLv;
		myAccount.instance.account.myExp += addExp;

		if (myAccount.instance.account.myLv == 100)
		{
			lbSlider.value = 1.0f;
			lbLabes[0].text = string.Format("{0}/{1}",100,100);
			yield break;
		}
		if (myAccount.instance.account.expId == 2099)
		{
			lbSlider.value = 1.0f;
			lbLabes[0].text = string.Format("{0}/{1}", 100, 100);
			yield break;
		}
		ExpStorage.Item item = ExpStorage.Get(myAccount.instance.account.expId);
		ExpStorage.Item item1 = ExpStorage.Get(myAccount.instance.account.expId + 1);
		bool bLevelUp = false;
		// Only one level is gained per call, even if totalExp passes several thresholds.
		if (totalExp > item1.Exp)
		{
			myAccount.instance.account.myLv++;
			mLv++;
			myAccount.instance.account.expId++;

			item = ExpStorage.Get(myAccount.instance.account.expId);
			item1 = ExpStorage.Get(myAccount.instance.account.expId + 1);
			bLevelUp = true;
		}

		lbLabes[2].text = string.Format("LV.{0}", myAccount.instance.account.myLv);

		int min = item.Exp;
		int max = item1.Exp;
		int x = max - min;
		int y = totalExp - min;


		// Thresholds of 100 and 300 with totalExp 250 give a ratio of 0.75 and the label 75/100;
		// ratios outside 0..1 are shown as 0 or 100.
		float ratio = y / (float)x;
		int val = (int)(ratio * 100);
		if (ratio <= 0f)
		{
			lbLabes[0].text = string.Format("{0}/{1}",0, 100);
		}
		else if (ratio >= 1f)
		{
			lbLabes[0].text = string.Format("{0}/{1}", 100, 100);
		}
		else
		{
			lbLabes[0].text = string.Format("{0}/{1}", val, 100);
		}


		int minValue = 0;
		// At level 1 the bar counts from 0 rather than from the first threshold.
		if (mLv == 1)
		{
			minValue = 0;
		}
		else
		{
			minValue = item.Exp;
		}

		int maxValue = item1.Exp;
		int barRange = maxValue - minValue;

		int initValue = totalExp - minValue;

		float value = 0;

		float targetValue = 0;
		if (addExp == 0)
		{			
			value = Mathf.Abs(exExp - minValue);
			targetValue = value / barRange;
			lbSlider.value = targetValue;
			yield break;
		}
		else
		{
			if (initValue == 0)
			{
				lbSlider.value = 0;
				yield break;
			}
			value = Mathf.Abs(totalExp - minValue);
			targetValue = (float)initValue / (float)barRange;
		}
		float barValue = lbSlider.value;

		if (barValue >= 1f)
			barValue = 0;
		// On a level-up the bar first fills to 1, then restarts from 0 and climbs to the new
		// target in steps of 0.02, with each step waiting at least one frame.
		if (bLevelUp)
		{
			while (true)
			{
				barValue += 0.02f;
				lbSlider.value = barValue;
				if (barValue >= 1f)
				{
					barValue = 0;
					break;
				}
				yield return new WaitForSeconds(0.001f);
			}
		}

		while (true)
		{
			barValue += 0.02f;
			lbSlider.value = barValue;
			if (barValue >= targetValue)
			{
				yield break;
			}
			yield return new WaitForSeconds(0.001f);
		}
	}






	public void OnChangeSlider(int value, int max)
	{

	}



	public void changeGold(int upGold)
	{
		GV.addCoin = upGold;
		if(isCounting)
		{
			StopCoroutine("CoinCounting");
		}
		StartCoroutine("CoinCounting");

	}
}
