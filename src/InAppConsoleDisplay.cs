using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// A basic menu for showing the contents of the in app console.
/// </summary>
public class InAppConsoleDisplay : MonoBehaviour
{
    public int m_Margin = 0; // Margin of the console window, from Left and Right of the screen
    public int m_ButtonHeight = 40; // Height of the Console button, anchored top right
    public int m_ButtonWidth = 100; // Width of the Console button, anchored top right

    public Color m_BackgroundColor = new Color(0f,0f,0f,.75f); //Background color of the console window.

    private Vector2 m_ScrollPosition; // Scroll bar postion of the console.

    private bool m_Show = false; // Wether to show or hide the console.
    private bool m_Collapse = false; // Wether to collapse duplicate log entries

    private const int CONSOLE_WINDOW_ID = 9999;
    private const int CONSOLE_BUTTON_WINDOW_ID = 9998;

    /// <summary>
    /// The various log types (errors, warnings, info).
    /// </summary>
    /// <value>
    /// The color of the log.
    /// </value>
    private static readonly Dictionary<LogType, Color> LOG_TYPE_COLORS = new Dictionary<LogType, Color>
    {
        {LogType.Assert, Color.white},
        {LogType.Error, Color.red},
        {LogType.Exception, Color.red},
        {LogType.Log, Color.white},
        {LogType.Warning, Color.yellow},
    };

    /// <summary>
    /// List of Logs to display on console.
    /// </summary>
    private List<Log> m_Logs = new List<Log>();

    /// <summary>
    /// The Clear button label.
    /// </summary>
    private GUIContent m_ClearLabel = new GUIContent("Clear", "Clear the contents of the console.");

    /// <summary>
    /// The collapse button label.
    /// </summary>
    private GUIContent m_CollapseLabel = new GUIContent("Collapse", "Hide repeated messages.");

    private GUIStyle consoleStyle = new GUIStyle();

    /// <summary>
    /// Size and position of the console window, at the top of the screen
    /// </summary>
    private Rect m_ConsoleRect;
    private Rect m_ConsoleButtonRect;

    public void Start()
    {
        consoleStyle.normal.background = MakeTex(2, 2, m_BackgroundColor);
        // The size is fixed in Start, so screen size changes after startup are not picked up; the
        // console covers the top half of the screen.
        m_ConsoleRect = new Rect(0f, 0f, Screen.width - (m_Margin*2), Screen.height / 2);
        // Unity GUI places y = 0 at the top, so this button sits at the bottom-left corner despite
        // the field comments.
        m_ConsoleButtonRect = new Rect(0f, Screen.height - m_ButtonHeight, m_ButtonWidth, m_ButtonHeight);
    }

    /// <summary>
    /// Registers the log callback.
    /// </summary>
    public void OnEnable()
    {
        // Only one log callback can be registered this way, so enabling this replaces any other
        // handler, and disabling clears it for everyone.
        Application.RegisterLogCallback(HandleLog);
    }

    /// <summary>
    /// Unregisters the log callback.
    /// </summary>
    public void OnDisable()
    {
        Application.RegisterLogCallback(null);
    }

    /// <summary>
    /// Displays the console button and the console window
    /// </summary>
    public void OnGUI()
    {
        // The font scales with screen width, for example 1920 / 60 = 32, and it changes the shared
        // skin for every GUI button drawn afterwards.
        GUI.skin.button.fontSize = Screen.width / 60;

        if (GUI.Button(m_ConsoleButtonRect, "Console"))
        {
            m_Show = !m_Show;
        }

        if (!m_Show)
            return;

        //Show the console window
        m_ConsoleRect = GUILayout.Window(CONSOLE_WINDOW_ID, m_ConsoleRect, ConsoleWindow, "Console", consoleStyle);
    }

    /// <summary>
    /// Displays the console window.
    /// </summary>
    /// <param name="windowID">The window ID.</param>
    private void ConsoleWindow(int windowID)
    {
        // Create a scroll view to carry all the logs
        m_ScrollPosition = GUILayout.BeginScrollView(m_ScrollPosition);

        // Iterate through the logs, show them
        for (int i = 0; i < m_Logs.Count; ++i)
        {
            var log = m_Logs[i];

            if (m_Collapse)
            {
                // Collapse hides only back-to-back repeats of the same message; identical messages
                // separated by another one still show.
                var matchingLogFound = (i > 0 && log.m_Message == m_Logs[i - 1].m_Message);

                if (matchingLogFound)
                    continue;
            }

            // A log type missing from the colour table would make this lookup throw.
            GUI.contentColor = LOG_TYPE_COLORS[log.m_Type];
            GUILayout.Label(log.m_Message);
        }

        GUILayout.EndScrollView();

        // The colour is reset so the buttons below are not tinted by the last log's colour.
        GUI.contentColor = Color.white;
        GUILayout.BeginHorizontal();
        // Add a clear button
        if (GUILayout.Button(m_ClearLabel))
            m_Logs.Clear();

        // Add Collapse Toggle
        m_Collapse = GUILayout.Toggle(m_Collapse, m_CollapseLabel, GUILayout.ExpandWidth(false));
        GUILayout.EndHorizontal();
    }

    /// <summary>
    /// Records a log from the log callback.
    /// </summary>
    /// <param name="message">Message.</param>
    /// <param name="stackTrace">Trace of where the message came from.</param>
    /// <param name="type">Type of message (error, exception, warning, assert).</param>
    private void HandleLog(string message, string stackTrace, LogType type)
    {
        // The list grows without limit until Clear is pressed; the stack trace is stored but never
        // shown.
        m_Logs.Add(new Log()
        {
            m_Message = message,
            m_StackTrace = stackTrace,
            m_Type = type,
        });
    }

    private Texture2D MakeTex(int width, int height, Color col)
    {
        Color[] pix = new Color[width * height];
        for (int i = 0; i < pix.Length; i++)
            pix[i] = col;
        Texture2D result = new Texture2D(width, height);
        result.SetPixels(pix);
        result.Apply();
        return result;
    }

    /// <summary>
    /// Represents a log entry in the console.
    /// </summary>
    private struct Log
    {
        public string m_Message;
        public string m_StackTrace;
        public LogType m_Type;
    }
}
