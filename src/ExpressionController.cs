/*
 * Swaps the player's face texture for a number of beats, then reverts it to the normal face. One
 * runtime material is shared by the idle, left-hit and right-hit renderers, so a texture change
 * shows on whichever face is visible. Each SetExpression call runs its own coroutine, so when
 * calls overlap, each one resets to normal as its own wait ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 表情控制器
/// </summary>
public class ExpressionController : MonoBehaviour
{

    [Tooltip("player正常点头表情MeshRenderer")]
    public MeshRenderer playerIdleMaterial;
    [Tooltip("player出左手表情MeshRenderer")]
    public MeshRenderer playerHitLeftMaterial;
    [Tooltip("player出右手表情MeshRenderer")]
    public MeshRenderer playerHitRightMaterial;

    [Tooltip("正常")]
    public Texture2D normal;
    [Tooltip("惊讶")]
    public Texture2D surprised;
    [Tooltip("尴尬 囧")]
    public Texture2D Embarrassed;
    [Tooltip("大笑")]
    public Texture2D Laugh;
    [Tooltip("脸红")]
    public Texture2D blush;
    [Tooltip("贱笑")]
    public Texture2D Grin;

    [HideInInspector]
    public IMusicInterface musicInterface;

    private Material playerExpressionMaterial;
    private float OneBeatTime;

    private void Awake()
    {
        // Created at runtime, so OnDestroy has to destroy it.
        playerExpressionMaterial = new Material(Shader.Find("Mobile/Effect/DoubleSide/Illumin-Alpha-Blended-DoubleSide"));
        playerExpressionMaterial.renderQueue = 3003;
        playerExpressionMaterial.name = "playerExpressionMaterial";
        // All three renderers are given the same material instance.
        playerIdleMaterial.material = playerExpressionMaterial;
        playerHitLeftMaterial.material = playerExpressionMaterial;
        playerHitRightMaterial.material = playerExpressionMaterial;

        playerExpressionMaterial.SetTexture("_MainTex", normal);
    }

    /// <summary>
    /// 设置表情
    /// </summary>
    /// <param name="CurrentExpression">表情状态</param>
    /// <param name="ContinuedBet">持续节拍</param>
    public void SetExpression(int CurrentExpression = 0, int ContinuedBet = 0)
    {
        StartCoroutine(IESetExpression(CurrentExpression, ContinuedBet));
    }
    private IEnumerator IESetExpression(int CurrentExpression, int ContinuedBet)
    {
        Texture2D CurrentExpressiontex = null;
        // Codes outside 0 to 5 leave the texture null for the duration of the wait.
        switch (CurrentExpression)
        {
            case 0:
                CurrentExpressiontex = normal;
                break;
            case 1:
                CurrentExpressiontex = blush;
                break;
            case 2:
                CurrentExpressiontex = Embarrassed;
                break;
            case 3:
                CurrentExpressiontex = surprised;
                break;
            case 4:
                CurrentExpressiontex = Grin;
                break;
            case 5:
                CurrentExpressiontex = Laugh;
                break;
        }

        playerExpressionMaterial.SetTexture("_MainTex", CurrentExpressiontex);
        // The beat length is read when the expression starts, so musicInterface must be set before
        // the first call. With a 0.5 s beat and ContinuedBet 4 the face holds for 2 s, and with
        // ContinuedBet 0 it reverts on the next frame.
        OneBeatTime = musicInterface.GetBeatTime();
        yield return new WaitForSeconds(OneBeatTime * ContinuedBet);
        playerExpressionMaterial.SetTexture("_MainTex", normal);

    }

    void OnDestroy()
    {
        Destroy(playerExpressionMaterial);
    }
}
