/*
 * Editor helper that collects level-edit code lines and writes them to a file. Start needs
 * recordAudioClip to be set, and adds a header line that holds the clip name and the Fully and
 * Repeat flags in bracketed key_value_key form. SaveCode writes every collected line to the file.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;





public class ToolWriteMusicLevel : MonoBehaviour
{
    [Header("編輯舊有音樂")]
    private bool isEditMusicLevel;
    [Header("該關卡的音樂")]
    public AudioClip recordAudioClip;
    private AudioSource currentAudioSource;





    [Header("新版音樂資料")]
    public MusicAssetData musicAssetData;
    [Header("這筆資料要Fully嗎?")]
    private bool isFully;
    [Header("這筆資料要Reapeat嗎?")]
    private bool isReapeat;




    private float count;
    private List<string> writeMusicEditCode = new List<string>();

    [SerializeField]
    private string fileName;








    private void Start()
    {
        // For example, a clip named A with both flags false gives the line
        // [#soundName_A_soundName][#isFully_False_isFully][#isRepeat_False_isRepeat].
        var code = $"[#soundName_{recordAudioClip.name}_soundName][#isFully_{isFully.ToString()}_isFully][#isRepeat_{isReapeat.ToString()}_isRepeat]";
        writeMusicEditCode.Add(code);
    }




    public void SaveCode()
    {
        // The recorded lines, one a line, go to the file named in the inspector, in the data folder.
        CommonOperateFile.AllPlatformdSaveContent(string.Join("\n", writeMusicEditCode), CommonOperateFile.AllPlatformdParsePath(fileName));
    }




    public void Align()
    {
       

    }
}
