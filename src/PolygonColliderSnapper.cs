using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Rounds every point of the listed 2D polygon colliders to whole units.
/// </summary>
public class PolygonColliderSnapper : MonoBehaviour
{
    /// <summary>
    /// いろいろなPolygonCollider2Dを格納するリスト
    /// </summary>
    public List<PolygonCollider2D> polyColList = new List<PolygonCollider2D>();

    public void Snap()
    {
        if (polyColList.Count == 0)
        {
            return;
        }

        // The count is read once, so the list must not change during the loop.
        for (int i = 0, count = polyColList.Count; i < count; i++)
        {
            // 格納している、いろいろなPolygonCollider2D の要素.
            var polyCol = polyColList[i];

            for (int j = 0; j < polyCol.pathCount; j++)
            {
                // 各PolygonCollider2Dのパスを取る
                var path = polyCol.GetPath(j);

                for (long k = 0; k < path.Length; k++)
                {
                    var p    = path[k];
                    // RoundToInt rounds halves to even, so 0.5 becomes 0 and 1.5 becomes 2.
                    path[k]  = new Vector2(Mathf.RoundToInt(p.x), Mathf.RoundToInt(p.y));
                }

                // 各PolygonCollider2Dのパスを上書きすると、コンポーネントのパスが四捨五入される（整数化される）
                polyCol.SetPath(j, path);

                Debug.Log("SetPath Done.");
            }
        }
    }
}
