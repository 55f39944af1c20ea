using UnityEngine;

/// <summary>
/// The leader's model: a warrior that also wears the mounted headpiece.
/// </summary>
public class bossAniControl : warriorAniControl {

	GameObject headObj;

	public void Initailize(string headName)
	{
		Initailize();

		headObj = MonoSingleton<AccountManager>.instance.CreatePrefabs("Headpiece", headName);
		MonoSingleton<AccountManager>.instance.ChangeObjectParent(headObj, transform);
		MonoSingleton<AccountManager>.instance.ChangeObjectPosition(headObj, Vector3.zero, Vector3.one, Vector3.zero);
	}
}
