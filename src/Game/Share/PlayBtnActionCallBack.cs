/*
 * Four callbacks, one each for pressing and releasing the A and B buttons.
 */
namespace Game.Share
{
    /// <summary>
    /// A、B按钮按下和抬起的回调
    /// </summary>
    public interface PlayBtnActionCallBack
    {
        void OnPlayBtnAPressed();

        void OnPlayBtnAReleased();

        void OnPlayBtnBPressed();

        void OnPlayBtnBReleased();
    }
}
