using UnityEngine;

public class SnapBoxTool : MonoBehaviour {

    //抓取對齊
    public void SnapAxis()
    { // 取得旗下所有 Box
        Transform[] allBoxes = GetComponentsInChildren<Transform>();
        foreach (Transform currTf in allBoxes)
        {
            if (currTf != transform) // 不等於自己本身
            {
                // 取得他的 scale
                Vector3 scale = currTf.localScale;
                // 取得 xy，然後減去一半的 scale
                float x = currTf.position.x - scale.x * 0.5f;
                float y = currTf.position.y - scale.y * 0.5f;
                // 將 xy 無條件捨去
                x = Mathf.FloorToInt(x);
                y = Mathf.FloorToInt(y);
                // 重新設定 Pivot Position：xy 加上一半的 scale，z 不變
                currTf.position = new Vector3(x + scale.x * 0.5f, y + scale.y * 0.5f, currTf.position.z);
            }
        }
    }

}
