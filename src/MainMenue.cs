/*
 * Main menu that draws a background and buttons with immediate-mode GUI and keeps music and sound
 * settings in PlayerPrefs as the strings "True" and "False". Start normalizes both keys, Update
 * mirrors them every frame onto the music and sound objects, and OnGUI flips the music key when
 * its button is clicked, so the change reaches the object on the next Update. The play and
 * continue buttons load levels through LoadingPageNext.LoadLevel.
 */
using System;
using UnityEngine;

[Serializable]
public class MainMenue : MonoBehaviour
{
    public GameObject music;
    public GameObject sound;
    public Texture play;
    public Texture Continoue;
    public Texture more;
    public Texture quit;
    public Texture musicOnText;
    public Texture musicOffText;
    public Texture bg;
    public Texture texSoundOn;
    public Texture texSoundOff;
    Rect m_MenuArea = new Rect();
    float m_SpaceBetweenButtons = 50f;
    public int m_NumberOfButtons = 4;
    public float SW = Screen.width;
    public float SH = Screen.height;
    public GUISkin mySkin;

    public virtual void Start()
    {
        // Any stored value other than "False", including a missing key, is rewritten as "True", so
        // music starts on by default.
        if (PlayerPrefs.GetString("MusicOn") == "False")
        {
            PlayerPrefs.SetString("MusicOn", "False");
            PlayerPrefs.Save();
        }
        else
        {
            PlayerPrefs.SetString("MusicOn", "True");
            PlayerPrefs.Save();
        }
        // Same normalization for the sound key; no button in OnGUI changes this one.
        if (PlayerPrefs.GetString("SoundOn") == "False")
        {
            PlayerPrefs.SetString("SoundOn", "False");
            PlayerPrefs.Save();
        }
        else
        {
            PlayerPrefs.SetString("SoundOn", "True");
            PlayerPrefs.Save();
        }
    }

    public virtual void Update()
    {
        // Two separate checks rather than an else: a value that is neither string leaves the
        // object as it was.
        if (PlayerPrefs.GetString("MusicOn") == "True")
        {
            music.gameObject.SetActive(true);
        }
        if (PlayerPrefs.GetString("MusicOn") == "False")
        {
            music.gameObject.SetActive(false);
        }
        if (PlayerPrefs.GetString("SoundOn") == "True")
        {
            sound.gameObject.SetActive(true);
        }
        if (PlayerPrefs.GetString("SoundOn") == "False")
        {
            sound.gameObject.SetActive(false);
        }
    }

    public virtual void OnGUI()
    {
        GUI.skin = mySkin;
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), bg);
        if (PlayerPrefs.GetString("MusicOn") == "True")
        {
            // Button rects scale with the screen; on 1280x720 the music button sits at (128, 540)
            // and measures 128 by 120. Screen.width / 10 is integer division, so fractions are
            // dropped.
            if (GUI.Button(new Rect(Screen.width / 10, Screen.height - Screen.height / 4, Screen.width / 10, Screen.height / 6), musicOnText, mySkin.customStyles[0]))
            {
                PlayerPrefs.SetString("MusicOn", "False");
                PlayerPrefs.Save();
            }
        }
        else if (GUI.Button(new Rect(Screen.width / 10, Screen.height - Screen.height / 4, Screen.width / 10, Screen.height / 6), musicOffText, mySkin.customStyles[0]))
        {
            PlayerPrefs.SetString("MusicOn", "True");
            PlayerPrefs.Save();
        }
        // On 1280x720 the play button is at x = 640 + 320 = 960, y = 720 / 2.7 ≈ 266.7, size 213
        // by 90.
        if (GUI.Button(new Rect(Screen.width / 2 + Screen.width / 4, Screen.height / 2.7f, Screen.width / 6, Screen.height / 8), play, mySkin.customStyles[0]))
        {
            LeadboltAd.loadDisplayAd();
            LoadingPageNext.LoadLevel(1);
        }
        if (GUI.Button(new Rect(Screen.width / 2 + Screen.width / 4, Screen.height / 2, Screen.width / 6, Screen.height / 8), Continoue, mySkin.customStyles[0]))
        {
            // Saved level 0, 1 or 2 loads scene 1, 2 or 3; any other value, such as 3, loads
            // nothing.
            if (PlayerPrefs.GetInt("level") == 0)
            {
                LoadingPageNext.LoadLevel(1);
            }
            else if (PlayerPrefs.GetInt("level") == 1)
            {
                LoadingPageNext.LoadLevel(2);
            }
            else if (PlayerPrefs.GetInt("level") == 2)
            {
                LoadingPageNext.LoadLevel(3);
            }
        }
        if (GUI.Button(new Rect(Screen.width / 2 + Screen.width / 4, Screen.height / 2 + Screen.height / 7.5f, Screen.width / 6, Screen.height / 8), more, mySkin.customStyles[0]))
        {
            // Opens an external store search page through the platform's URL handler.
            Application.OpenURL("https://play.google.com/store/search?q=draneren&c=apps&hl=en");
        }
        if (GUI.Button(new Rect(Screen.width / 2 + Screen.width / 4, Screen.height / 2 + Screen.height / 3.8f, Screen.width / 6, Screen.height / 8), quit, mySkin.customStyles[0]))
        {
            Application.Quit();
        }
    }
}
