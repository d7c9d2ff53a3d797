// Stand-in for the Firebase Analytics SDK (analytics: plain, see README): each call is written to
// the log; nothing is sent.
using System.Linq;
using UnityEngine;

namespace Firebase.Analytics
{
    public class Parameter
    {
        readonly string m_Name;
        readonly object m_Value;

        public Parameter(string parameterName, string parameterValue) { m_Name = parameterName; m_Value = parameterValue; }
        public Parameter(string parameterName, long parameterValue) { m_Name = parameterName; m_Value = parameterValue; }
        public Parameter(string parameterName, double parameterValue) { m_Name = parameterName; m_Value = parameterValue; }

        public override string ToString() { return m_Name + "=" + m_Value; }
    }

    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name, params Parameter[] parameters)
        {
            Debug.Log("Firebase LogEvent " + name + " {" + string.Join(", ", (parameters ?? new Parameter[0]).Select(p => p == null ? "null" : p.ToString())) + "}");
        }

        public static void SetUserProperty(string name, string property) { Debug.Log("Firebase SetUserProperty " + name + "=" + property); }
        public static void SetAnalyticsCollectionEnabled(bool enabled) { Debug.Log("Firebase SetAnalyticsCollectionEnabled " + enabled); }
        /// <summary>
        /// ResetAnalyticsData only writes a log line here, while Firebase Analytics clears the
        /// app's analytics data on the device and resets its app instance id.
        /// </summary>
        public static void ResetAnalyticsData() { Debug.Log("Firebase ResetAnalyticsData"); }
    }
}
