/*
 * Plays sound effects by tag from pools of AudioSource components gathered in Awake, which must
 * run first because it fills the pools and sets m. Play and PlayTypeWord choose an idle or reused
 * source, and SoundAssetPlay looks up the tag's asset data, picks a clip, sets volume and pitch,
 * and can drop repeats of a tag heard within 0.05 seconds. Loop sounds run on
 * LoopAudioSourceObject wrappers whose fade-outs Update steps, and LoadingVideo fetches up to
 * three clips into audioClip.
 */
using System.Collections;
using System.Linq;
using UnityEngine.Networking;
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using UnityEngine.Audio;
using UnityEngine.UI;
public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Static, and filled in Awake from the commonGroup and typeWordGroup children;
    /// GetComponentsInChildren skips inactive objects by default, so only sources active at that
    /// moment join the pools.
    /// </summary>
    static AudioSource[] audioSources;
    static AudioSource[] typeWordAudioSources;

    public AudioSource[] loopAudioSources;
    [HideInInspector] public string folderPath;
    public string webFolderPath;

    public Transform commonGroup;
    public Transform typeWordGroup;

    public static SoundManager m;
    public static float customSoundVolumeRatio;


    bool lockAudio;
    bool lockforMultiple;
    AudioClip preAudioClip;
    int repeatCount;
    WaitForSeconds waitSec = new WaitForSeconds(0.03f);

    List<AudioSource> currentPreAudios = new List<AudioSource>();
    /// <summary>
    /// Recent plays used by the 0.05-second repeat filter; records are pruned only when
    /// CheckCurrentPreAudiosRepeatEX runs.
    /// </summary>
    private List<PlayingSoundRecord> curretPlayingSoundRecords = new List<PlayingSoundRecord>(40);
    /// <summary>
    /// Three slots filled by ILoadOGG and ILoadWAV; LoadingVideo stops after three loads so the
    /// index stays in range.
    /// </summary>
    AudioClip[] audioClip = new AudioClip[3];

    Coroutine coroutine;
    List<LoopAudioSourceObject> loopAudioSourceObjects = new List<LoopAudioSourceObject>();
    /// <summary>
    /// Wraps one loop AudioSource with the tag and randomID it currently plays and its fade-out
    /// state: isRelease says the asset wants a fade, and isChange says a fade is running.
    /// </summary>
    class LoopAudioSourceObject
    {
        public AudioSource audioSource;
        public string currentTag;
        public bool isRelease;
        public float releasePower;
        public bool isChange;
        public int randomID;

        public LoopAudioSourceObject(AudioSource audioSource)
        {
            this.audioSource = audioSource;
        }

        public void Set(string tag, int randomID)
        {
            currentTag = tag;
            isChange = false;
            // Release settings are read again on each Set, because AudioReleaseUpdate clears
            // isRelease when a fade ends.
            SoundAssetData soundAssetData = MyGame.m.resDataBase.GetSoundAssetData(tag);
            releasePower = soundAssetData.releasePower;
            this.randomID = randomID;
            isRelease = soundAssetData.isRelease;
        }

        public void Stop()
        {
            // Clearing the tag and ID frees the slot for tag lookups at once, while a fading
            // source keeps playing until its volume reaches 0, and PlayLoopAudio will not reuse it
            // until then.
            currentTag = "";
            randomID = -1;
            if (isRelease == true)
            {
                isChange = true;
            }
            else
            {
                audioSource.Stop();
            }
        }
        public void AudioReleaseUpdate()
        {
            if (isChange == false)
            {
                return;
            }
            // Volume drops by releasePower per second; e.g. from 1 with releasePower 2 the source
            // stops after 0.5 seconds. SoundAssetPlay restores the volume to dbRate on the next
            // play.
            audioSource.volume -= Time.deltaTime * releasePower;
            if (audioSource.volume <= 0)
            {
                audioSource.volume = 0;
                isRelease = false;
                isChange = false;
                audioSource.Stop();
            }
        }
    }
    //目前播放過的音效紀錄
    private class PlayingSoundRecord
    {
        /// <summary>
        /// 填寫要紀錄的音效tag名稱
        /// </summary>
        public string tagName;
        /// <summary>
        /// 記錄音效播放的時間
        /// </summary>
        public float playTime;
        public float dis;
        public PlayingSoundRecord(string tagName)
        {
            this.tagName = tagName;
            playTime = Time.time;
        }

        public PlayingSoundRecord(string tagName, float dis)
        {
            this.tagName = tagName;
            playTime = Time.time;
            this.dis = dis;
        }

    }

    void Awake()
    {
        m = this;
        audioSources = commonGroup.GetComponentsInChildren<AudioSource>();
        typeWordAudioSources = typeWordGroup.GetComponentsInChildren<AudioSource>();

        foreach (var item in loopAudioSources)
        {
            loopAudioSourceObjects.Add(new LoopAudioSourceObject(item));
        }
    }

    public static void SetVolumRatio(float ratio)
    {
        customSoundVolumeRatio = ratio;
        MyGame.m.audioMixer.SetFloat("SoundVolume", AngleTool.LinearToDecibel(customSoundVolumeRatio));
    }

    public static float GetVolumRatio()
    {
        return customSoundVolumeRatio;
    }


    IEnumerator IAudioColdDown()
    {
        yield return waitSec;
        lockAudio = false;
        lockforMultiple = false;
        currentPreAudios.Clear();
    }
    /// <summary>
    /// Same as PlayDelay, except that isFliter defaults to false here; both delays run as
    /// coroutines on this component, so deactivating or destroying its GameObject cancels pending
    /// plays.
    /// </summary>
    public void DelayPlay(string tag, float delayTime, bool isFliter = false)
    {
        StartCoroutine(IDelayPlay(tag, delayTime, isFliter));
    }

    IEnumerator IDelayPlay(string tag, float delayTime, bool isFliter)
    {
        yield return new WaitForSeconds(delayTime);
        Play(tag, isFliter);
    }

    public void Play(string tag, bool isFliter = true)
    {
        bool isFoundIdle = false;
        // Takes the first idle source in pool order; when all are busy, the source furthest into
        // its clip (largest time) is cut off and reused.
        foreach (var item in audioSources)
        {
            if (item.isPlaying == false)
            {
                SoundAssetPlay(item, tag, isFliter);
                isFoundIdle = true;
                break;
            }
        }
        if (isFoundIdle == false)
        {
            AudioSource audio = audioSources.OrderByDescending(a => a.time).FirstOrDefault();
            SoundAssetPlay(audio, tag, isFliter);
        }
    }

    public void Play(string tag, bool isFliter, Vector2 pos, float dis = 25)
    {
        // Distance is measured in 2D, so z is ignored; e.g. with the default 25, a sound 30 units
        // from MyGame.m.stand is skipped silently.
        if (Vector2.Distance(MyGame.m.stand.transform.position, pos) < dis)
        {
            Play(tag, isFliter);
        }
    }


    /// <summary>
    /// 為3D音效播放服務的函式
    /// </summary>
    public void Play3dSpace(AudioSource audio, string tag)
    {
        SoundAssetData soundAssetData = MyGame.m.resDataBase.GetSoundAssetData(tag);
        if (soundAssetData == null)
        {
            return;
        }
        audio.clip = soundAssetData.source;
        audio.loop = soundAssetData.isLoop;
        audio.volume = soundAssetData.dbRate;
        audio.spatialBlend = 1;   //3D聲音
        audio.minDistance = soundAssetData.minDistance;
        audio.maxDistance = soundAssetData.maxDistance;
        // A missing mixer group is only logged; the sound still plays, outside the mixer's
        // SoundVolume control.
        if (audio.outputAudioMixerGroup == null)
        {
            Debug.LogError(name + " 的音效沒有進到混音");
        }
        audio.Play();
    }

    /// <summary>
    /// 為3D音效播放服務的函式 
    /// </summary>
    public void Stop3dSpace(AudioSource audio, string tag)
    {
        audio.Stop();
    }

    public void PlayDelay(string tag, bool isFliter, float delay)
    {
        StartCoroutine(IPlayOneShotAudio(tag, isFliter, delay));
    }

    IEnumerator IPlayOneShotAudio(string tag, bool isFliter, float delay)
    {
        yield return new WaitForSeconds(delay);
        Play(tag, isFliter);
    }

    /// <summary>
    /// 決定播放哪個音效
    /// </summary>
    void SoundAssetPlay(AudioSource audio, string tag, bool isFliter = false, bool isForMultipleSoundData = false)
    {
        SoundAssetData soundAssetData = MyGame.m.resDataBase.GetSoundAssetData(tag);
        if (soundAssetData == null)  //沒有找到 返回
        {
            return;
        }

        // When othersSources has entries, one is picked uniformly and source is ignored;
        // Random.Range with ints excludes the upper bound, so every index from 0 to Length-1 can
        // come up.
        if (soundAssetData.othersSources != null && soundAssetData.othersSources.Length > 0)
        {
            audio.clip = soundAssetData.othersSources[Random.Range(0, soundAssetData.othersSources.Length)];
        }
        else
        {
            audio.clip = soundAssetData.source;
        }

        if (isFliter)
        {
            // Any play of the same tag in the last 0.05 seconds drops this one; if the asset names
            // a forMultipleSoundData, that tag is tried once on the same source, and passing true
            // stops a second level of fallback.
            int repeatCount = CheckCurrentPreAudiosRepeatEX(tag);
            if (repeatCount > 0)
            {
                if (soundAssetData.forMultipleSoundData != null)
                {
                    if (isForMultipleSoundData)    //然後是遞迴進來的 返回
                    {
                        return;
                    }
                    SoundAssetPlay(audio, soundAssetData.forMultipleSoundData.tag, isFliter, true);
                }
                return;
            }
        }

        //紀錄現在正在播放的音效
        PlayingSoundRecord record = new PlayingSoundRecord(tag);
        // Only plays that get past the filter are recorded, so a dropped repeat does not extend
        // the 0.05-second window.
        curretPlayingSoundRecords.Add(record);

        audio.volume = soundAssetData.dbRate;

        if (soundAssetData.isNoPitch == false)
        {
            // E.g. pitchRange 0.1 gives a pitch between 0.9 and 1.1.
            audio.pitch = Random.Range(1 - soundAssetData.pitchRange, 1 + soundAssetData.pitchRange);
        }

        audio.Play();
    }

    bool CheckCurrentPreAudiosRepeat(string clipName)
    {
        foreach (var item in currentPreAudios)
        {
            if (item.clip.name == clipName)
            {
                return true;
            }
        }
        return false;
    }

    int CheckCurrentPreAudiosRepeatEX(string tagName)
    {
        //計算那一些音樂快到要過氣的時候要淨除
        int repeatCount = 0;

        List<PlayingSoundRecord> removeRerecords = new List<PlayingSoundRecord>();
        //频率限制
        foreach (var item in curretPlayingSoundRecords)
        {
            //如果經過時間大於0.05f秒 紀錄的音效
            if (Time.time - item.playTime > 0.05f)
            {
                removeRerecords.Add(item);
            }
        }
        for (int i = 0; i < removeRerecords.Count; i++)
        {
            curretPlayingSoundRecords.Remove(removeRerecords[i]);
        }

        foreach (var item in curretPlayingSoundRecords)
        {
            if (item.tagName == tagName)
            {
                repeatCount += 1;
            }
        }
        return repeatCount;
    }


    public void PlayRandom(string[] tags)
    {
        string randomTag = tags[Random.Range(0, tags.Length)];
        Play(randomTag);
    }

    /// <summary>
    /// 播放循環音效
    /// </summary>
    /// <param name="tag">音效名稱</param>
    /// <param name="duration">播幾秒</param>
    /// <param name="randomID">不同的指派ID才算一個不同音效</param>
    public void PlayLoopAudio(string tag, float duration = -1, float speed = 1, int randomID = -1, bool isFliter = false)
    {
        // A loop already assigned the same tag and randomID is left running rather than restarted;
        // a different randomID lets the same tag play on another source.
        foreach (var item in loopAudioSourceObjects)
        {
            if (tag == item.currentTag && randomID == item.randomID)
            {
                return;
            }
        }

        int repeatCount = CheckCurrentPreAudiosRepeatEX(tag);
        if (repeatCount > 0)
        {
            return;
        }

        foreach (var item in loopAudioSourceObjects)
        {
            if (item.audioSource.isPlaying == false && item.isChange == false)
            {
                item.Set(tag, randomID);
                SoundAssetPlay(item.audioSource, tag, isFliter);
                // A negative duration, the default, leaves the loop running until StopLoopAudio or
                // StopAllLoopAudio.
                if (duration >= 0)
                {
                    StartCoroutine(IPlayLoopAudio(duration, tag, randomID));
                }
                return;
            }
        }
        Debug.Log("所有音效都被占用中");
    }

    public void StopLoopAudio(string tag, int randomID = -1)
    {
        foreach (var item in loopAudioSourceObjects)
        {
            // randomID must match too, so a loop started with an ID is not stopped by a call using
            // the default -1; only the first match is stopped.
            if (item.currentTag == tag && item.randomID == randomID)
            {
                item.Stop();
                return;
            }
        }
    }

    public void CheckLoopAudio(string tag, int randomID = -1)
    {
    }

    public void StopAllLoopAudio()
    {
        foreach (var item in loopAudioSourceObjects)
        {
            // Sources whose asset set isRelease fade out through Update rather than stopping at
            // once.
            item.Stop();
        }
    }


    IEnumerator IPlayLoopAudio(float duration, string tag, int randomID)
    {
        yield return new WaitForSeconds(duration);
        StopLoopAudio(tag, randomID);
    }

    public void PlayTypeWord()
    {
        bool isFoundIdle = false;
        // Uses its own pool and a fixed tag, with no repeat filtering; when all sources are busy,
        // the first one is restarted, unlike Play, which picks by playback time.
        string typeTag = "scene_talkKeys";
        foreach (var item in typeWordAudioSources)
        {
            if (item.isPlaying == false)
            {
                SoundAssetPlay(item, typeTag);
                isFoundIdle = true;
                break;
            }
        }
        if (isFoundIdle == false)
        {
            SoundAssetPlay(typeWordAudioSources[0], typeTag);
        }
    }

    public void ForceStopAllSound()
    {
        // Only the common pool is stopped; loop and typing sources keep playing.
        foreach (AudioSource audioSource in audioSources)
        {
            audioSource.Stop();
        }
    }

    void Update()
    {
        // Fades started by LoopAudioSourceObject.Stop advance only here.
        foreach (var item in loopAudioSourceObjects)
        {
            item.AudioReleaseUpdate();
        }
    }

    /// <summary>
    /// 預先載入音效檔
    /// </summary>
    public void LoadingVideo()
    {
        // Scans the subfolders of folderPath, but each request URI is built from webFolderPath
        // plus the subfolder and file name.
        DirectoryInfo directory = new DirectoryInfo(folderPath);
        int loadCount = 0;

        foreach (var item in directory.GetDirectories())
        {
            FileInfo[] fileInfos = null;
            switch (item.Name)
            {
                case "ogg":     //ogg
                    fileInfos = item.GetFiles("*.ogg");

                    for (int i = 0; i < fileInfos.Length; i++)
                    {
                        string uri = webFolderPath + @"/" + "ogg" + @"/" + fileInfos[i].Name;
                        StartCoroutine(ILoadOGG(loadCount, uri));
                        loadCount++;
                        // loadCount is shared across both folders, so at most three loads start in
                        // total, matching audioClip's three slots; which files they are follows
                        // GetDirectories and GetFiles order.
                        if (loadCount >= 3)
                        {
                            return;
                        }
                    }
                    break;
                case "wav":     //wav

                    fileInfos = item.GetFiles("*.wav");

                    for (int i = 0; i < fileInfos.Length; i++)
                    {
                        string uri = webFolderPath + @"/" + "wav" + @"/" + fileInfos[i].Name;
                        Debug.Log(uri);
                        StartCoroutine(ILoadWAV(loadCount, uri));
                        loadCount++;
                        if (loadCount >= 3)
                        {
                            return;
                        }
                    }
                    break;
            }
        }
    }

    IEnumerator ILoadWAV(int index, string url)
    {
        using (UnityWebRequest www = UnityWebRequestMultimedia.GetAudioClip(url, AudioType.WAV))
        {
            // The clip goes into the slot fixed by start order, not finish order; the using block
            // disposes the request afterwards.
            yield return www.SendWebRequest();
            audioClip[index] = DownloadHandlerAudioClip.GetContent(www);
        }
    }

    IEnumerator ILoadOGG(int index, string url)
    {
        using (UnityWebRequest www = UnityWebRequestMultimedia.GetAudioClip(url, AudioType.OGGVORBIS))
        {
            yield return www.SendWebRequest();
            audioClip[index] = DownloadHandlerAudioClip.GetContent(www);
        }
    }
}
