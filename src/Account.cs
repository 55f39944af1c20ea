/*
 * Holds a player's saved profile and persists it. Account groups progress, coins, options, device
 * data, heads, posts and attendance state, and Initialize fills in a fresh profile. myAccount
 * stores and loads that profile in EncryptedPlayerPrefs under the "Account" key, as Base64 text of
 * a BinaryFormatter stream. Both myAccount methods work through the static instance, which must be
 * assigned before either runs. Well512 is a static generator whose sixteen-word state is seeded
 * once from the clock; the shown code uses it to build the random user id in OptionSetting.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// BinaryFormatter serializes the whole object graph, so this class and each nested class it stores
/// carry [Serializable].
/// </summary>
[System.Serializable]
public class Account
{
	public string snsUserId;
	public string nickName;
	
	public long creationTime;
	public long lastConnectTime;
	public long dayCheckTime;
	public long weeklyCheckTime;

	public myDeviceInfo mydeviceinfo;

	public OptionSetting opt;
	
	public string userID;
	
	public int myCoin;
	
	public int myStatge; //stage
	public int myExp;
	public int myLv;

	public int expId;
	
	public int questId; // quest id
	
	public bool bFbLike;
	public long lastViewAdTime;
	public long lastViewHeadTime;
	public long lastSaveTime;
	public int warriorNumber;

	public int weaponID;

	public int mHeadIndex;

	public bool bAd;
	public int totalLuby;
	public int addWarriorCnt;

	public List<HeadPeace> mHeadList;

	public List<PostList> listPost = new List<PostList>();
	public PostList postList;

	public AttendEvent attendevent;

	[System.Serializable]
	public class OptionSetting
	{	
		public bool isHighQuality;
		public bool isSound;
		public string userID;
		public string currentVersion;
		public int language;
		
		public void Init()
		{
			isHighQuality = false;
			isSound = true;
			userID = string.Empty;
			currentVersion = string.Empty;
			language = 0;
			
			userID = MakeUserId();
		}
		
		protected string MakeUserId()
		{
			String id;
			String valid="ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
		
			char[]	seeds = valid.ToCharArray();
			int len = 10;
			id = "S-";
			
			int[] leftNo = new int[35];
		
			for(int i=0;i<leftNo.Length;i++){
				leftNo[i] = i;
			}
			
			// Swaps each slot with a random one in 0..34, so leftNo stays a permutation of 0..34.
			// The first ten entries then pick ten distinct characters; for example, indices 2, 0
			// and 26 start the id as "S-CA0".
			for(int i=0;i<leftNo.Length;i++){
				int random = (int)Well512.Next(0,35);
				int a = leftNo[i];
				leftNo[i] = leftNo[random];
				leftNo[random] = a;
			}
			
			int temp = 0;
			for(int i=0;i<len;i++){
				temp = leftNo[i];
				id += seeds[temp];
			}
			
			return id;
		}
	}
	
	[System.Serializable]
	public class myDeviceInfo
	{
		public string PhoneNumber;
		public string CountryCode;
		public string DeviceModel;
		public string PushID;
		public string DeviceID;
		public string OsVersion;
		
		public void Init()
		{
			PhoneNumber = null;
			CountryCode = null;
			DeviceModel = null;
			PushID = null;
			DeviceID = null;
			OsVersion = null;
			
			// On Android every field stays null; on other platforms each field gets a fixed
			// literal value.
			if (Application.platform == RuntimePlatform.Android)
			{
				
			}
			else
			{
				PhoneNumber = "000-000-0000";
				CountryCode = "KO";
				DeviceModel = "Editor";
				PushID = "push_id";
				DeviceID = "DeviceID";
				OsVersion = "EditorVersion";
			}
		}
	}

	[System.Serializable]
	public class HeadPeace
	{
		public int headId;
		public int index;
		public int posion;
		public int speed;
		public int warriorCount;
		public int damage;

		public bool bNew;

		public int starCount;

		public int refHeadID;

		public HeadPeace()
		{
			headId = 7000;
			index = 1;
			posion = 0;
			speed = 0;
			warriorCount = 0;
			damage = 0;
			bNew = true;
			starCount = 0;
			refHeadID = 7500;
		}
		/// <summary>
		/// Unlike the constructor, this clears bNew and leaves refHeadID unchanged.
		/// </summary>
		public void Init()
		{
			// 초기화
			headId = 7000;
			index = 1;
			posion = 0;
			speed = 0;
			warriorCount = 0;
			damage = 0;

			bNew = false;

			starCount = 0;

		}
	}
	
	[System.Serializable]
	public class AttendEvent
	{
		public long CurrentTime;
		public long LastTime;
		public bool bAccept;
		public int AttackTimeID;
		
		public AttendEvent()
		{
			CurrentTime = 0;
			bAccept = false;
			AttackTimeID = 0;
		}
	}
	
	[System.Serializable]
	public class PostList
	{
		public int index;
		public int nType;
		public int nReCount;
		public string strNick;
		public long receiveTime;
	}

	public void Initialize()
	{
		DateTime dt = DateTime.Now;

		creationTime = dt.Ticks;
		// Midnight of today in local time, stored as ticks.
		dayCheckTime = new DateTime(dt.Year, dt.Month, dt.Day, 0, 0, 0).Ticks;

		// weeklyCheckTime becomes midnight of the Monday of the current week.
		if(dt.DayOfWeek == DayOfWeek.Monday)
		{
			weeklyCheckTime = new DateTime(dt.Year, dt.Month, dt.Day, 0,0,0).Ticks;
		}
		else
		{
			// DayOfWeek numbers Sunday as 0. On Wednesday (3), going back 3 days reaches Sunday
			// and adding 1 gives Monday. A Sunday instead goes back 6 days.
			int weekCnt = (int)dt.DayOfWeek;
			DateTime beforeDate;
			if(weekCnt == 0)
			{
				beforeDate = dt.AddDays(-6);
			}
			else
			{
				beforeDate = dt.AddDays(-weekCnt); // 최근 일요일
				beforeDate = beforeDate.AddDays(1); // 월요일
			}
			// Building the DateTime from the date alone yields midnight.
			weeklyCheckTime = new DateTime(beforeDate.Year, beforeDate.Month, beforeDate.Day).Ticks;
		}

		mydeviceinfo = new myDeviceInfo();
		mydeviceinfo.Init();
		
		postList = new PostList();

		attendevent = new AttendEvent();


		// 초기 설정
		questId = 10000;
		
		// The editor starts with 100000 coins and 25 exp; the other starting values match in both
		// branches.
		if (Application.isEditor)
		{
			myCoin = 100000;

			myStatge = 1;
			myExp = 25;
			myLv = 1;

			expId = 2000;
		}
		else
		{
			myCoin = 0;

			myStatge = 1;
			myExp = 0;
			myLv = 1;

			expId = 2000;
		}
		
		opt = new OptionSetting();
		opt.Init();
		
		bFbLike = false;
		lastViewAdTime = 0;
		lastViewHeadTime = 0;
		lastSaveTime = 0;

		warriorNumber = 1;

		weaponID = 8000; // init weapon id 

		mHeadList = new List<HeadPeace>();

		if (Application.isEditor)
		{
			HeadPeace head = new HeadPeace();
			mHeadList.Add(head);
			mHeadIndex = 1;
		}
		else
		{
			HeadPeace head = new HeadPeace();
			mHeadList.Add(head);
			mHeadIndex = 1;
		}
		bAd = false;
		totalLuby = 0;

		addWarriorCnt = 0;
		
		// Keeps a separate stored head index equal to mHeadIndex.
		EncryptedPlayerPrefs.SetInt("headIndex", 1);
	}
	
	public void resetHead()
	{
		HeadPeace head = new HeadPeace();

		mHeadList.Clear();
		// Rebuilds the list with 51 heads whose index runs from 1 to 51, each keeping the
		// constructor defaults (headId 7000, bNew true).
		for(int i=0;i < 51;i++)
		{
			head = new HeadPeace();
			head.index = i + 1;
			mHeadList.Add(head);
		}
		
		mHeadIndex = 1;
	}
}

public class myAccount
{
	public Account account = new Account();
	
	public static myAccount instance = null;
	#region Account

	public void GetAccountInfo()
	{
		// On first run a new profile is built and stored, then read back below, so
		// instance.account ends up as a deserialized copy in both cases.
		if (!EncryptedPlayerPrefs.HasKey("Account"))
		{
			instance.account.Initialize();
			
			BinaryFormatter bf = new BinaryFormatter();
			MemoryStream ms = new MemoryStream();
			bf.Serialize(ms, instance.account);
			EncryptedPlayerPrefs.SetString("Account", Convert.ToBase64String(ms.GetBuffer()));
		}
		
		string accountStr = EncryptedPlayerPrefs.GetString("Account");
		
		// A missing or empty string leaves the current account in place.
		if (!string.IsNullOrEmpty(accountStr))
		{
			BinaryFormatter bf = new BinaryFormatter();
			MemoryStream ms = new MemoryStream(Convert.FromBase64String(accountStr));
			
			instance.account = (Account)bf.Deserialize(ms);
		}
	}

	public void SaveAccountInfo()
	{
		BinaryFormatter bf = new BinaryFormatter();
		MemoryStream ms = new MemoryStream();
		bf.Serialize(ms, instance.account);
		EncryptedPlayerPrefs.SetString("Account", Convert.ToBase64String(ms.GetBuffer()));
	}
	#endregion
}

public class Well512
{
	/// <summary>
	/// The sixteen state words are shared by every call; index marks the current word.
	/// </summary>
	private static uint[] state;
	private static uint index;
	
	static Well512()
	{
		state = new uint[16];
		index = 0;
		// The seed is the clock's tick count truncated to int.
		System.Random rand = new System.Random((int)DateTime.Now.Ticks);
		
		for (int i = 0; i < 16; i++)
		{
			state[i] = (uint)rand.Next();
		}
	}

	internal static uint Next(int minValue, int maxValue)
	{
		// Computed in Int64 so the remainder stays non-negative before the cast. Next(0,35) yields
		// 0..34, and equal bounds divide by zero and throw.
		return (uint)((Int64)Next() % (Int64)(maxValue - minValue) + minValue);
	}

	/// <summary>
	/// maxValue 미만의 값 리턴
	/// </summary>
	/// <param name="maxValue">Max value.</param>
	public static uint Next(uint maxValue)
	{
		// A maxValue of 0 throws DivideByZeroException.
		return Next() % maxValue;
	}

	/// <summary>
	/// uint타입 리턴
	/// </summary>
	/// <returns></returns>
	public static uint Next()
	{
		uint a = state[index];
		// Masking with 15 wraps offsets into the 16-word array; for example, index 5 reads word 2,
		// since 18 & 15 is 2.
		uint c = state[(index + 13) & 15];
		uint b = a ^ c ^ (a << 16) ^ (c << 15);
		c = state[(index + 9) & 15];
		c ^= (c >> 11);
		a = state[index] = b ^ c;
		uint d = a ^ ((a << 5) & 0xDA442D24U);
		// Adding 15 modulo 16 steps index back by one (0 becomes 15), and the word written at the
		// new index is the value returned.
		index = (index + 15) & 15;
		a = state[index];
		state[index] = a ^ b ^ d ^ (a << 2) ^ (b << 18) ^ (c << 28);
		return state[index];
	}
}
