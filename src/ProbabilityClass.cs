using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Rolls new headpieces from the reference row in force: each stat comes with its Percent_ chance,
/// from 1 up to its _Max, and every stat given is one star.
/// </summary>
public class ProbabilityClass
{
	int rollStat(int percent, int max)
	{
		if (max <= 0 || (int)Well512.Next(0, 100) >= percent)
			return 0;
		return (int)Well512.Next(1, max + 1);
	}

	public int getHeadTablepieace(int mode)
	{
		HeadpieceStorage.proItem pro = MonoSingleton<AccountManager>.instance.getRefHead();
		List<Account.HeadPeace> list = myAccount.instance.account.mHeadList;

		Account.HeadPeace head = new Account.HeadPeace();
		head.refHeadID = pro.ID;
		head.damage = rollStat(pro.Percent_Damage, pro.Damage_Max);
		head.speed = rollStat(pro.Percent_Speed, pro.Speed_Max);
		head.warriorCount = rollStat(pro.Percent_Warrior, pro.Warrior_Max);
		head.posion = rollStat(pro.Percent_Poison, pro.Poison_Max);

		head.starCount = 0;
		if (head.damage > 0) head.starCount++;
		if (head.speed > 0) head.starCount++;
		if (head.warriorCount > 0) head.starCount++;
		if (head.posion > 0) head.starCount++;

		head.headId = 7000 + (int)Well512.Next(0, HeadpieceStorage.Count);

		int index = 0;
		foreach (Account.HeadPeace h in list) {
			if (h.index > index)
				index = h.index;
		}
		head.index = index + 1;
		head.bNew = true;

		list.Add(head);
		return head.index;
	}
}
