/*
 * Checks KeyBeatData: a beat built from a key-point text and a design text, and when CheckPoint
 * reports that the music time has reached it. Load builds a battle with one Bomber entity,
 * "mBeat", whose warning and action times (0.5 s and 0.25 s) are the lead subtracted from each key
 * point.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class RhythmTests : EngineFixture
    {
        // A beat entity that warns 0.5 s and acts 0.25 s, so its beats fire 0.75 s before their key time.
        static List<KeyBeatData> Load(string keyPoints, string design)
        {
            NewMyGame();
            BattleRig.Game();
            BattleRig.Load(("tEnity", BattleRig.Entity(BattleRig.Prefab("mBeat", typeof(Bomber)), MonsterType.bomber, 0.5f, 0.25f)));
            return BattleRig.Beats(keyPoints, design);
        }

        [Fact]
        public void BeatFiresOnceWhenTheMusicReachesItsTimeLessTheLeadUntilReset()
        {
            // Key point 2 less the 0.75 lead gives 1.25, so 1.2 does not fire and 1.25 does and is
            // stored as preTime. A later check at 5 stays false until Reset re-arms the beat.
            KeyBeatData beat = Assert.Single(Load("level\nbeat:2\n", "#mBeat(1,2);\n"));

            Assert.False(beat.CheckPoint(1.2f));
            Assert.True(beat.CheckPoint(1.25f));
            Assert.Equal(1.25f, MyGame.m.myMusicLineManager.preTime);
            Assert.False(beat.CheckPoint(5f));
            beat.Reset();
            Assert.True(beat.CheckPoint(5f));
        }

        /// <summary>
        /// The delay is added to the time before comparing: 0.99 + 0.25 = 1.24 falls short of 1.25,
        /// and 1.0 + 0.25 reaches it. With no delay, 1.24 is short.
        /// </summary>
        [Theory]
        [InlineData(0.99f, 0.25f, false)]
        [InlineData(1.0f, 0.25f, true)]
        [InlineData(1.24f, 0f, false)]
        public void DelayFiresTheBeatThatMuchEarlier(float time, float delay, bool fires)
        {
            KeyBeatData beat = Assert.Single(Load("level\nbeat:2\n", "#mBeat(1,2);\n"));

            Assert.Equal(fires, beat.CheckPoint(time, delay));
        }

        [Fact]
        public void DesignLinesPlaceBeatsOnTheirKeyPointsAndOnlyActionsParseNumbers()
        {
            List<KeyBeatData> beats = Load("level\na:1\nb:3\n", "no entries\n#mBeat(1,2)Action,3;#mBeat(-1,0.5)Advance,bulletRed,90;\n");

            Assert.Equal(2, beats.Count);
            // keyTime 2.25 is key point b:3 less the 0.75 lead. The second design line goes with
            // the second key point, and the text line before it adds no beat.
            Assert.Equal(2.25f, beats[0].keyTime);
            Assert.Equal(new Vector2(1, 2), beats[0].bornPos);
            Assert.Equal(MonsterActionType.Action, beats[0].actionType);
            Assert.Equal(new[] { 3f }, beats[0].actionArgs);
            // "Advance" is not parsed as an action. Its type stays NULL, it has no numeric args,
            // and the raw strings after it are kept as nativeArgs.
            Assert.Equal(new Vector2(-1, 0.5f), beats[1].bornPos);
            Assert.Equal(MonsterActionType.NULL, beats[1].actionType);
            Assert.Null(beats[1].actionArgs);
            Assert.Equal(new[] { "bulletRed", "90" }, beats[1].nativeArgs);
        }
    }
}
