// Stand-in for part of the NGUI user-interface library: the scrolling parts (SpringPanel, UIGrid, UIScrollView, UIDragScrollView); they move and lay out transforms, nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

// Springs its object's localPosition to target, frame by frame.
public class SpringPanel : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null)
			sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		float k = 1f - (float)System.Math.Exp(-strength * Time.deltaTime);
		Vector3 p = Vector3.Lerp(transform.localPosition, target, k);
		Vector3 d = target - p;
		if (Mathf.Abs(d.x) + Mathf.Abs(d.y) + Mathf.Abs(d.z) < 0.01f)
		{
			p = target;
			enabled = false;
		}
		transform.localPosition = p;
	}
}

// Lays its active children out in name order, one cell apart, when repositionNow is set.
public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public bool repositionNow = false;

	void Update()
	{
		if (!repositionNow)
			return;
		repositionNow = false;
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (t.gameObject.activeSelf)
				list.Add(t);
		}
		list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		for (int i = 0; i < list.Count; i++)
		{
			Vector3 p = list[i].localPosition;
			list[i].localPosition = new Vector3(cellWidth * i, 0f, p.z);
		}
	}
}

public class UIScrollView : MonoBehaviour
{
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}
