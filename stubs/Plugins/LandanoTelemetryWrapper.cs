// Stand-in for the analytics service wrapper: no analytics here; each event that arrives is written to the log and kept in LoggedEvents.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Each event becomes one line, e.g. "LogEvent Store {result=OK, location=Garden}", written with
/// Debug.Log and added to LoggedEvents.
/// </summary>
public class LandanoTelemetryWrapper
{
    /// <summary>
    /// The events that arrived, oldest first. Tests may clear it.
    /// </summary>
    public static readonly List<string> LoggedEvents = new List<string>();

    public static void LogEvent(string eventName, Dictionary<string, string> parameters)
    {
        Record("LogEvent " + eventName + FormatParameters(parameters));
    }

    public static void StartTimedEvent(string eventName, Dictionary<string, string> parameters)
    {
        Record("StartTimedEvent " + eventName + FormatParameters(parameters));
    }

    public static void EndTimedEvent(string eventName, Dictionary<string, string> parameters)
    {
        Record("EndTimedEvent " + eventName + FormatParameters(parameters));
    }

    private static string FormatParameters(Dictionary<string, string> parameters)
    {
        if (parameters == null || parameters.Count == 0)
        {
            return string.Empty;
        }

        StringBuilder text = new StringBuilder(" {");
        bool isFirst = true;
        foreach (KeyValuePair<string, string> parameter in parameters)
        {
            if (!isFirst)
            {
                text.Append(", ");
            }
            text.Append(parameter.Key).Append('=').Append(parameter.Value);
            isFirst = false;
        }
        return text.Append('}').ToString();
    }

    private static void Record(string line)
    {
        LoggedEvents.Add(line);
        Debug.Log("Telemetry: " + line);
    }
}
