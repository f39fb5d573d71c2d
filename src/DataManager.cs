/*
 * Loads the saved user preferences when the object awakes and writes them back when the
 * application quits. Awake first resets the static userEnvData to the class defaults. It then
 * overlays the PlayerPrefs copy, range-checks it, and pushes the values into GameManager,
 * ColorManager, ButtonDark and CommonData. On quit the current values are read back from those
 * same fields and saved as one JSON line. Awake runs before Start for scene objects, so the shared
 * fields hold the saved values before scripts start.
 */
using System.IO;
using System.Text;
using UnityEngine;

public class DataManager : MonoBehaviour
{
    static CommonData.UserEnvData userEnvData = new CommonData.UserEnvData();
    static string keyName = "UserEnvData";

    void Awake()
    {
        SetDefaultData();
        LoadData();
        SetData();
    }

    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void SetDefaultData()
    {
        // A fresh instance supplies the defaults declared in CommonData.UserEnvData. Editing those
        // declarations therefore changes both this reset and the fallbacks in CheckData.
        CommonData.UserEnvData default_userEnvData = new CommonData.UserEnvData();
        userEnvData.PanelSize = default_userEnvData.PanelSize;
        userEnvData.PanelLayout = default_userEnvData.PanelLayout;
        userEnvData.PanelColor = default_userEnvData.PanelColor;
        userEnvData.IsDarkMode = default_userEnvData.IsDarkMode;
        userEnvData.SoundLevel = default_userEnvData.SoundLevel;
    }

    void OnApplicationQuit()
    {
        SaveData(new CommonData.UserEnvData
        {
            PanelSize = GameManager.panelSize,
            PanelLayout = GameManager.panelLayout,
            PanelColor = ColorManager.pColorId,
            IsDarkMode = ButtonDark.IsDark,
            SoundLevel = CommonData.SoundLevel
        });
    }

    void SetData()
    {
        GameManager.panelSize = userEnvData.PanelSize;
        GameManager.panelLayout = userEnvData.PanelLayout;
        ColorManager.pColorId = userEnvData.PanelColor;
        ButtonDark.IsDark = userEnvData.IsDarkMode;
        CommonData.SoundLevel = userEnvData.SoundLevel;
    }


    internal static void SaveData(CommonData.UserEnvData userEnvData)
    {
        StringBuilder sb = new StringBuilder();

        string json = JsonUtility.ToJson(userEnvData);
        sb.AppendLine(json);

        PlayerPrefs.SetString(keyName, sb.ToString());
        PlayerPrefs.Save();
    }

    private void LoadData()
    {
        if (PlayerPrefs.HasKey(keyName))
        {
            using (StringReader st = new StringReader(PlayerPrefs.GetString(keyName)))
            {
                string line;
                // Only one line is ever written, but if several were present the last one would
                // win.
                while ((line = st.ReadLine()) != null)
                {
                    var loadedData = JsonUtility.FromJson<CommonData.UserEnvData>(line);
                    userEnvData.PanelSize = loadedData.PanelSize;
                    userEnvData.PanelLayout = loadedData.PanelLayout;
                    userEnvData.PanelColor = loadedData.PanelColor;
                    userEnvData.IsDarkMode = loadedData.IsDarkMode;
                    userEnvData.SoundLevel = loadedData.SoundLevel;
                }
            }

            // Runs only when saved data exists; the defaults set in Awake need no check.
            CheckData();
        }
    }

    private void CheckData()
    {
        CommonData.UserEnvData default_userEnvData = new CommonData.UserEnvData();

        // A size outside 3 to 8 reverts to the default, so a stored 9 becomes 4.
        if ((userEnvData.PanelSize < 3) | (userEnvData.PanelSize > 8))
        {
            userEnvData.PanelSize = default_userEnvData.PanelSize;
        }

        // A layout above 5, a color above 5 or a sound level above 2 reverts to its default of 0,
        // 0 or 2. This matches the six layouts, the six colors and the three sound levels.
        if (userEnvData.PanelLayout > 5)
        {
            userEnvData.PanelLayout = default_userEnvData.PanelLayout;
        }

        if (userEnvData.PanelColor > 5)
        {
            userEnvData.PanelColor = default_userEnvData.PanelColor;
        }

        if (userEnvData.SoundLevel > 2)
        {
            userEnvData.SoundLevel = default_userEnvData.SoundLevel;
        }
    }
}
