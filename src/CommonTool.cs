/*
 * Joins a title and each array entry, one per line, and writes the whole block as a single Unity
 * log message.
 */
using UnityEngine;

public class CommonTool : MonoBehaviour
{
    /// <summary>
    /// 將字串陣列逐行輸出到Log
    /// </summary>
    /// <param name="title"></param>
    /// <param name="array"></param>
    public static void StringDebugListShow(string title, string[] array)
    {
        string output = title + ":\n";
        foreach (string item in array)
        {
            output = output + item + "\n";
        }
        Debug.Log(output);
    }
}
