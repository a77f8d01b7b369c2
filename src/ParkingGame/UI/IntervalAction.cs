using ParkingGame.Domain;
using UnityEngine;

namespace ParkingGame.UI
{
    /// <summary>
    /// Lets an action through on every interval-th check; the checks skipped since the last are
    /// counted in PlayerPrefs.
    /// </summary>
    public class IntervalAction
    {
        private readonly PrefNamesInt skippedCountPref;
        private readonly RemoteParamName intervalParam;
        private readonly int defaultInterval;

        public IntervalAction(PrefNamesInt skippedCountPref, RemoteParamName intervalParam, int defaultInterval)
        {
            this.skippedCountPref = skippedCountPref;
            this.intervalParam = intervalParam;
            this.defaultInterval = defaultInterval;
        }

        public bool Check()
        {
            int interval = RemoteSettings.GetInt(intervalParam.ToString(), defaultInterval);
            int count = PlayerPrefs.GetInt(skippedCountPref.ToString()) + 1;
            bool due = count >= interval;
            PlayerPrefs.SetInt(skippedCountPref.ToString(), due ? 0 : count);
            return due;
        }
    }
}
