// Shared test setup: one test at a time (the engine stand-in is one static world), and a base class that gives each test a fresh world.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected readonly string prefsFolder;

	protected GameTest()
	{
		Host.Reset();
		prefsFolder = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(prefsFolder);
		Host.PlayerPrefsFolder = prefsFolder;
		GV.GVInitialize();
		myAccount.instance = null;
		GV.gInfo = null;
		Localization.language = "ENG";
		Store.AnswerPaid = false;
		AdService.BannerShown = false;
	}

	public virtual void Dispose()
	{
		Host.Reset();
		try { Directory.Delete(prefsFolder, true); } catch (IOException) { }
	}
}
