// Stand-in for the Unity engine's Collider and BoxCollider: world boxes compared each fixed step, OnTriggerEnter/OnTriggerExit sent to both objects; no physics simulation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		bool _enabled = true;
		public bool isTrigger;
		public bool enabled { get { return _enabled; } set { _enabled = value; } }

		internal virtual bool Box(out Vector3 center, out Vector3 extents) { center = extents = Vector3.zero; return false; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero, size = Vector3.one;

		// The world box: center through the transform, half size scaled and turned, as an axis-aligned box.
		internal override bool Box(out Vector3 c, out Vector3 e)
		{
			c = transform.TransformPoint(center);
			Vector3 s = Vector3.Scale(transform.lossyScale, size) * 0.5f;
			Quaternion r = transform.rotation;
			Vector3 x = r * new Vector3(s.x, 0f, 0f), y = r * new Vector3(0f, s.y, 0f), z = r * new Vector3(0f, 0f, s.z);
			// Turned boxes are widened to axis-aligned bounds, so they can meet here where Unity,
			// testing the oriented boxes, finds no contact.
			e = new Vector3(Math.Abs(x.x) + Math.Abs(y.x) + Math.Abs(z.x), Math.Abs(x.y) + Math.Abs(y.y) + Math.Abs(z.y), Math.Abs(x.z) + Math.Abs(y.z) + Math.Abs(z.z));
			return true;
		}
	}

	static class Triggers
	{
		internal static HashSet<(Collider, Collider)> pairs = new HashSet<(Collider, Collider)>();

		internal static void Check()
		{
			List<Collider> list = new List<Collider>();
			List<Vector3> centers = new List<Vector3>(), extents = new List<Vector3>();
			foreach (GameObject go in Host.objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component comp in go.comps)
				{
					Collider col = comp as Collider;
					Vector3 c, e;
					if (col == null || col.destroyed || !col.enabled || !col.Box(out c, out e)) continue;
					list.Add(col); centers.Add(c); extents.Add(e);
				}
			}
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < list.Count; i++)
				for (int j = i + 1; j < list.Count; j++)
				{
					Vector3 d = centers[i] - centers[j], s = extents[i] + extents[j];
					// isTrigger and Rigidbody are not checked: any overlapping pair gets
					// OnTriggerEnter, while Unity needs a trigger and a Rigidbody in the pair.
					if (list[i].gameObject != list[j].gameObject && Math.Abs(d.x) < s.x && Math.Abs(d.y) < s.y && Math.Abs(d.z) < s.z)
						now.Add((list[i], list[j]));
				}
			foreach (var p in new List<(Collider, Collider)>(pairs))
				if (!now.Contains(p) && !now.Contains((p.Item2, p.Item1)))
				{
					pairs.Remove(p);
					Send(p.Item1, "OnTriggerExit", p.Item2);
					Send(p.Item2, "OnTriggerExit", p.Item1);
				}
			foreach (var p in now)
				if (!pairs.Contains(p) && !pairs.Contains((p.Item2, p.Item1)))
				{
					pairs.Add(p);
					Send(p.Item1, "OnTriggerEnter", p.Item2);
					Send(p.Item2, "OnTriggerEnter", p.Item1);
				}
		}

		// Trigger messages reach every woken behaviour of the collider's object, disabled ones too.
		static void Send(Collider to, string message, Collider other)
		{
			if (to.destroyed || !to.gameObject.activeInHierarchy) return;
			foreach (Component c in to.gameObject.comps.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.awoken && !mb.destroyed) Host.Message(mb, message, other);
			}
		}
	}
}
