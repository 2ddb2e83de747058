/*
 * Plays a bullet's fire sound through a 3D AudioSource each time the object is enabled, looking up
 * the sound tag from bulletDataTag.
 */
using UnityEngine;



public class Play3DSound : MonoBehaviour
{
    [Header("3D音效")]
    public AudioSource audioSource;
    [Header("對應的bulletTag")]
    public string bulletDataTag;

    string soundAssetDataTag = string.Empty;
    private void OnEnable()
    {
        // The lookup runs only while the cache is empty; later enables reuse the cached tag.
        if (soundAssetDataTag == string.Empty)
        {
            soundAssetDataTag = MyGame.m.resDataBase.GetFireBehavie(bulletDataTag).soundAssetData.tag;
        }
        if (soundAssetDataTag != string.Empty && audioSource != null)
        {
            SoundManager.m.Play3dSpace(audioSource, soundAssetDataTag);
        }

    }
}
