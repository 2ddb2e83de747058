/*
 * Finds a video clip by exact name in videoClips and returns the first match; otherwise it logs an
 * error and returns null.
 */
using UnityEngine;
using UnityEngine.Video;
public class VideoSourceRes : MonoBehaviour
{
    public VideoClip[] videoClips;

    public VideoClip GetClip(string videoName)
    {
        foreach (var item in videoClips)
        {
            if (item.name == videoName)
            {
                return item;
            }
        }
        Debug.LogError("沒有這個影片 " + videoName);
        return null;
    }
}
