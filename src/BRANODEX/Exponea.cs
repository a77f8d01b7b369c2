/*
 * Forwards tracking, identification, session-number, base-cost and parameter calls to
 * ExponeaProvider through static methods, while instance methods raise static events for parameter
 * updates, readiness and successful purchases. Because the events are static, handlers see
 * notifications raised through any instance. Parameter updates first flag on the provider that a
 * parameter was set, then pass the values on.
 */
using System;
using System.Collections.Generic;

namespace BRANODEX {
    public class Exponea {

        public static event PMAction UpdateExponeaParametersEvent;
        /// <summary>
        /// The null check skips raising when nothing is subscribed; invoking a null event delegate
        /// would throw.
        /// </summary>
        public void OnUpdateExponeaParameters() {
            if (UpdateExponeaParametersEvent != null) {
                UpdateExponeaParametersEvent();
            }
        }

        public static event PMAction ExponeaReadyEvent;
        public void OnExponeaReady() {
            if (ExponeaReadyEvent != null) {
                ExponeaReadyEvent();
            }
        }

        /// <summary>
        /// Hands the four purchase strings to subscribers unchanged and in the same order.
        /// </summary>
        public void OnPurchaseSuccesfull(string iapKey, string price, string currency, string baseCost) {
            if (PurchaseSuccsefullEvent != null) {
                PurchaseSuccsefullEvent(iapKey, price, currency, baseCost);
            }
        }
        public static event PMAction<string, string, string, string> PurchaseSuccsefullEvent;

        public static void TrackEvent(string eventName) {
            ExponeaProvider.TrackEvent(eventName);
        }

        public static void TrackEvent(string eventName, Dictionary<string, object> properties) {
            ExponeaProvider.TrackEvent(eventName, properties);
        }

        public static void Identify(string playerIdentity) {
            ExponeaProvider.Identify(playerIdentity);
        }


        public static void UpdateExponeaParemeter(string paramKey, object paramValue) {
            // Both the single and batch updates set this flag before storing, so it is raised even
            // if the update itself fails.
            ExponeaProvider.AnyParametersWasSet();
            ExponeaProvider.UpdateExponeaParemeter(paramKey, paramValue);
        }

        public static void UpdateExponeaParemeters(Dictionary<string, object> exponeaParameters) {
            ExponeaProvider.AnyParametersWasSet();
            ExponeaProvider.UpdateExponeaParemeters(exponeaParameters);
        }

        public static int GetSessionNumber() {
            return ExponeaProvider.GetSessionNumber();
        }

        /// <summary>
        /// Returns an empty string instead of failing while the provider instance does not exist.
        /// </summary>
        public static string GetBaseCost(string inappKey) {
            if (ExponeaProvider.instance != null) {
                return ExponeaProvider.instance.GetBaseCost(inappKey);
            }
            return String.Empty;
        }
    }
}
