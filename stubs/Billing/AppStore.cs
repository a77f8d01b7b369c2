// Stand-in of the app store's billing service for running the game scripts here: no store is
// reached and nothing is paid, so every purchase answers unpaid. Only a test can make it answer
// paid (answerPaid is internal, seen by the test assembly alone).
using System;

namespace Billing
{
    public static class AppStore
    {
        internal static bool answerPaid;

        /// <summary>
        /// Calls back with whether the product was paid for.
        /// </summary>
        public static void Purchase(string productId, Action<bool> callback)
        {
            callback(answerPaid);
        }
    }
}
