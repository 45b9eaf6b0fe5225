using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 倒计时 3, 2, 1 (不受 Time.timeScale 影响), 结束后恢复时间并执行回调
/// </summary>
public class CountDownNumber : MonoBehaviour
{
    public Image image;
    //下标即数字
    public Sprite[] numberSprites;

    [HideInInspector]
    public Action action;
    [HideInInspector]
    public GameController gameController;

    const int StartNumber = 3;

    private float timer;
    private bool isMusicPlayed;

    void OnEnable()
    {
        timer = 0;
        isMusicPlayed = false;
        image.sprite = numberSprites[StartNumber];
    }

    void Update()
    {
        // The game may be paused (timeScale 0), so real time is counted.
        if (!isMusicPlayed)
        {
            isMusicPlayed = true;
            if (gameController != null)
            {
                gameController.PlayAudio("CountDownMusic");
            }
        }
        timer += Time.unscaledDeltaTime;
        int number = StartNumber - (int)timer;
        if (number >= 1)
        {
            image.sprite = numberSprites[number];
        }
        else
        {
            Time.timeScale = 1;
            gameObject.SetActive(false);
            // The action may show the countdown again, so it is taken before being run.
            Action currentAction = action;
            action = null;
            if (currentAction != null)
            {
                currentAction();
            }
        }
    }
}
