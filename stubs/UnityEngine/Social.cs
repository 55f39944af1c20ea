// Stand-in for the Unity engine's Social (game sign-in and leaderboards): a plain sign-in that answers at once; scores are kept in a list.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Social
	{
		public class LocalUser
		{
			public bool authenticated { get; internal set; }

			public void Authenticate(Action<bool> callback)
			{
				authenticated = SignInAnswer;
				if (callback != null)
					callback(authenticated);
			}
		}

		// Not Unity API: what the next sign-in answers (a test may set false to play a refused sign-in), and the scores reported.
		public static bool SignInAnswer = true;

		public static readonly LocalUser localUser = new LocalUser();

		public static readonly List<(string board, long score)> ReportedScores = new List<(string board, long score)>();

		// Not Unity API: for Host.Reset, signed out, no scores, sign-in answering yes.
		internal static void Reset()
		{
			localUser.authenticated = false;
			ReportedScores.Clear();
			SignInAnswer = true;
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			ReportedScores.Add((board, score));
			if (callback != null)
				callback(true);
		}
	}
}
