/*
 * Reads the text file at rootPath line by line and shows all lines in a TextMeshPro label, each
 * followed by "、", including the last.
 */
using UnityEngine;
using System.IO;
using TMPro;

public class TextAssetFindLayout : MonoBehaviour
{
    public string rootPath;
    public TextMeshProUGUI textMeshProUGUI;
    private string content;
    // Start is called before the first frame update
    void Start()
    {
        using (StreamReader sr = new StreamReader(rootPath))
        {
            while (!sr.EndOfStream)
            {
                content += sr.ReadLine() + "、";
            }
        }
        textMeshProUGUI.text = content;
    }
}
