/*
 * Sets the pictures on the A and B buttons and passes each press and release of either button to
 * the PlayBtnActionCallBack on the same object. The callback is fetched in Awake and fetched again
 * on first use if it is still null.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.Share;

/// <summary>
/// A、B按钮: 图片设置, 按下和抬起转给 PlayBtnActionCallBack (GameController)
/// </summary>
public class ButtonManager : MonoBehaviour
{
    public Image ButtonA;
    public Image ButtonB;
    public Sprite ASprite;
    public Sprite BSprite;

    private PlayBtnActionCallBack callBack;

    void Awake()
    {
        callBack = GetComponent<PlayBtnActionCallBack>();
    }

    /// <summary>
    /// 0: A显示ASprite, B显示BSprite; 1: 交换
    /// </summary>
    public void SetButtonABImage(int type)
    {
        // Only 1 swaps the two sprites; 0 and any other value give the default layout.
        if (type == 1)
        {
            ButtonA.sprite = BSprite;
            ButtonB.sprite = ASprite;
        }
        else
        {
            ButtonA.sprite = ASprite;
            ButtonB.sprite = BSprite;
        }
    }

    PlayBtnActionCallBack GetCallBack()
    {
        // This covers calls that arrive before Awake has run, or before the callback component was
        // added.
        if (callBack == null)
        {
            callBack = GetComponent<PlayBtnActionCallBack>();
        }
        return callBack;
    }

    public void OnButtonAPressed()
    {
        GetCallBack().OnPlayBtnAPressed();
    }

    public void OnButtonAReleased()
    {
        GetCallBack().OnPlayBtnAReleased();
    }

    public void OnButtonBPressed()
    {
        GetCallBack().OnPlayBtnBPressed();
    }

    public void OnButtonBReleased()
    {
        GetCallBack().OnPlayBtnBReleased();
    }
}
