/*
 * Checks the music player's repeat, loop, restart and fade behaviour, the beat-driven mover and
 * the beat checker's centre line. Each test builds its own objects and steps the engine between
 * asserts. Track builds a 10 s clip, and NewPlayer wires one AudioSource into a MusicPlayer. Tests
 * then move the source's time or stop it by hand to reach each case. The beat tests write the
 * static AudioSpectrum.spectrumValue directly and set it back to 0 at the end, since every test
 * shares it.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class MusicTests : GameWorldFixture
    {
        // A 10 s track at 1000 Hz that repeats from 2 s, loaded as the game loads music (Init names it).
        static MusicAssetData Track(bool isLoop = false)
        {
            var track = ScriptableObject.CreateInstance<MusicAssetData>();
            track.name = "bgmTest";
            // 10 * 1000 samples at 1000 Hz make the clip 10 s long, so the 9.999 s used below sits
            // a thousandth of a second before the end.
            track.audioClip = AudioClip.Create("bgmTest", 10 * 1000, 2, 1000, false);
            track.subAudioClip = new AudioClip[0];
            track.repeatAt = 2f;
            track.isLoop = isLoop;
            track.Init();
            return track;
        }

        // The scene's player: its sources are set in the scene before Awake runs.
        static MusicPlayer NewPlayer(out AudioSource source)
        {
            var go = new GameObject("MusicScenePlayer");
            // Unity holds back Awake for components added to an inactive object until it is
            // activated, so the audioSources array assigned below is already in place when Awake
            // runs.
            go.SetActive(false);
            source = go.AddComponent<AudioSource>();
            var player = go.AddComponent<MusicPlayer>();
            player.audioSources = new[] { source };
            go.SetActive(true);
            return player;
        }

        [Fact]
        public void RepeatJumpsBackToRepeatAtNearTheEndOfTheTrack()
        {
            var player = NewPlayer(out var source);
            player.Play(Track());
            Engine.Run(3);
            Assert.True(player.CheckTheMusicIsPlaying("bgmTest"));

            // A mid-track position must come through the updates unchanged; the asserts compare to
            // 3 decimal places.
            source.time = 5f;
            Engine.Run(3);
            Assert.Equal(5f, source.time, 3);

            // 9.999 s is within a thousandth of the 10 s end, so the player is expected to seek
            // back to repeatAt, 2 s, and keep the source playing.
            source.time = 9.999f;
            Engine.Run(3);
            Assert.Equal(2f, source.time, 3);
            Assert.True(source.isPlaying);
        }

        [Fact]
        public void LoopingTrackIsLeftToTheAudioSourceAndNeverJumps()
        {
            var player = NewPlayer(out var source);
            player.Play(Track(isLoop: true));
            source.time = 5f;
            Engine.Run(3);
            source.time = 9.999f;
            Engine.Run(3);

            // With isLoop, the source's own loop flag is expected to be set and the 9.999 s
            // position left alone, with no seek back to 2 s.
            Assert.True(source.loop);
            Assert.Equal(9.999f, source.time, 3);
        }

        [Fact]
        public void EndedTrackStartsAgainFromTheTop()
        {
            var player = NewPlayer(out var source);
            player.Play(Track());
            source.time = 6f;
            // Stopping the source by hand stands in for the clip running out, and the player must
            // start it again.
            source.Stop();
            Engine.Run(3);

            Assert.True(source.isPlaying);
        }

        [Fact]
        public void StopFadesOutOnUnscaledTimeThenClearsTheTrack()
        {
            var player = NewPlayer(out var source);
            player.Play(Track());
            // With timeScale at 0, scaled time stands still, so a fade that still progresses must
            // be running on unscaled time.
            Time.timeScale = 0f;
            player.Stop();

            Engine.Run(30);
            // After 30 runs the fade is partway: the volume is between the ends, and the clip and
            // non-silence remain until the 600 runs finish it.
            Assert.InRange(source.volume, 0.05f, 0.95f);
            Assert.NotNull(source.clip);
            Assert.False(player.CheckIsSilence());

            Engine.Run(600);
            Assert.Equal(0f, source.volume);
            Assert.Null(source.clip);
            Assert.False(source.isPlaying);
            Assert.True(player.CheckIsSilence());
            Assert.False(player.CheckTheMusicIsPlaying("bgmTest"));
        }

        [Fact]
        public void PlayDuringAFadeOutBringsTheMusicBackAtFullVolume()
        {
            var player = NewPlayer(out var source);
            var track = Track();
            player.Play(track);
            player.Stop();
            Engine.Run(30);

            // Play called mid-fade with false and true must restore volume 1 at once, and the
            // following 600 runs must not resume the old fade.
            player.Play(track, false, true);
            Assert.Equal(1f, source.volume);
            Engine.Run(600);

            Assert.Equal(1f, source.volume);
            Assert.True(player.CheckTheMusicIsPlaying("bgmTest"));
        }

        [Fact]
        public void PlayingTheSameTrackAgainDuringAFadeOutStartsFromTheIntro()
        {
            var player = NewPlayer(out var source);
            var track = Track();
            player.Play(track);
            // The source is moved to 5 s before Stop, so a time of 0 after the second Play shows
            // the track restarting from its start rather than resuming.
            source.time = 5f;
            Engine.Run(3);
            player.Stop();
            Engine.Run(3);

            player.Play(track);
            Engine.Run(3);

            Assert.Equal(0f, source.time, 3);
        }

        // ---- AudioSyncMove: the beat reader and its move ----

        static AudioSyncMove NewBeatMover(float timeStep)
        {
            var go = new GameObject("BeatMover");
            go.transform.localPosition = new Vector3(0f, 1f, 0f);
            var mover = go.AddComponent<AudioSyncMove>();
            // With rest y of 1, bias 1 and beatMove 2, a spectrum value of 5 is above bias, and
            // the expected peak is 1 + 2 = 3.
            mover.bias = 1f;
            mover.timeStep = timeStep;
            mover.timeToBeat = 0.1f;
            mover.restSmoothTime = 5f;
            mover.beatMove = 2f;
            return mover;
        }

        [Fact]
        public void BeatMovesByBeatMoveThenEasesBackToRest()
        {
            AudioSpectrum.spectrumValue = 0f;
            var mover = NewBeatMover(0.1f);
            Engine.Run(10);

            AudioSpectrum.spectrumValue = 5f;
            float peak = 1f;
            // The peak is taken after each step because the mover eases back after the beat, so
            // the final position alone would miss it.
            for (int i = 0; i < 10; i++) { Engine.Step(); peak = Mathf.Max(peak, mover.transform.localPosition.y); }
            Assert.Equal(3f, peak, 3);

            // restSmoothTime 5 eases the mover back, and after 120 runs it must be at rest y 1 to
            // 2 places.
            Engine.Run(120);
            Assert.Equal(1f, mover.transform.localPosition.y, 2);
            AudioSpectrum.spectrumValue = 0f;
        }

        [Fact]
        public void ACrossingWithinTimeStepOfTheLastBeatIsNoBeat()
        {
            AudioSpectrum.spectrumValue = 0f;
            var mover = NewBeatMover(1f);
            Engine.Run(70);
            // The value is held high for 30 runs and then dropped, so the position must fall;
            // after 40 more runs, a new rise must lift it by more than 1.
            AudioSpectrum.spectrumValue = 5f;
            Engine.Run(30);

            float before = mover.transform.localPosition.y;
            AudioSpectrum.spectrumValue = 0f;
            Engine.Run(6);
            Assert.True(mover.transform.localPosition.y < before);

            Engine.Run(40);
            before = mover.transform.localPosition.y;
            AudioSpectrum.spectrumValue = 5f;
            Engine.Run(6);
            Assert.True(mover.transform.localPosition.y > before + 1f);
            AudioSpectrum.spectrumValue = 0f;
        }

        // ---- UIBeatCheckTool: the debug strip of the level's beats ----

        [Fact]
        public void TheBeatCheckersCentreLineTakesTheColourOfEachMarkerTheMusicPasses()
        {
            var game = NewMyGame();
            var player = game.musicBattlePlayer = NewPlayer(out var source);
            player.Play(Track());
            BattleRig.Game();
            game.resDataBase.LevelAssetDataInit(new[] { NewLevel(0, "level\na:1\nb:2\n") });

            var marker = BattleRig.Prefab("UIBeatEnt", typeof(RectTransform), typeof(UIBeatEnt));
            var ent = marker.GetComponent<UIBeatEnt>();
            ent.text = new GameObject("Text").AddComponent<UnityEngine.UI.Text>();
            ent.text.transform.SetParent(marker.transform);
            ent.image = marker.AddComponent<UnityEngine.UI.Image>();
            var checker = new GameObject("UIBeatCheckTool").AddComponent<UIBeatCheckTool>();
            var centerLine = new GameObject("CenterLine").AddComponent<UnityEngine.UI.Image>();
            // The checker's group, centre line and marker sample are set through BattleRig.Wire by
            // field name.
            BattleRig.Wire(checker, "group", new GameObject("Group", typeof(RectTransform)));
            BattleRig.Wire(checker, "centerLine", centerLine);
            BattleRig.Wire(checker, "uiBeatEntSample", ent);
            Engine.Step();

            checker.ShowBeatUI();
            Engine.Run(3);
            // Moving the source to 0.5 s and then to 1.5 s carries the music past the level's
            // markers. The centre line is expected to be blue after the first move and red after
            // the second.
            source.time = 0.5f;
            Engine.Run(3);
            Color afterFirst = centerLine.color;
            source.time = 1.5f;
            Engine.Run(3);

            Assert.Equal(Color.blue, afterFirst);
            Assert.Equal(Color.red, centerLine.color);
        }
    }
}
