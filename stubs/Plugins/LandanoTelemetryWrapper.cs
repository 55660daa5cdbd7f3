// Stand-in for the analytics service wrapper: no analytics here; each event that arrives is written to the log and kept in LoggedEvents.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Each event becomes one line, e.g. "LogEvent Store {result=OK, location=Garden}" or
/// "EndTimedEvent Timer.CandyTree (12.5 s)", written with Debug.Log and added to LoggedEvents.
/// </summary>
public class LandanoTelemetryWrapper
{
    private const int MAX_LOGGED_EVENTS = 200;

    /// <summary>
    /// The last events that arrived, oldest first (at most MAX_LOGGED_EVENTS). Tests may clear it.
    /// </summary>
    public static readonly List<string> LoggedEvents = new List<string>();

    // Start time (Time.time) of the timed events running, by name.
    private static readonly Dictionary<string, float> s_TimedEventStarts = new Dictionary<string, float>();

    public static void LogEvent(string eventName, Dictionary<string, string> parameters)
    {
        Record("LogEvent " + eventName + FormatParameters(parameters));
    }

    public static void StartTimedEvent(string eventName, Dictionary<string, string> parameters)
    {
        // Starting it again restarts the timer.
        s_TimedEventStarts[eventName] = Time.time;
        Record("StartTimedEvent " + eventName + FormatParameters(parameters));
    }

    /// <summary>
    /// Ends a timed event with its duration; an event not started is logged without one.
    /// </summary>
    public static void EndTimedEvent(string eventName, Dictionary<string, string> parameters)
    {
        string duration = " (not started)";
        float startTime;
        if (s_TimedEventStarts.TryGetValue(eventName, out startTime))
        {
            s_TimedEventStarts.Remove(eventName);
            duration = " (" + (Time.time - startTime) + " s)";
        }
        Record("EndTimedEvent " + eventName + FormatParameters(parameters) + duration);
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
        if (LoggedEvents.Count > MAX_LOGGED_EVENTS)
        {
            LoggedEvents.RemoveAt(0);
        }
        Debug.Log("Telemetry: " + line);
    }
}
