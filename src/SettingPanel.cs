/*
 * Drives a settings panel with three controls: a slider for a delay saved in PlayerPrefs under
 * TimeDelay, a pair of vibration toggles, and two images that swap places to show an A/B setting
 * kept in SettingConfig. OnEnable reloads the saved delay every time the panel is shown. Start
 * records the images' starting positions and then applies the stored A/B and vibration settings.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingPanel : MonoBehaviour
{
    public Image Image_Left;
    public Image Image_Right;
    public Toggle ToggleOn;
    public Toggle ToggleOff;
    public Text CurrentDelay;
    Vector2 LeftPos;
    Vector2 RightPos;
    public Slider slider;
    const float maxDelay = 0.3f;
    // Use this for initialization
    void Start()
    {
        // The original positions are saved before any swap, so SetABPos can later set either order
        // from them.
        LeftPos = Image_Left.rectTransform.anchoredPosition;
        RightPos = Image_Right.rectTransform.anchoredPosition;
        SetABPos();
        SetVibrate();
    }
    void OnEnable()
    {
        float delay = 0;
        if (PlayerPrefs.HasKey("TimeDelay"))
        {
            delay = PlayerPrefs.GetFloat("TimeDelay");
        }
        else
        {
            delay = 0.02f;
            PlayerPrefs.SetFloat("TimeDelay", delay);
        }
        // The slider runs from 0 to 1 as a fraction of maxDelay. For example, the default 0.02
        // sets it to about 0.067 and displays 20ms.
        slider.value = delay / maxDelay;
        CurrentDelay.text = (int)(delay * 1000) + "ms";
    }
    public void SliderChanggeValue()
    {
        float currentDelay = slider.value * maxDelay;
        // Slider values above 0.99 display as 300ms. The delay that is stored is still
        // slider.value times maxDelay, without rounding.
        if(slider.value > 0.99)
        {
            CurrentDelay.text = 300 + "ms";
        }
        else
        {
            CurrentDelay.text = (int)(currentDelay * 1000) + "ms";
        }
        PlayerPrefs.SetFloat("TimeDelay", currentDelay);
    }
    void SetVibrate()
    {
        // Only the off case changes the toggles, so when vibration is on, the toggles keep the
        // state they were given in the scene.
        if (!SettingConfig.IsVibrate())
        {
            ToggleOn.isOn = false;
            ToggleOff.isOn = true;
        }
    }
    public void SetABPos()
    {
        if (SettingConfig.IsBandA())
        {
            Image_Left.rectTransform.anchoredPosition = LeftPos;
            Image_Right.rectTransform.anchoredPosition = RightPos;
        }
        else
        {
            Image_Left.rectTransform.anchoredPosition = RightPos;
            Image_Right.rectTransform.anchoredPosition = LeftPos;
        }
    }
    // Update is called once per frame
    void Update()
    {
    }
    public void ChangeToggleInput(Toggle toggle)
    {
        // The choice depends on the toggle's object name, and any toggle not named ToggleOn turns
        // vibration off.
        if (toggle.name == "ToggleOn")
        {
            SettingConfig.SetVibrate(true);
        }
        else
        {
            SettingConfig.SetVibrate(false);
        }
    }
    public void ChangeAB()
    {
        // This flips the stored flag first so that SetABPos reads the new value.
        SettingConfig.SetABKey(!SettingConfig.IsBandA());
        SetABPos();
    }
    public void ClosePanel()
    {
        gameObject.SetActive(false);
    }
}
