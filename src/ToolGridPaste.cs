/*
 * Fills a square grid of num by num copies of sample, spaced wide apart and centred on the world
 * origin, each parented to this object.
 */
using UnityEngine;

public class ToolGridPaste : MonoBehaviour
{
    //總張數
    public float num = 2f;

    //寬度
    public float wide = 20.25f;

    //用來輔助方格物體的左下角
    private Vector2 basePos;

    //用來複製出排序方格的基底圖檔
    public GameObject sample;

    public void Grid()
    {
        //計算出方格底圖左下角的起始位置，若實際物體位置為(0,0)，預設值的結果是(-10.125,-10.125)
        basePos = new Vector2(-wide * (Mathf.Ceil(num) - 1f) * 0.5f, -wide * (Mathf.Ceil(num) - 1f) * 0.5f);

        // The float num is compared directly, so a fractional value such as 2.5 yields 3 rows and
        // 3 columns, matching the Ceil used for the offset; i sets the row (y) and j the column
        // (x).
        for (int i=0;i<num;i++)
        {
            for (int j = 0; j < num; j++)
            {
                Vector2 newPos =new Vector2(basePos.x+ wide * j, basePos.y + wide * i);

                Instantiate(sample, newPos, Quaternion.identity, transform);
            }
        }
    }
}
