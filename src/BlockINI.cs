/*
 * Loads user settings from an INI file under StreamingAssets when the scene starts. It applies
 * them to the settings panel, sound, outline, camera background and block colour, and keeps a
 * three-slot recent-files list plus an autosave entry in that same file. While enabled, the
 * component registers itself as the static instance. Start then calls InitINI, which either
 * applies every parsed value and refreshes the recent buttons, or, when parsing fails, writes a
 * full set of defaults and saves. SetValue, OpenRecent and CheckUpOpenRecent change the IniFile
 * held in m_Ini and save it straight away, so InitINI or InitINICopy must run before any of them.
 */
using Newtonsoft.Json;
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UIManagementConstants;

public class BlockINI : MonoBehaviour
{
    /// <summary>
    /// Receives every loaded value: toggles, speeds, quality, colour row and camera colour UI.
    /// </summary>
    public Settings settings;

    /// <summary>
    /// Each of these three containers, plus AutoSave, must hold an OpenRecentBtn somewhere below
    /// it; otherwise GetComponentInChildren returns null and UpdateOpenRecentBtn throws.
    /// </summary>
    public GameObject OpenRecent1;
    public GameObject OpenRecent2;
    public GameObject OpenRecent3;
    public GameObject AutoSave;
    public GameObject Example0;
    public GameObject Example1;
    public GameObject Example2;
    /// <summary>
    /// Template cloned once per example JSON file; the clones are activated and parented under
    /// ExampleContent.
    /// </summary>
    public GameObject ExampleTemp;

    public GameObject ExampleContent;

    /// <summary>
    /// Colour table data, loaded into a new ColorTable each time the Type key is applied.
    /// </summary>
    public TextAsset Csv;

    /// <summary>
    /// Created by InitINI or InitINICopy, and null until one of them runs, so every other instance
    /// method depends on that call having happened.
    /// </summary>
    private IniFile m_Ini;
    /// <summary>
    /// Set in OnEnable and cleared in OnDisable, so Instance is null while the component is
    /// disabled.
    /// </summary>
    static BlockINI m_Instance;

    public static BlockINI Instance{
        get {
            return m_Instance;
        }
    }

    private void Start()
    {
        // Settings are loaded before the example list is built; OnEnable has already set the
        // instance by the time Start runs.
        InitINI();   
        InitExampleUI();
    }

    private void OnEnable()
    {
        m_Instance = this;
    }

    private void OnDisable()
    {
        m_Instance = null;
    }

    public void InitINI()
    {
        m_Ini = new IniFile(Application.streamingAssetsPath + "/size1000-height1000.ini");

        if (m_Ini.ParseIni())
        {
            string sSound = m_Ini.GetString("Main", "Sound","On");
            // The toggle's isOn is the opposite of the sound state: a value of On (or empty)
            // leaves the toggle off and enables sound.
            if (sSound == "On" || sSound == "")
            {
                settings.SoundBtn.isOn = false;
                SoundController.IsSound = true;
            }
            else
            {
                settings.SoundBtn.isOn = true;
                SoundController.IsSound = false;
            }

            string sOutline = m_Ini.GetString("Main", "Outline", "On");
            // Only the enabled case is handled here; any other value leaves the outline toggle and
            // outline visibility as they already are.
            if (sOutline == "On" || sOutline == "")
            {
                settings.OutlineBtn.isOn = true;
                Command.CmdSetOutlineVisible(true);
            }
           
            string sWheelSpeed = m_Ini.GetString("Main", "nWheelSpeed", "10");
            string sTranslationSpeed = m_Ini.GetString("Main", "bTranslationSpeed", "0.7");

            float nWheelSpeed;
            // Invariant culture makes "0.7" read as 0.7 even under a locale that uses a decimal
            // comma; a value that fails to parse leaves the current speed untouched.
            if (float.TryParse(sWheelSpeed, NumberStyles.Float, CultureInfo.InvariantCulture, out nWheelSpeed))
            {
                settings.SetWheelSpeed(nWheelSpeed);
            }

            float nTranslationSpeed;
            if (float.TryParse(sTranslationSpeed, NumberStyles.Float, CultureInfo.InvariantCulture, out nTranslationSpeed))
            {
                settings.SetTranslationSpeed(nTranslationSpeed);
            }

            int nQuality = 1;
            string sQuality = m_Ini.GetString("Main", "Quality", "1");
            if (int.TryParse(sQuality, out nQuality))
            {
                Command.CmdSetQuality(nQuality);
                settings.GraphicsSettings.value = nQuality;
            }

            int id = 2;
            string sType = m_Ini.GetString("Main", "Type", "2");

            // The parsed number is only a validity check; the lookup uses the original string.
            // With the first-run default "-1", the row is applied only if the table has an ID of
            // "-1", and a missing row changes nothing.
            if (int.TryParse(sType, out id))
            {
                ColorTable csv = new ColorTable();
                csv.Load(Csv);
                ColorTable.Row row = csv.Find_ID(sType);
                if (row != null)
                {
                    settings.ColorRow = row;
                    Command.CmdBlockSelectColor(row.ID);
                    BlockUI.Instance.ChangeBlockColor();
                }
            }
            // The fallback is the hex form of the colour below: 0.22, 0.65, 0.74 and 1 times 255
            // round to 56, 166, 189 and 255, giving "38A6BDFF".
            string sColor = m_Ini.GetString("Main", "color", ColorToHex(new Color(0.22f, 0.65f, 0.74f, 1f)));
            Color color = HexToColor(sColor);

            Camera.main.backgroundColor = color ;

            settings.SetCameraColorUI(color);
            // The recent list is compacted and saved before the buttons read it, so they show only
            // paths that still exist.
            CheckUpOpenRecent();
            UpdateOpenRecentBtn();
        }
        else
        {
            // A failed parse writes every key with its default and saves, but applies nothing to
            // the UI during this run.
            m_Ini.AddString("Main", "Save", "");
            m_Ini.AddString("Main", "Sound", "On");
            m_Ini.AddString("Main", "Outline", "On");
            m_Ini.AddString("Main", "nWheelSpeed", "10");
            m_Ini.AddString("Main", "bTranslationSpeed", "0.7");
            m_Ini.AddString("Main", "Quality", "1");
            m_Ini.AddString("Main", "Type", "-1");
            m_Ini.AddString("Main", "color", "38A5BCFF");
            m_Ini.AddString("Main", "jSave1", "");
            m_Ini.AddString("Main", "jSave2", "");
            m_Ini.AddString("Main", "jSave3", "");
            // The autosave value is a relative segment; UpdateOpenRecentBtn prefixes it with the
            // StreamingAssets path.
            m_Ini.AddString("Main", "jAutoSave", StringConstants.temp + StringConstants.AutoSave);
            m_Ini.AddString("Main", "jSave1Path", "");
            m_Ini.AddString("Main", "jSave2Path", "");
            m_Ini.AddString("Main", "jSave3Path", "");
            m_Ini.AddString("Main", "jAutoSavePath", "");
            m_Ini.AddString("Main", "s1Save", "");
            m_Ini.AddString("Main", "s2Save", "");
            m_Ini.AddString("Main", "s3Save", "");
            m_Ini.AddString("Main", "s4Save", "");
            m_Ini.SaveIni();
        }

    }
    

    /// <summary>
    /// Each call saves the whole file, so a batch of N changes writes the file N times.
    /// </summary>
    public void SetValue(string section,string key,string value)
    {
        m_Ini.SetString(section, key, value);
        m_Ini.SaveIni();
    }

    public void OpenRecent(string filePath)
    {
        // A path already in a slot, or equal to the autosave entry, is left where it is and
        // nothing is saved.
        if(filePath == m_Ini.GetString("Main", "jSave1", "")
            || filePath == m_Ini.GetString("Main", "jSave2", "")
            || filePath == m_Ini.GetString("Main", "jSave3", "")
            || filePath == m_Ini.GetString("Main", "jAutoSave", ""))
        {
            return;
        }

        // Compacting first removes vanished files, so the shift below pushes out the oldest entry
        // that still exists.
        CheckUpOpenRecent();

        // The order matters: slot 3 copies slot 2 before slot 2 is overwritten. Example: slots A,
        // B, C and new path D give D, A, B, and C is dropped.
        m_Ini.SetString("Main", "jSave3", m_Ini.GetString("Main", "jSave2", ""));
        m_Ini.SetString("Main", "jSave3Path", m_Ini.GetString("Main", "jSave2Path", ""));
        m_Ini.SetString("Main", "jSave2", m_Ini.GetString("Main", "jSave1", ""));
        m_Ini.SetString("Main", "jSave2Path", m_Ini.GetString("Main", "jSave1Path", ""));
        m_Ini.SetString("Main", "jSave1", filePath);
        m_Ini.SaveIni();

        UpdateOpenRecentBtn();
    }

    /// <summary>
    /// The third argument is handed to IniFile.GetString as the fallback value.
    /// </summary>
    public string GetValue(string section,string key,string value)
    {
        return m_Ini.GetString(section, key, value);
    }

    public void CheckUpOpenRecent()
    {
        // Slots with no existing file end up as the literal text "null", not an empty string.
        string[] array = { "null", "null", "null" };
        int nIndex = 0;
        // Existing paths keep their order and move to the front. Example: missing, A, B becomes A,
        // B, "null".
        for(int i=1;i<=3;i++)
        {
            string path = m_Ini.GetString("Main", "jSave" + i, "");
            if (File.Exists(path))
            {
                array[nIndex] = path;
                nIndex++;
            }
        }

        // Only the jSaveN keys are rewritten here; the matching jSaveNPath keys are left as they
        // are.
        for(int i=0;i<3;i++)
        {
            m_Ini.SetString("Main", "jSave" + (i + 1), array[i]);

        }
        m_Ini.SaveIni();
    }

    public void UpdateOpenRecentBtn()
    {
        OpenRecentBtn openRecentBtn1 = OpenRecent1.GetComponentInChildren<OpenRecentBtn>();
        OpenRecentBtn openRecentBtn2 = OpenRecent2.GetComponentInChildren<OpenRecentBtn>();
        OpenRecentBtn openRecentBtn3 = OpenRecent3.GetComponentInChildren<OpenRecentBtn>();
        OpenRecentBtn autoSaveBtn = AutoSave.GetComponentInChildren<OpenRecentBtn>();

        openRecentBtn1.Init(m_Ini.GetString("Main", "jSave1", ""));
        openRecentBtn2.Init(m_Ini.GetString("Main", "jSave2", ""));
        openRecentBtn3.Init(m_Ini.GetString("Main", "jSave3", ""));
        // Unlike the three recent slots, the autosave entry is stored relative to StreamingAssets
        // and joined to that path here.
        autoSaveBtn.Init(Application.streamingAssetsPath + m_Ini.GetString("Main", "jAutoSave", ""));
    }

    public void InitExampleUI()
    {
        string path = Application.streamingAssetsPath + "/example";

        DirectoryInfo dir = new DirectoryInfo(path);

        // The search includes subfolders, and a missing example folder makes GetFiles throw
        // DirectoryNotFoundException.
        FileInfo[] files = dir.GetFiles("*.json", SearchOption.AllDirectories);

        for(int i=0;i<files.Length;i++)
        {
            GameObject go = Instantiate(ExampleTemp);
            go.SetActive(true);
            go.name = "Example" + i;

            // SetParent keeps the world scale by default, so the local scale is reset to 1
            // afterwards to match the parent's scale.
            go.transform.SetParent(ExampleContent.transform);
            go.transform.localScale = new Vector3(1, 1, 1);
            OpenRecentBtn openRecentBtn = go.GetComponentInChildren<OpenRecentBtn>();

            openRecentBtn.Init(files[i].FullName);
        }
    }

    /// <summary>
    /// Each channel is clamped to 0–1 by the colour's own range, scaled to 0–255 and written as two
    /// uppercase hex digits in RGBA order.
    /// </summary>
    public static string ColorToHex(Color color)
    {
        int r = Mathf.RoundToInt(color.r * 255);
        int g = Mathf.RoundToInt(color.g * 255);
        int b = Mathf.RoundToInt(color.b * 255);
        int a = Mathf.RoundToInt(color.a * 255);

        string hex = string.Format("{0:X2}{1:X2}{2:X2}{3:X2}", r, g, b, a);
        return hex;
    }

    /// <summary>
    /// Expects at least eight hex digits in RRGGBBAA order; shorter text throws
    /// ArgumentOutOfRangeException and non-hex text throws FormatException. Example: "38A5BCFF"
    /// gives 56/255, 165/255, 188/255 and 1.
    /// </summary>
    public static Color HexToColor(string hex)
    {
        byte r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
        byte a = byte.Parse(hex.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);

        float rF = r / 255f;
        float gF = g / 255f;
        float bF = b / 255f;
        float aF = a / 255f;

        return new Color(rF, gF, bF, aF);
    }

    #region Ini翻译

    public void InitINICopy()
    {
        // Reads a different file from InitINI and passes an extra flag whose meaning lies in
        // IniFile.
        m_Ini = new IniFile(Application.streamingAssetsPath + "/newsetting.ini", true);

        if (m_Ini.ParseIni())
        {
            string sSound = m_Ini.GetString("Main", "Sound", "On");
            // Only the sound-on case is handled here, so any other value leaves the toggle and the
            // sound state unchanged.
            if (sSound == "On" || sSound == "")
            {
                settings.SoundBtn.isOn = false;
                SoundController.IsSound = true;
            }

            string sOutline = m_Ini.GetString("Main", "Outline", "On");
            if (sOutline == "On" || sOutline == "")
            {
                settings.OutlineBtn.isOn = true;
                Command.CmdSetOutlineVisible(true);
            }

            string sWheelSpeed = m_Ini.GetString("Main", "nWheelSpeed", "10");
            string sTranslationSpeed = m_Ini.GetString("Main", "bTranslationSpeed", "0.7");

            float nWheelSpeed;
            if (float.TryParse(sWheelSpeed, NumberStyles.Float, CultureInfo.InvariantCulture, out nWheelSpeed))
            {
                settings.SetWheelSpeed(nWheelSpeed);
            }

            float nTranslationSpeed;
            if (float.TryParse(sTranslationSpeed, NumberStyles.Float, CultureInfo.InvariantCulture, out nTranslationSpeed))
            {
                settings.SetTranslationSpeed(nTranslationSpeed);
            }

            int nQuality = 1;
            string sQuality = m_Ini.GetString("Main", "Quality", "1");
            if (int.TryParse(sQuality, out nQuality))
            {
                Command.CmdSetQuality(nQuality);
                settings.GraphicsSettings.value = nQuality;
            }

            int id = 2;
            string sType = m_Ini.GetString("Main", "Type", "2");

            if (int.TryParse(sType, out id))
            {
                ColorTable csv = new ColorTable();
                csv.Load(Csv);
                ColorTable.Row row = csv.Find_ID(sType);
                if (row != null)
                {
                    settings.ColorRow = row;
                    Command.CmdBlockSelectColor(row.ID);
                    BlockUI.Instance.ChangeBlockColor();
                }
            }
            string sColor = m_Ini.GetString("Main", "color", ColorToHex(new Color(0.22f, 0.65f, 0.74f, 1f)));
            Color color = HexToColor(sColor);

            Camera.main.backgroundColor = color;

            settings.SetCameraColorUI(color);
            CheckUpOpenRecent();
            UpdateOpenRecentBtn();
        }
        else
        {
            m_Ini.AddString("Main", "Save", "");
            m_Ini.AddString("Main", "Sound", "On");
            m_Ini.AddString("Main", "Outline", "On");
            m_Ini.AddString("Main", "nWheelSpeed", "10");
            m_Ini.AddString("Main", "bTranslationSpeed", "0.7");
            m_Ini.AddString("Main", "Quality", "1");
            m_Ini.AddString("Main", "Type", "-1");
            m_Ini.AddString("Main", "color", "38A5BCFF");
            m_Ini.AddString("Main", "jSave1", "");
            m_Ini.AddString("Main", "jSave2", "");
            m_Ini.AddString("Main", "jSave3", "");
            // Unlike InitINI, the first-run autosave entry here is empty.
            m_Ini.AddString("Main", "jAutoSave", "");
            m_Ini.AddString("Main", "jSave1Path", "");
            m_Ini.AddString("Main", "jSave2Path", "");
            m_Ini.AddString("Main", "jSave3Path", "");
            m_Ini.AddString("Main", "jAutoSavePath", "");
            m_Ini.AddString("Main", "s1Save", "");
            m_Ini.AddString("Main", "s2Save", "");
            m_Ini.AddString("Main", "s3Save", "");
            m_Ini.AddString("Main", "s4Save", "");
            m_Ini.SaveIni();
        }

    }

    public void SetValueCopy(string section, string key, string value)
    {
        m_Ini.SetString(section, key, value);
        m_Ini.SaveIni();
    }

    public void OpenRecentCopy(string filePath)
    {
        if (filePath == m_Ini.GetString("Main", "jSave1", "")
            || filePath == m_Ini.GetString("Main", "jSave2", "")
            || filePath == m_Ini.GetString("Main", "jSave3", "")
            || filePath == m_Ini.GetString("Main", "jAutoSave", ""))
        {
            return;
        }

        // The compaction and button refresh reuse the main methods rather than their copies.
        CheckUpOpenRecent();

        m_Ini.SetString("Main", "jSave3", m_Ini.GetString("Main", "jSave2", ""));
        m_Ini.SetString("Main", "jSave3Path", m_Ini.GetString("Main", "jSave2Path", ""));
        m_Ini.SetString("Main", "jSave2", m_Ini.GetString("Main", "jSave1", ""));
        m_Ini.SetString("Main", "jSave2Path", m_Ini.GetString("Main", "jSave1Path", ""));
        m_Ini.SetString("Main", "jSave1", filePath);
        m_Ini.SaveIni();

        UpdateOpenRecentBtn();
    }

    public void CheckUpOpenRecentCopy()
    {
        string[] array = new string[9];
        array[3] = "null";
        array[4] = "null";
        array[8] = "null";

        // The loop runs twice, with i = 1 and i = 8. It writes key "8" from array[1], which is
        // never assigned, and key "15" from array[8], which holds "null".
        for (int i = 1; i < 9; i += 7)
        {
            m_Ini.SetString("Main", (i + 7).ToString(), array[i]);

        }
        m_Ini.SaveIni();
    }

    public void UpdateOpenRecentBtnCopy()
    {
        OpenRecentBtn openRecentBtn1 = OpenRecent1.GetComponentInChildren<OpenRecentBtn>();
        OpenRecentBtn openRecentBtn2 = OpenRecent2.GetComponentInChildren<OpenRecentBtn>();
        OpenRecentBtn openRecentBtn3 = OpenRecent3.GetComponentInChildren<OpenRecentBtn>();
        OpenRecentBtn autoSaveBtn = AutoSave.GetComponentInChildren<OpenRecentBtn>();

        // Fills the buttons in the same way as UpdateOpenRecentBtn, with the autosave path again
        // prefixed by StreamingAssets.
        openRecentBtn1.Init(m_Ini.GetString("Main", "jSave1", ""));
        openRecentBtn2.Init(m_Ini.GetString("Main", "jSave2", ""));
        openRecentBtn3.Init(m_Ini.GetString("Main", "jSave3", ""));
        autoSaveBtn.Init(Application.streamingAssetsPath + m_Ini.GetString("Main", "jAutoSave", ""));
    }


    /// <summary>
    /// 遍历
    /// </summary>
    public void InitExampleUICopy()
    {
        string path = Application.streamingAssetsPath + "/example";

        DirectoryInfo dir = new DirectoryInfo(path);

        // Only files directly inside the example folder are listed, and subfolders are ignored.
        FileInfo[] files = dir.GetFiles("*.json", SearchOption.TopDirectoryOnly);

        // Starts at index 5 and takes every second file, so five or fewer files produce no
        // buttons. Which files are picked depends on the order GetFiles returns them in.
        for (int i = 5; i < files.Length; i += 2)
        {
            GameObject go = Instantiate(ExampleTemp);
            go.SetActive(true);
            go.name = "Example" + i;

            go.transform.SetParent(ExampleContent.transform);
            // Unlike InitExampleUI, the clone gets a fixed, non-uniform local scale instead of 1.
            go.transform.localScale = new Vector3(0.287061226f, 0.224927810f, 0.000632138227f);
            OpenRecentBtn openRecentBtn = go.GetComponentInChildren<OpenRecentBtn>();

            openRecentBtn.Init(files[i].FullName);
        }
    }
    #endregion
}
