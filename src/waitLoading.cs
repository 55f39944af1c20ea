/*
 * Runs two independent waits. startForWaitAWS shows the CloudSave_Waiting child until
 * StopAWSLoading clears isWait. ReadyWaitLoading creates a LoadingBar prefab under the centerTag
 * object and cycles its fill until bWait is cleared. When the bar loop ends, the coroutine
 * destroys the bar and this component, so each instance drives one bar.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Shows spinners while a cloud save or other busy work runs; the cloud wait runs while isWait is
/// set, the loading bar while bWait is set.
/// </summary>
public class waitLoading : MonoBehaviour {
	public delegate bool OnLoadingFinish();
	private bool isWait;
	public OnLoadingFinish _onFinish;
	public GameObject Parent;
	GameObject CloudWait;
	private GameObject loadingBar;
	private GameObject LoadingObj;
	
	public bool bWait = false;

	void Awake()
	{
		// Parent must be found here; StartLoading reparents the bar under it.
		Parent=GameObject.FindGameObjectWithTag("centerTag");
		CloudWait=this.transform.FindChild("CloudSave_Waiting").gameObject;
	}	

	public void startForWaitAWS(){
		StartCoroutine("StartAWSLoading", 0) ;
	}
	public IEnumerator StartAWSLoading(int idx)
	{
		isWait = true;

		if(CloudWait==null){
			CloudWait=this.transform.FindChild("CloudSave_Waiting").gameObject;
		}
		CloudWait.SetActive(true);

		float mDelta=0f;
		while(isWait)
		{
			mDelta+=0.01f;
			if(mDelta>1.0f){
				mDelta=0f;
			}
			// Yields once per frame until StopAWSLoading sets isWait false.
			yield return null;
		}
	}

	public void StopAWSLoading(){
		CloudWait.SetActive(false);
		isWait = false;
	}

	public void ReadyWaitLoading(int cIdx=0){
		// Always passes idx 0, so the bar is placed at z -1600.
		StartCoroutine("StartLoading", 0) ;
	}

	public IEnumerator StartLoading(int idx)
	{
		bWait = true;
		GameObject temp = MonoSingleton<AccountManager> .instance.CreatePrefabs ("etc", "LoadingBar");
		MonoSingleton<AccountManager> .instance.ChangeObjectParent (temp, Parent.transform);
		if (idx == 0) {
			MonoSingleton<AccountManager> .instance.ChangeObjectPosition (temp, new Vector3 (0,0,-1600), Vector3.one, Vector3.zero);
		} else {
			MonoSingleton<AccountManager> .instance.ChangeObjectPosition (temp, new Vector3 (0,0,-1400), Vector3.one, Vector3.zero);
		}


		UISprite fillIcon = temp.transform.FindChild("icon").GetComponent<UISprite>();
		fillIcon.fillAmount=0;
		
		// The fill rises 0.05 per frame and wraps to 0 after passing 1, about every 20 to 21
		// frames.
		float delta=0.05f;
		float mdelta=0f;
		loadingBar=temp;
		while(bWait)
		{
			fillIcon.fillAmount=mdelta;
			mdelta+=delta;
			if(mdelta>1.0f){
				mdelta=0f;
			}
			yield return null;
		}

		// Runs once bWait is false. The bar goes first, then this component, so the component
		// cannot drive another bar.
		DestroyImmediate(temp);
		Destroy(this);
	}

    /// <summary>
    /// Removes the bar at once; the coroutine sees bWait false on its next frame and ends.
    /// </summary>
    public void StopWaitLoading(){
        bWait=false;
		if(loadingBar!=null){
			loadingBar.SetActive(false);
			DestroyImmediate(loadingBar);
		}
		loadingBar=null;
	}

	/// <summary>
	/// Stops both coroutines by name and removes any bar still present, so no spinner outlives the
	/// component.
	/// </summary>
	void  OnDestroy()
	{ 
        bWait=false;
		StopCoroutine("StartLoading");
		StopCoroutine("StartAWSLoading");
		if(loadingBar!=null){
			Destroy(loadingBar);
		}
		Destroy (this);
	}
}
