/*
 * Static state shared across scenes and scripts. gCubeSize and gMiddleSize choose which prefab
 * groups are used, gGameMode sets how often bridges carry gold, and gDragonInit compared with
 * gBaseCount decides when the dragon effect replaces gold. GVInitialize resets only a subset of
 * fields; the sizes, gMyWarriorCount, gNextStep, the purchase strings and the max counts keep
 * whatever they held.
 */
using UnityEngine;
using System;
 
[Serializable]
public static class GV
{
	public static int InitValue = 1;
	public static appInfo	gInfo;

	public static string	gCountryCode = "KOR";
	public static int		xName;
	public static bool		bSplash;
	public static bool		bFirstBattle;
	public static int 		gMyWarriorCount = 100;
	public static bool 		startDir;
	public static int 		gBaseCount;
	public static string	gCurrnetBase;
	public static bool		bTest;
	public static int		nStatus;
	public static bool		bNet;
	public static bool 		bAni;
	public static int		tempWarrior;
	/// <summary>
	/// Written with two digits (4 becomes "04") to name the bridge group, and also used as the
	/// spacing between bridge cubes.
	/// </summary>
	public static int		gCubeSize;
	public static int		gMiddleSize;
	public static int		gGameGold;
	public static int 		gDragonInit = 0;
	public static int 		addExp;
	public static int 		addCoin;
	public static float 	gBubbleDistance = -0.2f;
	public static int 		gGameMode = 1;
	
	public static int 		gBossDrop = 0;
	public static int 		gTimeOut = 0;
	
	public static string 	orderID;
	public static string 	signature;
	public static string 	signedData;
	public static string	packageName;
	public static string	productId;
	public static int		gLoading;
	public static bool 		bAB;

	public static int 		gRetryAd = 0;
	public static bool 		bNextStep = false;

	public static int		maxWarrior;
	public static int		maxTempWarrior;
	public static int		maxBuyWarrior;
	public static int		gNextStep;

	/// <summary>
	/// 유니티 초기화
	/// </summary>
	public static void GVInitialize()
	{
		bNextStep = false;
		gRetryAd = 0;
		InitValue = 0;
		startDir = false;
		gCountryCode = "KOR";
		gBaseCount = 10;
		bSplash = false;
		bTest = false;
		bNet = false;
		bAni = false;
		tempWarrior = 0;
		gGameGold = 0;
		gDragonInit = 0;
		addExp = 0;
		addCoin = 0;
		gBubbleDistance = -0.2f;
		gBossDrop = 0;
		gTimeOut = 0;
		gLoading = 0;
		gGameMode = 1;
		tempWarrior = 0;
	}
}
