// The table rules the game leans on: divisors and random ranges that must not be empty, and ids that must name rows.
using UnityEngine;
using Xunit;

public class TablesTests : GameTest
{
	[Fact]
	public void QuestsAndKeyItemsHoldTheRulesTheBattleDividesBy()
	{
		for (int id = 10000; id <= 10149; id++)
		{
			QuestStorage.Item q = QuestStorage.Get(id);
			Assert.NotEqual(0, q.Speed_Warrior_Add);		// increaseW_Speed divides by it
			Assert.True(q.Gold_Min < q.Gold_Max);			// Well512.Next takes the range as a modulus
			Assert.True(q.Dragon_HP_Max > 0 && q.Time_limit > 0 && q.MidPan_M1_Num > 0);
			if (q.Quest_Ref != 0)
			{
				Assert.NotNull(HeadpieceStorage.proGet(q.Quest_Ref));
				Assert.NotNull(HeadpieceStorage.proGet(q.Quest_Ref - 1));	// SubNextControl shows the row before
			}
		}
		Assert.Null(QuestStorage.Get(10150));
		foreach (int key in new[] { 5001, 5003, 5005 })
			Assert.True(ShopStorage.mGet(key).Status_Min < ShopStorage.mGet(key).Status_Max);
	}

	[Fact]
	public void WeaponsChainToTheLastAndDefaultHeadpieceNamesRows()
	{
		for (int id = 8000; id < 8199; id++)
		{
			WeaponStorage.Item now = WeaponStorage.Get(id), next = WeaponStorage.Get(id + 1);
			Assert.NotNull(next);
			Assert.True(next.Damage > now.Damage);
			Assert.Equal((id - 8000) / 10 + 1, now.Weapon);
		}
		Assert.Null(WeaponStorage.Get(8200));

		Account.HeadPeace head = new Account.HeadPeace();
		Assert.NotNull(HeadpieceStorage.Get(head.headId));
		Assert.NotNull(HeadpieceStorage.proGet(head.refHeadID));
		for (int i = 0; i < WarriorPriceStorage.Count; i++)
			Assert.NotNull(WarriorPriceStorage.Get(9000 + i));
		Assert.Equal("Wooden Bow", Localization.Get(WeaponStorage.Get(8000).Name));
	}
}
