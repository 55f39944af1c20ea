// Stand-in for part of the NGUI user-interface library: NGUITools, the helpers the screens call (add a prefab copy under a parent, find a component above, find a camera).
using UnityEngine;

public static class NGUITools
{
	// A copy of prefab under parent, with its local pose reset and the parent's layer.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	// The T on go or on the nearest of its parents.
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
		{
			T c = t.GetComponent<T>();
			if (c != null)
				return c;
		}
		return null;
	}

	// An active, enabled camera whose layer is the one asked for, else any such camera.
	public static Camera FindCameraForLayer(int layer)
	{
		Camera any = null;
		foreach (Camera c in Object.FindObjectsOfType<Camera>())
		{
			if (!c.isActiveAndEnabled)
				continue;
			if (c.gameObject.layer == layer)
				return c;
			if (any == null)
				any = c;
		}
		return any;
	}
}
