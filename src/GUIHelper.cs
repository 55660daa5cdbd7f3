/*
 * Lays out fixed-size buttons in a 1024x768 reference space. Awake keeps a single instance,
 * records the ratio of the real screen to that space, and places the toggle button at its
 * configured anchor. The static helpers turn an anchor plus whole-button offsets into a rectangle.
 */
using System;
using UnityEngine;

public class GUIHelper : MonoBehaviour
{
    const float SCREEN_WIDTH = 1024.0f;
    const float SCREEN_HEIGHT = 768.0f;
    
    const float BUTTON_W = 100.0f;
    const float BUTTON_H = 50.0f;
    const float SPACER = 10.0f;

    private static Vector3 m_GuiScale;

    private static bool m_IsDebugOn;

    static public System.Action OnDrawGUI = null;
    [SerializeField]
    protected bool m_ShowButton = true;

    public static eAnchor ToggleButtonAnchor { get; set; }

    [SerializeField]
    protected eAnchor m_ToggleButtonAnchor = eAnchor.BottomLeft;

    Rect  m_MainButtonRect;
    private static GUIHelper m_Instance;

    protected virtual void Awake()
    {
        if (m_Instance != null)
        {
            // Only the first instance survives; later copies destroy their GameObject and stop
            // here.
            Destroy(gameObject);
            return;
        }
        else
        {
            m_Instance = this;
        }

        // For example, a 2048x1536 screen gives a scale of 2 on both axes.
        m_GuiScale.x = Screen.width / SCREEN_WIDTH;
        m_GuiScale.y = Screen.height / SCREEN_HEIGHT;
        m_GuiScale.z = 1;

        m_MainButtonRect = GetAnchor(m_ToggleButtonAnchor);
        ToggleButtonAnchor = m_ToggleButtonAnchor;
    }

    public static Rect GetButtonRect(eAnchor anchor, int offsetX = 0, int offsetY = 0)
    {
        return GetButtonOffset(GetAnchor(anchor), offsetX, offsetY);
    }

    public static Rect GetButtonOffset(Rect rect, int x, int y)
    {
        // Each step moves one button plus one spacer, so x = 2 shifts the rectangle right by 220.
        rect.x += (float)x*BUTTON_W + SPACER*(float)x;
        rect.y += (float)y*BUTTON_H + SPACER*(float)y;
        return rect;
    }

    private static Vector2 GetButtonVector()
    {
        return (new Vector2(BUTTON_W, BUTTON_H));
    }

    private static Rect GetAnchor(eAnchor anchor)
    {
        // Left wins over Right and Top over Bottom, and with neither flag the button is centered
        // on that axis. BottomLeft gives (10, 708).
        float x = ((anchor & eAnchor.Left) == eAnchor.Left) ? SPACER : ((anchor & eAnchor.Right) == eAnchor.Right) ? SCREEN_WIDTH - (BUTTON_W + SPACER) : SCREEN_WIDTH / 2 - BUTTON_W / 2;
        float y = ((anchor & eAnchor.Top) == eAnchor.Top) ? SPACER : ((anchor & eAnchor.Bottom) == eAnchor.Bottom) ? SCREEN_HEIGHT - (BUTTON_H + SPACER ): SCREEN_HEIGHT / 2 - BUTTON_H / 2;

        return (new Rect(new Vector2(x,y), GetButtonVector()));
    }
}
