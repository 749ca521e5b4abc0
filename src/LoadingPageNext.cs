/*
 * Shows a full-screen loading texture with a centered message while a level load started through
 * LoadLevel is in progress. LoadLevel raises a static flag that OnGUI checks, and OnLevelWasLoaded
 * clears it, so the overlay lasts between those two calls.
 */
using System;
using UnityEngine;

[Serializable]
public class LoadingPageNext : MonoBehaviour
{
    [NonSerialized]
    private static bool m_Loading;
    public Texture2D m_LoadingScreen;
    private Rect m_ScreenRect;
    private Rect m_LabelRect;
    private GUIStyle m_LoadingStyle;
    public string m_LoadingMessage = "Loading...";

    public virtual void Awake()
    {
        // Keeps this component alive across level loads so it is still present to receive
        // OnLevelWasLoaded and clear the flag.
        DontDestroyOnLoad(this);
        m_ScreenRect = new Rect(0, 0, Screen.width, Screen.height);
        m_LoadingStyle = new GUIStyle();
        m_LoadingStyle.normal.textColor = Color.white;
        m_LoadingStyle.fontSize = 20;
        Vector2 size = m_LoadingStyle.CalcSize(new GUIContent(m_LoadingMessage));
        float width = size.x;
        float height = size.y;
        // Centers the label with the screen size at Awake, e.g. a 100-pixel-wide label on an
        // 800-pixel screen gets x = 400 - 50 = 350; the rectangles are not recomputed later.
        float x = Screen.width / 2 - width / 2;
        float y = Screen.height / 2 - height / 2;
        m_LabelRect = new Rect(x, y, width, height);
    }

    /// <summary>
    /// Static, so callers need no reference to the instance; the flag is raised before the load
    /// begins.
    /// </summary>
    public static void LoadLevel(int levelID)
    {
        m_Loading = true;
        Application.LoadLevel(levelID);
    }

    public virtual void OnLevelWasLoaded()
    {
        m_Loading = false;
    }

    public virtual void Start() {}

    public virtual void Update() {}

    public virtual void OnGUI()
    {
        if (m_Loading)
        {
            GUI.DrawTexture(m_ScreenRect, m_LoadingScreen);
            GUI.Label(m_LabelRect, m_LoadingMessage, m_LoadingStyle);
        }
    }
}
