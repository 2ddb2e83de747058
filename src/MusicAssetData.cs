/*
 * Music asset that holds a main clip, optional sub clips, loop settings and a repeat point; Init
 * copies the asset and clip names into its tag fields.
 */
using UnityEngine;
using Sirenix.OdinInspector;
[CreateAssetMenu(menuName = "MusicAssetData")]
public class MusicAssetData : ScriptableObject
{
    /// <summary>
    /// 是否使用自訂命名
    /// </summary>
    private bool isUseCommonPerfab;

    // 音效標籤 默認為名稱
    [EnableIf("isUseCommonPerfab")]
    public string tagName;

    public void Init()
    {
        tagName = name;
        //檢查主音效名稱
        mainClipTagName = audioClip.name;
        //檢查子音效名稱
        subClipTagNames = new string[subAudioClip.Length];
        for (int i = 0; i < subClipTagNames.Length; i++)
        {
            subClipTagNames[i] = subAudioClip[i].name;
        }
    }

    public AudioClip audioClip;
    public AudioClip[] subAudioClip;

    [HeaderAttribute("勾選會導致repeatAt失效")]
    public bool isLoop;

    [HideInInspector]
    public string mainClipTagName;
    [HideInInspector]
    public string[] subClipTagNames;

    /// <summary>
    /// 循環位置
    /// </summary>
    public float repeatAt;
}
