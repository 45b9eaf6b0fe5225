/*
 * Eases the main camera's field of view toward a target picked by a numeric command, and shakes
 * the camera around the position it had at Start. SetMainCameraMove sets the target and the
 * per-frame lerp factor. Update then closes part of the remaining gap every frame. The Shake
 * coroutine jitters the position and puts it back at the end. Start must run first, because it
 * caches the camera and its resting values.
 */
using System.Collections;
using UnityEngine;

public class MainCameraController : MonoBehaviour
{
    private Camera _camera;

    private float normalfieldValue;

    private float DofieldValue;

    private Vector3 orignalPosition;

    /// <summary>
    /// Lerp factor used each frame and not scaled by frame time. It stays 0 until the first
    /// command, which does no harm because the target starts equal to the current field of view.
    /// </summary>
    private float OneBeatTime;//一拍的時間

    private void Start()
    {
        _camera = Camera.main;
        orignalPosition = _camera.transform.position;
        normalfieldValue = _camera.fieldOfView;
        DofieldValue = normalfieldValue;

    }

    private void Update()
    {
        // A lerp by a fraction only approaches the target, so within 0.1 degrees the value snaps
        // and the easing stops. For example, going from 60 toward 82 with factor 0.3, the next
        // frame gives 60 + 22 × 0.3 = 66.6.
        if(Mathf.Abs(_camera.fieldOfView - DofieldValue) < 0.1f)
        {
            _camera.fieldOfView = DofieldValue;
            return;
        }
        _camera.fieldOfView = Mathf.Lerp(_camera.fieldOfView, DofieldValue, OneBeatTime);

    }

    /// <summary>
    /// 1 ~ 6 Fiewdofview改变 
    /// 7 震动
    /// 8 震动
    /// </summary>
    /// <param name="_FlyTime">time of lerp skip fov changed</param>
    public void SetMainCameraMove(int _value,float _FlyTime = 0.3f)
    {
        // Zero returns before the lerp factor is touched. Values of 10 and up still overwrite the
        // factor but change nothing else.
        if (_value == 0)
        {
            return;
        }
        OneBeatTime = _FlyTime;
        switch (_value)
        {
            case 1:
                DofieldValue = 82f;
                break;
            case 2:
                DofieldValue = 76f;
                break;
            case 3:
                DofieldValue = 70f;
                break;
            case 4:
                DofieldValue = 94f;
                break;
            case 5:
                DofieldValue = 100f;
                break;
            case 6:
                DofieldValue = 106f;
                break;
            case 7:
                StartCoroutine(Shake(0.3f));
                break;
            case 8:
                StartCoroutine(Shake(0.3f, 2.0f));
                break;
            case 9:
                DofieldValue = normalfieldValue;
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// Camera震動
    /// </summary>
    /// <param name="duration">震動時間</param>
    /// <param name="magnitude">震動強度</param>
    public IEnumerator Shake (float duration,float magnitude = 1.0f)//duration秒数  magnitude震动幅度
    {
        float elapsed = 0.0f;

        while(elapsed < duration)
        {
            float x = Random.Range(-1f, 1f) * magnitude;
            float y = Random.Range(-1f, 1f) * magnitude;

            // Each frame's offset of up to magnitude on x and y is taken from the cached rest
            // position, not the current one, so offsets never build up; z is left unchanged.
            _camera.transform.position = new Vector3(x + orignalPosition.x, y + orignalPosition.y, orignalPosition.z);//相机震动后的位置

            elapsed += Time.deltaTime;

            yield return 0;
        }
        _camera.transform.position = orignalPosition;//相机恢复原位
    }





}
