/*
 * Settings panel. Each listener added in Start applies a change and writes it to the Main section
 * of the INI through BlockINI. The speed setters push a value to the main camera's ModelCamera and
 * move the matching slider. The two colour methods update the camera background or the default
 * colour, together with their icons and INI keys.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 设置面板：声音、描边、画质、滚轮/平移速度、默认颜色、背景颜色，保存到 INI
/// </summary>
public class Settings : MonoBehaviour
{
    public Toggle SoundBtn;
    public Toggle OutlineBtn;
    public Dropdown GraphicsSettings;
    public Slider WheelSpeedSlider;
    public Slider TranslationSpeedSlider;
    public Image ColorIcon;             //默认颜色
    public Image CameraColorIcon;       //背景颜色

    ColorTable.Row colorRow;
    public ColorTable.Row ColorRow
    {
        get { return colorRow; }
        set
        {
            colorRow = value;
            ColorIcon.color = ColorTable.ToColor(value.Color);
        }
    }

    void Start()
    {
        // INI 中 Sound=On 对应 声音按钮关闭（与 BlockINI.InitINI 一致）
        SoundBtn.onValueChanged.AddListener(isOn =>
        {
            SoundController.IsSound = !isOn;
            BlockINI.Instance.SetValue("Main", "Sound", isOn ? "Off" : "On");
        });
        OutlineBtn.onValueChanged.AddListener(isOn =>
        {
            Command.CmdSetOutlineVisible(isOn);
            BlockINI.Instance.SetValue("Main", "Outline", isOn ? "On" : "Off");
        });
        GraphicsSettings.onValueChanged.AddListener(level =>
        {
            Command.CmdSetQuality(level);
            BlockINI.Instance.SetValue("Main", "Quality", level.ToString());
        });
        WheelSpeedSlider.onValueChanged.AddListener(speed =>
        {
            SetWheelSpeed(speed);
            // Invariant culture keeps a dot as the decimal separator, so 1.5 is saved as "1.5"
            // even under a locale that writes "1,5".
            BlockINI.Instance.SetValue("Main", "nWheelSpeed", speed.ToString(CultureInfo.InvariantCulture));
        });
        TranslationSpeedSlider.onValueChanged.AddListener(speed =>
        {
            SetTranslationSpeed(speed);
            BlockINI.Instance.SetValue("Main", "bTranslationSpeed", speed.ToString(CultureInfo.InvariantCulture));
        });
    }

    public void SetWheelSpeed(float speed)
    {
        Camera.main.GetComponent<ModelCamera>().WheelSpeed = speed;
        // Once Start has added the listeners, a changed slider value fires onValueChanged, which
        // calls this method again and writes the INI. That nested call sets an equal value, so it
        // stops there; SetTranslationSpeed works the same way.
        WheelSpeedSlider.value = speed;
    }

    public void SetTranslationSpeed(float speed)
    {
        Camera.main.GetComponent<ModelCamera>().TranslationSpeed = speed;
        TranslationSpeedSlider.value = speed;
    }

    public void SetCameraColorUI(Color color)
    {
        CameraColorIcon.color = color;
    }

    /// <summary>
    /// 背景颜色按钮（传入按钮的 Image，取其颜色）
    /// </summary>
    public void SetCameraColor(Image image)
    {
        Camera.main.backgroundColor = image.color;
        SetCameraColorUI(image.color);
        BlockINI.Instance.SetValue("Main", "color", BlockINI.ColorToHex(image.color));
    }

    /// <summary>
    /// 设置默认颜色
    /// </summary>
    public void SetBtnColor(ColorTable.Row row)
    {
        ColorRow = row;
        // Saves the row's ID under key Type, not the colour value.
        BlockINI.Instance.SetValue("Main", "Type", row.ID);
    }
}
