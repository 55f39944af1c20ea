// Stand-in for the Unity engine's Social (game sign-in and leaderboards): a plain sign-in that answers at once; scores are kept in a list.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Social
	{
		public class LocalUser
		{
			public void Authenticate(Action<bool> callback)
			{
				if (callback != null)
					callback(true);
			}
		}

		public static readonly LocalUser localUser = new LocalUser();

		// Not Unity API: the scores reported.
		public static readonly List<(string board, long score)> ReportedScores = new List<(string board, long score)>();

		// Not Unity API: for Host.Reset, no scores.
		internal static void Reset()
		{
			ReportedScores.Clear();
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			ReportedScores.Add((board, score));
			if (callback != null)
				callback(true);
		}
	}
}
