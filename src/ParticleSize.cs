using UnityEngine;

/// <summary>
/// Runs in the editor too, so the particle scale follows the sprite size while editing.
/// </summary>
[ExecuteInEditMode]
public class ParticleSize : MonoBehaviour
{
    /// <summary>
    /// ゴールする面
    /// </summary>
    [SerializeField]
    private SpriteRenderer _spriteRenderer;

    /// <summary>
    /// ゴールする面に沿うパーティクルシステム
    /// </summary>
    [SerializeField]
    private ParticleSystem _borderParticleSystem;

    private void Update()
    {
        // Does nothing until both references are set, which avoids errors in edit mode.
        if (_spriteRenderer == null || _borderParticleSystem == null)
        {
            return;
        }

        // 細かい調整はパーティクルシステムの各モジュールで行う
        var customData = _borderParticleSystem.customData;  // パーティクルシステムのライブラリを参照
        var goalScale  = transform.lossyScale;

        // The result uses half the sprite size, so a 4 by 2 sprite gives a scale of 2 by 1. The z
        // value comes from this object's world scale.
        goalScale = new Vector3(_spriteRenderer.size.x * 0.5f, _spriteRenderer.size.y * 0.5f, goalScale.z);

        _borderParticleSystem.transform.localScale = goalScale;

        // The same scale is written into Custom1 so particle modules can read it per particle.
        customData.SetVector(ParticleSystemCustomData.Custom1, 0, new ParticleSystem.MinMaxCurve(goalScale.x));
        customData.SetVector(ParticleSystemCustomData.Custom1, 1, new ParticleSystem.MinMaxCurve(goalScale.y));
        customData.SetVector(ParticleSystemCustomData.Custom1, 2, new ParticleSystem.MinMaxCurve(goalScale.z));
    }
}
