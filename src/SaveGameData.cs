/*
 * Each request runs as a coroutine that starts the indicator of any waitLoading in the scene,
 * yields one frame and makes the cloud call. Then finish stops the indicator, hands the result to
 * the callback once and removes the component.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// One cloud request: the account, as myAccount keeps it, saved under the user id or loaded back.
/// The component removes itself when the callback has run.
/// </summary>
public class SaveGameData : MonoBehaviour {

	System.Action<bool> mCallback;
	waitLoading mWait;

	public void InitOnSave(System.Action<bool> callback)
	{
		mCallback = callback;
		StartCoroutine("SaveProcess");
	}

	public void InitOnLoad(System.Action<bool> callback)
	{
		mCallback = callback;
		StartCoroutine("LoadProcess");
	}

	IEnumerator SaveProcess()
	{
		startWait();
		yield return null;

		Account acc = myAccount.instance.account;
		long lastTime = acc.lastSaveTime;
		// The new time is set before SaveAccountInfo so the uploaded copy carries it; if Put
		// fails, the old time is put back.
		acc.lastSaveTime = DateTime.Now.Ticks;
		myAccount.instance.SaveAccountInfo();

		bool ok = CloudSave.Put(acc.opt.userID, EncryptedPlayerPrefs.GetString("Account"));
		if (!ok)
			acc.lastSaveTime = lastTime;
		// Saving again here stores the restored time locally after a failed upload.
		MonoSingleton<AccountManager>.instance.SaveGameDatas();

		finish(ok);
	}

	IEnumerator LoadProcess()
	{
		startWait();
		yield return null;

		string data = CloudSave.Get(myAccount.instance.account.opt.userID);
		// A null or empty answer counts as failure and leaves the local account as it was.
		bool ok = !string.IsNullOrEmpty(data);
		if (ok)
		{
			EncryptedPlayerPrefs.SetString("Account", data);
			myAccount.instance.GetAccountInfo();
			MonoSingleton<AccountManager>.instance.SaveGameDatas();
		}

		finish(ok);

		if (ok)
		{
			GV.gLoading = 1;
			Application.LoadLevel("loading");
		}
	}

	void startWait()
	{
		mWait = GameObject.FindObjectOfType(typeof(waitLoading)) as waitLoading;
		if (mWait != null)
			mWait.startForWaitAWS();
	}

	void finish(bool ok)
	{
		if (mWait != null)
			mWait.StopAWSLoading();

		if (mCallback != null)
			mCallback(ok);
		mCallback = null;

		Destroy(this);
	}
}
