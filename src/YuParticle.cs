/*
 * Applies one of five particle presets to a particle system and scrolls a mesh's main texture
 * sideways every frame. Awake caches the ParticleSystem, its renderer and its modules from
 * ParticleSystemObj, so SetYuParticlelevel works only after Awake has run. Each preset sets
 * emission rate, force, start rotation and speed, renderer pivot and velocity, and also the alpha
 * of the material's _Illum color and the scroll speed that Update reads. The offset wraps from 100
 * back to -100.
 */
using UnityEngine;

public class YuParticle : MonoBehaviour
{
    public GameObject ParticleSystemObj;
    public MeshRenderer mesh;

    private ParticleSystem YuParticleSystem;
    private ParticleSystemRenderer pivot;
    /// <summary>
    /// Module structs are cached copies, but they act on the live system, so setting their fields
    /// in SetYuParticle changes the particles.
    /// </summary>
    private ParticleSystem.EmissionModule emission;
    private ParticleSystem.ForceOverLifetimeModule forceOverLifetime;
    private ParticleSystem.MainModule _mainstart;
    private ParticleSystem.VelocityOverLifetimeModule velocity;

    float _SetTextureOffset = -100f; // 材质偏移
    /// <summary>
    /// Zero until a preset sets it, so the texture stays at -100 before SetYuParticlelevel runs.
    /// </summary>
    float speed;

    private void Awake()
    {
        YuParticleSystem = ParticleSystemObj.GetComponent<ParticleSystem>();
        pivot = ParticleSystemObj.GetComponent<ParticleSystemRenderer>();
        emission = YuParticleSystem.emission;
        forceOverLifetime = YuParticleSystem.forceOverLifetime;
        _mainstart = YuParticleSystem.main;
        velocity = YuParticleSystem.velocityOverLifetime;
    }

    void Update()
    {
        _SetTextureOffset += Time.deltaTime*speed;
        // At speed 0.5 the offset moves 0.5 per second, so one sweep from -100 to 100 takes about
        // 400 seconds before it jumps back.
        if (_SetTextureOffset >= 100)
        {
            _SetTextureOffset = -100;
        }
        // Reading material gives this renderer its own material instance, so other objects sharing
        // the material are not affected.
        mesh.material.SetTextureOffset("_MainTex", new Vector2(_SetTextureOffset, 0));
    }

    /// <summary>
    ///  粒子特效等级
    /// </summary>
    /// <param name="_state"></param>
    public void SetYuParticlelevel(int _state)
    {
        // Levels 1 to 5 apply presets, 6 deactivates the object, and any other value keeps the
        // previous settings; Play runs in every case.
        switch (_state)
        {
            case 1:   //Kid
                SetYuParticle(10, Vector3.zero, 0, 20, 10, Vector3.zero, Vector3.zero, 0, 0);
                break;
            case 2:   //BadLittle
                SetYuParticle(20, new Vector3(-17f, 2.3f, 6.5f), 5, 29, 13, new Vector3(0, 0, 0.1f), new Vector3(-3.3f, -3.3f, 18), 0.2f, 0.3f);
                break;
            case 3:   //GoodLittle
                SetYuParticle(50, new Vector3(-58, 6.17f, 17.5f), 15f, 50, 25, new Vector3(0, 0, 0.6f), new Vector3(-9.0f, -9.0f, 48), 0.3f, 0.4f);
                break;
            case 4:   //Pro
                SetYuParticle(110, new Vector3(-97f, 6.17f, 25.6f), 20, 74, 51, new Vector3(0, 0, 1.6f), new Vector3(-9.0f, -9.0f, 48), 0.4f, 0.5f);
                break;
            case 5:   //High
                SetYuParticle(150, new Vector3(-118, 6.17f, 71.5f), 25, 88, 65, new Vector3(0, 0, 2.2f), new Vector3(-9.0f, -9.0f, 48), 0.5f, 0.6f);
                break;
            case 6:   //Five
                gameObject.SetActive(false);
                break;
            default:
                break;
        }
        YuParticleSystem.Play();
    }

    /// <summary>
    /// 设置粒子运动轨迹
    /// </summary>
    /// <param name="_rateOverTime">每秒钟发射粒子数量</param>
    /// <param name="_forceOverLifetime">粒子持续时间偏移量</param>
    /// <param name="_startmainSpeed">步长速度</param>
    /// <param name="_startRotation">顺时针旋转角度</param>
    /// <param name="_pivot">对齐方式</param>
    /// <param name="_velocity">手写粒子轨迹</param>
    private void SetYuParticle(float _rateOverTime, Vector3 _forceOverLifetime, float _startRotation, float _startmainSpeed, float _startspeed, Vector3 _pivot, Vector3 _velocity, float ColorA, float TextureOffsetspeed)
    {
        emission.rateOverTime = _rateOverTime;

        // Each float becomes a constant curve for that axis.
        forceOverLifetime.x = _forceOverLifetime.x;
        forceOverLifetime.y = _forceOverLifetime.y;
        forceOverLifetime.z = _forceOverLifetime.z;

        // startRotation takes radians, so the preset's degrees are converted.
        _mainstart.startRotation = Mathf.Deg2Rad * _startRotation;
        _mainstart.startSpeed = _startmainSpeed;

        pivot.pivot = _pivot;


        velocity.x = _velocity.x;
        velocity.y = _velocity.y;
        velocity.z = _velocity.z;

        // Only alpha varies between presets, rising from 0 at level 1 to 0.5 at level 5.
        mesh.material.SetColor("_Illum", new Color(1, 1, 1, ColorA));

        speed = TextureOffsetspeed;
    }
}
