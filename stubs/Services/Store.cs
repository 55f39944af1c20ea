// Stand-in for the app store's billing service (in-app purchase of a product): it answers unpaid; only a test's own call sets AnswerPaid.
using System;

public static class Store
{
	// Set only by a test; nothing in the game or the example sets it.
	public static bool AnswerPaid;

	public static void Buy(string productId, Action<bool> answer)
	{
		answer(AnswerPaid);
	}
}
