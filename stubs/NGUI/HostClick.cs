// Stand-in for part of the NGUI user-interface library: the host's tap on a UIButton (not NGUI API; part of the engine stand-in's Host).
namespace UnityEngine
{
	public static partial class Host
	{
		// Runs the button's onClick list as a tap would: only when its object is active and the button enabled.
		public static void Click(UIButton b)
		{
			if (b == null || !b.isActiveAndEnabled)
				return;
			// Run as a frame's call: a level loaded by a handler loads when it is done, as at the end of a frame.
			Run(() => EventDelegate.Execute(b.onClick));
		}
	}
}
