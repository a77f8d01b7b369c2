// Stand-in of the Exponea analytics service's provider for running the game scripts here: no
// service is reached; it keeps what it is sent for a reader to see and answers base costs from
// its own catalogue, empty unless a test fills it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BRANODEX
{
    public class ExponeaProvider : MonoBehaviour
    {
        private const string SessionCountKey = "ExponeaSessionNumber";

        public static ExponeaProvider instance;

        /// <summary>
        /// Every call received, in order: the method's name and its first argument.
        /// </summary>
        public static readonly List<string> calls = new List<string>();
        public static readonly List<Dictionary<string, object>> eventProperties = new List<Dictionary<string, object>>();
        public static readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public static readonly Dictionary<string, string> baseCosts = new Dictionary<string, string>();
        public static string identity;
        public static bool anyParametersSet;

        private void Awake()
        {
            instance = this;
            PlayerPrefs.SetInt(SessionCountKey, PlayerPrefs.GetInt(SessionCountKey) + 1);
        }

        public static void TrackEvent(string eventName)
        {
            TrackEvent(eventName, null);
        }

        public static void TrackEvent(string eventName, Dictionary<string, object> properties)
        {
            calls.Add("TrackEvent " + eventName);
            eventProperties.Add(properties);
        }

        public static void Identify(string playerIdentity)
        {
            calls.Add("Identify " + playerIdentity);
            identity = playerIdentity;
        }

        public static void AnyParametersWasSet()
        {
            calls.Add("AnyParametersWasSet");
            anyParametersSet = true;
        }

        public static void UpdateExponeaParemeter(string paramKey, object paramValue)
        {
            calls.Add("UpdateExponeaParemeter " + paramKey);
            parameters[paramKey] = paramValue;
        }

        public static void UpdateExponeaParemeters(Dictionary<string, object> exponeaParameters)
        {
            calls.Add("UpdateExponeaParemeters");
            foreach (KeyValuePair<string, object> parameter in exponeaParameters)
            {
                parameters[parameter.Key] = parameter.Value;
            }
        }

        public static int GetSessionNumber()
        {
            return PlayerPrefs.GetInt(SessionCountKey);
        }

        public string GetBaseCost(string inappKey)
        {
            string cost;
            return baseCosts.TryGetValue(inappKey, out cost) ? cost : String.Empty;
        }
    }
}
