/*
 * Captures every message Unity logs after Awake and shows it in an IMGUI window across the top
 * quarter of the screen. HandleLog appends each message to a list. On each GUI pass, OnGUI
 * restyles the skin and draws the window, whose callback lists the logs in a scroll view and then
 * a toolbar. An error or exception reopens the window after Close. OnDestroy unsubscribes so the
 * static log event stops calling a destroyed component.
 */
using System.Collections.Generic;
using UnityEngine;

public class LogToScreen : MonoBehaviour
{
    /// <summary>
    /// Static, so it is shared by all instances. Awake recomputes it because this initializer runs
    /// only once per domain.
    /// </summary>
    private static Rect windowRect = new Rect(0, 0, Screen.width, Screen.height / 4);
    private static readonly GUIContent clearLabel = new GUIContent("Clear", "Clear the contents of the console.");
    private static readonly GUIContent collapseLabel = new GUIContent("Collapse", "Hide repeated messages.");
    private static readonly GUIContent closeLabel = new GUIContent("Close", "Hide Consolo.");
    /// <summary>
    /// Has a key for each of the five LogType values, so the colour lookup in DrawLogsList finds
    /// every message type.
    /// </summary>
    private Dictionary<LogType, Color> logTypeColors = new Dictionary<LogType, Color>
    {
        { LogType.Assert, Color.white },
        { LogType.Error, Color.red },
        { LogType.Exception, Color.red },
        { LogType.Log, Color.white },
        { LogType.Warning, Color.yellow }
    };
    private List<Log> logs = new List<Log>();
    private Vector2 scrollPosition;

    private bool collapse;

    public bool m_DrawWindow;

    public LogToScreen()
    {
        // The window is visible from the start, so messages show without any error first.
        m_DrawWindow = true;
    }

    private void Awake()
    {
        Application.logMessageReceived += HandleLog;
        // Full width and a quarter of the height, e.g. a 1080x1920 screen gives a 1080x480
        // rectangle at the top left.
        windowRect = new Rect(0, 0, Screen.width, Screen.height / 4);
    }

    private void OnDestroy()
    {
        Application.logMessageReceived -= HandleLog;
    }


    private void OnGUI()
    {
        // These writes change the shared GUI.skin, so they also affect any other OnGUI drawing
        // that runs after this.
        GUI.skin.label.fontSize = 30;
        GUI.skin.toggle.fontSize = GUI.skin.button.fontSize = 40;
        GUI.skin.verticalScrollbar.fixedWidth = GUI.skin.horizontalScrollbar.fixedHeight = GUI.skin.verticalScrollbarThumb.fixedWidth = GUI.skin.horizontalScrollbarThumb.fixedHeight = 50;
        GUI.skin.toggle.fixedWidth = 200;
        if (m_DrawWindow)
        {
            // The returned rectangle is stored so that a drag of the window lasts into the next
            // frame; id 1 must not clash with other windows.
            windowRect = GUILayout.Window(1, windowRect, DrawConsoleWindow, "Console");
        }
    }

    void DrawConsoleWindow(int windowID)
    {
        DrawLogsList();
        DrawToolbar();
    }

    private void DrawLogsList()
    {
        // The position is kept in a field because IMGUI forgets it between frames.
        scrollPosition = GUILayout.BeginScrollView(scrollPosition);

        for (int i = 0; i < logs.Count; i++)
        {
            Log log = logs[i];
            //如果collapse勾选， 则如果当前一条日志和上一条日志相同，则忽略。
            if (collapse && i > 0)
            {
                string previousMessage = logs[i - 1].message;

                // Only consecutive equal messages are hidden, and type is ignored: A, A, B, A
                // shows as A, B, A.
                if (log.message == previousMessage)
                {
                  continue;
                }
            }

            // The colour is set on the shared label style before each label, so every line takes
            // its own colour.
            GUI.skin.label.normal.textColor = logTypeColors[log.type];
            // Only exceptions show their stack trace, under the message.
            if (log.type == LogType.Exception)
                GUILayout.Label(log.message + "\n" + log.stackTrace);
            else
                GUILayout.Label(log.message);
        }

        GUILayout.EndScrollView();
    }

    private void DrawToolbar()
    {
        GUILayout.BeginHorizontal();

        if (GUILayout.Button(clearLabel))
        {
            logs.Clear();
        }
       
        if (GUILayout.Button(closeLabel))
        {
            m_DrawWindow = false;
        }

        // Toggle returns the new state, which must be stored or the click is lost.
        collapse = GUILayout.Toggle(collapse, collapseLabel);

        GUILayout.EndHorizontal();
    }

    void HandleLog(string message, string stackTrace, LogType type)
    {
        // A hidden window reopens only for Error or Exception, while messages of every type are
        // still stored.
        if(!m_DrawWindow)
        {
            m_DrawWindow = (type == LogType.Exception || type == LogType.Error);
        }

        logs.Add(new Log()
        {
            message = message,
            stackTrace = stackTrace,
            type = type,
        });
    }

    struct Log
    {
        public string message;
        public string stackTrace;
        public LogType type;
    }
}
