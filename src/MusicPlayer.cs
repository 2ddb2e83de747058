/*
 * Plays one track across several AudioSources: source 0 holds the main clip and sets the timing,
 * and each later source holds a sub-clip layer that can be muted. Play loads and starts a track;
 * Stop fades the volume to 0 in Update, which then calls ForceStop to clear every clip. For tracks
 * that the sources do not loop themselves, UpdatePlaying restarts a stopped source 0 and sends
 * playback back to repeatAt.
 */
using UnityEngine;

public class MusicPlayer : MonoBehaviour
{
    float smoothTime = 1;
    public AudioSource[] audioSources;
    MusicAssetData currentMusicData;

    /// <summary>
    /// While true, playback is not sent back to repeatAt; UpdatePlaying clears it once playback
    /// passes that point.
    /// </summary>
    bool isFirstPlay;
    bool isChanging;
    bool isStop;
    float volumeVelocity;
    float volumeTarget;
    float mainValue;
    int trackSampleCount;
    double lastFrameDSPTime;
    float lastDeltaTime;

    void Awake()
    {
        ForceStop();
    }
    void Update()
    {

        if (isChanging)
        {

            // Unscaled time keeps fades moving while the game is paused; the snaps below end the
            // fade exactly at 0 or 1.
            mainValue = Mathf.SmoothDamp(mainValue, volumeTarget, ref volumeVelocity, smoothTime, Mathf.Infinity, Time.unscaledDeltaTime);

            if (volumeTarget == 0 && mainValue <= 0.01f)
            {
                mainValue = volumeTarget;
                ForceStop();
                isChanging = false;
            }
            if (volumeTarget == 1 && mainValue >= 0.99f)
            {
                mainValue = volumeTarget;
                isChanging = false;
            }
            foreach (var item in audioSources)
            {
                item.volume = mainValue;
            }
        }
        lastDeltaTime = Time.deltaTime;
        // Time.deltaTime is 0 when the time scale is 0, and FixedUpdate does not run then, so the
        // loop check runs here instead.
        if (lastDeltaTime == 0)//如果處理時間暫停計算
        {
            UpdatePlaying();
        }
    }
    void FixedUpdate()
    {
        if (lastDeltaTime != 0)//如果不處理時間暫停計算
        { UpdatePlaying(); }
    }

    void UpdatePlaying()
    {
        if (isStop)
        {
            return;
        }
        if (currentMusicData != null && currentMusicData.isLoop)
        {
            return;
        }
        if (!audioSources[0].isPlaying)
        {
            Play(currentMusicData);
        }
        if (currentMusicData != null && audioSources[0].isPlaying)
        {

            // Both values are in samples: repeatAt 10 at 44100 Hz gives 441000, and the prediction
            // adds the DSP time passed since the last check.
            float songTime = currentMusicData.repeatAt * audioSources[0].clip.frequency;

            double preduction = audioSources[0].timeSamples + (AudioSettings.dspTime - lastFrameDSPTime) * audioSources[0].clip.frequency;

            // A 60 second clip holds 2646000 samples; at 59.99 s with 0.02 s since the last check
            // the prediction passes that, so playback jumps to 10 s just before running off the
            // end.
            if ((audioSources[0].timeSamples > songTime) && preduction < trackSampleCount)
            {
                isFirstPlay = false;
            }
            else
            {

                if (!isFirstPlay)
                {
                    SetTrackTime(currentMusicData.repeatAt);
                }
            }
        }
        lastFrameDSPTime = AudioSettings.dspTime;
    }
    public void SetTrackTime(float time)
    {
        foreach (var item in audioSources)
        {
            if (item.clip != null)
            {
                item.timeSamples = (int)(time * item.clip.frequency);
            }
        }
    }
    public void Jump(float time)
    {
        foreach (var item in audioSources)
        {
            if (item.clip != null)
            {
                item.Play();
                item.time = time;
            }
        }
    }

    public bool CheckIsSilence()
    {
        if (mainValue == 0 && !isChanging && isStop)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// A null argument only clears isStop. Every source with a clip restarts at 0, and the volume
    /// either jumps to 1 or, with isChangingSet, fades up from its current value.
    /// </summary>
    public void Play(MusicAssetData musicAssetData = null, bool isInsert = false, bool isChangingSet = false)
    {
        isStop = false;
        if (musicAssetData == null)
        {
            return;
        }
        Debug.Log("音樂Play被觸發:" + musicAssetData.tagName);
        //注入正在播放的軌道所需取樣
        trackSampleCount = (int)(musicAssetData.audioClip.length * musicAssetData.audioClip.frequency);

        //有在播放且不是插入
        if (audioSources[0].isPlaying && !isInsert)
        {
            //什麼都不做,但要終止Stop的漸變行為
            Debug.Log("什麼都不做,但要終止Stop的漸變行為");
            // With no fade, isChanging goes false below, which cancels a fade-out begun by Stop.
            isChangingSet = false;
            // It is still restarted from 0 below, so the intro plays again instead of the loop
            // check jumping to repeatAt.
            isFirstPlay = true;

        }
        //如果曲目不同
        if (currentMusicData != musicAssetData)
        {
            Debug.Log("更替音樂");
            Set(musicAssetData);
            SwitchMusicLayer(0);
            isFirstPlay = true;
            foreach (var item in audioSources)
            { item.loop = currentMusicData.isLoop; }
        }

        volumeTarget = 1;
        isChanging = isChangingSet;
        foreach (var item in audioSources)
        {
            if (item.clip != null)
            {
                item.Play();
                item.time = 0;

            }
            if (!isChangingSet)
            {
                item.volume = volumeTarget;
                mainValue = volumeTarget;
            }
        }
    }
    /// <summary>
    /// Sources keep playing until the fade reaches 0; isStop halts UpdatePlaying at once.
    /// </summary>
    public void Stop()
    {
        isChanging = true;
        volumeTarget = 0;
        isStop=true;
    }
    /// <summary>
    /// With currentMusicData cleared, a later Play with the same data counts as a new track and
    /// reloads the clips.
    /// </summary>
    public void ForceStop()
    {
        foreach (var item in audioSources)
        {
            item.Stop();
            item.clip = null;

        }

        isStop=true;
        currentMusicData = null;
    }
    public bool CheckTheMusicIsPlaying(string matchTag)
    {
        if (currentMusicData == null)
        { return false; }
        if (currentMusicData.tagName == matchTag && audioSources[0].isPlaying)
        {
            return true;
        }
        else { return false; }
    }
    /// <summary>
    /// With three sources, layer 1 unmutes sources 0 and 1, syncing them to source 0's time, and
    /// mutes source 2.
    /// </summary>
    public void SwitchMusicLayer(int musicLayer)
    {
        for (int i = 0; i < audioSources.Length; i++)
        {
            if (i <= musicLayer)
            {
                audioSources[i].mute = false;
                audioSources[i].time = audioSources[0].time;
            }
            else
            {
                audioSources[i].mute = true;
            }
        }
    }
    /// <summary>
    /// Sub-clip i goes to source i + 1, so there must be more sources than sub-clips.
    /// </summary>
    void Set(MusicAssetData musicAssetData, bool isStop = false)
    {

        currentMusicData = musicAssetData;
        audioSources[0].clip = musicAssetData.audioClip;

        if (musicAssetData.subAudioClip != null)
        {
            for (int i = 0; i < musicAssetData.subAudioClip.Length; i++)
            {
                audioSources[i + 1].clip = musicAssetData.subAudioClip[i];
            }
        }

        if (isStop)
        {
            ForceStop();
        }
    }

    public float GetMusicTime()
    {
        return audioSources[0].time;
    }
    public float GetMusicProcess()
    {
        return audioSources[0].time / audioSources[0].clip.length;
    }
    public float GetMusicSumTime()
    {
        return audioSources[0].clip.length;
    }
}
