/*
 * Sound effect settings asset: a tag, either one clip or a random pool of clips, loop, release and
 * pitch options, volume, and a 3D distance range. The two private color methods feed Odin GUIColor
 * expressions, so the inspector marks the tag or source field red when the setup conflicts.
 */
using TMPro;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Sirenix.OdinInspector;


[CreateAssetMenu(menuName = "SoundAssetData")]
public class SoundAssetData : ScriptableObject
{
    // 音效標籤 和BattleSoundPlayNtp同名

    [GUIColor("@ColorCheckTag()")]
    public string tag;

    //漸變停止 並由外部掌控播放頻率
    [HeaderAttribute("是否漸變停止(只針對Loop)")]
    public bool isRelease;

    [HeaderAttribute("強制為loop型(子彈類和3D才有效)")]
    public bool isLoop;

    [HeaderAttribute("不要改Pitch")]
    public bool isNoPitch;

    // 如果沒為空 任務使用source 有 others 隨機

    [GUIColor("@ColorCheckValue(source,othersSources)")]
    public AudioClip source;

    [HeaderAttribute("複數音效隨機(如果使用請讓source = null")]
    public AudioClip[] othersSources;


    [HeaderAttribute("多重音效同一時間播放時的替代音效")]
    public SoundAssetData forMultipleSoundData;


    /// <summary>
    /// Red only when othersSources has entries and source is also set, the case the header on
    /// othersSources asks to avoid; an empty or null pool always gives white.
    /// </summary>
    private Color ColorCheckValue(AudioClip audio, AudioClip[] othersSources)
    {
        if (othersSources == null || othersSources.Length == 0)
        {
            return Color.white;
        }
        else if (audio != null)
        {
            return Color.red;
        }
        return Color.white;
    }

    private Color ColorCheckTag()
    {
        // Red when the tag differs from the asset's own name.
        if (tag != this.name)
        {
            return Color.red;
        }
        return Color.white;
    }

    //音量調整
    public float dbRate = 0.5f;

    [HeaderAttribute("Pitch變化幅度")]
    public float pitchRange = 0.03f;

    [HeaderAttribute("漸變速度(越多越快)")]
    public float releasePower = 1;

    [HeaderAttribute("3D音效 minDistance")]
    public float minDistance = 1;

    [HeaderAttribute("3D音效 maxDistance")]
    public float maxDistance = 500;
}
