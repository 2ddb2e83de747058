using UnityEngine;

/// <summary>
/// Runs in the editor too. The length is written only in Awake, so later point changes are not
/// picked up.
/// </summary>
[ExecuteInEditMode]
public class LineLength : MonoBehaviour
{
    [SerializeField]
    private LineRenderer _lineRenderer;

    private MaterialPropertyBlock _block;

    static readonly int LineLengthID = Shader.PropertyToID("_LineLength");

    private void Awake()
    {
        if(_lineRenderer == null)
        {
            _lineRenderer = GetComponent<LineRenderer>();
        }

        // A property block sets the length for this renderer alone, so the shared material stays
        // unchanged.
        _block = new MaterialPropertyBlock();

        _block.SetFloat(LineLengthID, GetLineLength());
        // プロパティブロックをLineRendererにセットする
        _lineRenderer.SetPropertyBlock(_block);
    }

    /// <summary>
    /// ライン長さを求める
    /// </summary>
    private float GetLineLength()
    {
        float length = 0f;

        Vector3[] pos = new Vector3[_lineRenderer.positionCount];
        _lineRenderer.GetPositions(pos);

        for (int i = 0; i < pos.Length; i++)
        {
            // Stops one point before the end, so pos[i + 1] stays in range. With zero or one point
            // the length is 0.
            if (i + 2 <= pos.Length)
            {
                length += Vector3.Distance(pos[i], pos[i + 1]);
            }
        }
        return length;
    }
}
