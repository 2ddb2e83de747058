/*
 * Each test gets a fresh MyGame with keyboard controls and its own ToolLoadMusicLevel placed on
 * MyGame.m. The beat test registers entity assets under "tEnity", loads the resource data and
 * gives the tool a level built from a beat text and a design text before LoadCode. The checkpoint
 * tests give the tool a BossMain with continue points, then read or restore state against them.
 * The writer test lets one engine step run ToolWriteMusicLevel's Start before SaveCode.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The battle level tool (ToolLoadMusicLevel): a level's beats built from its two texts (LoadCode), and the checkpoint
    // that a retry returns to. Starting a whole battle (LevelStart) needs the main scene and is not run here.
    public class LevelTests : GameWorldFixture
    {
        readonly ToolLoadMusicLevel tool;

        public LevelTests()
        {
            NewMyGame();
            NewControls();
            tool = MyGame.m.toolLoadMusicLevel = new GameObject("ToolLoadMusicLevel").AddComponent<ToolLoadMusicLevel>();
        }

        static EnityAssetData Bomber(string name, float tipTime, float actionTime)
        {
            var asset = EntityAsset(Prefab(name, typeof(Enity)).GetComponent<Enity>());
            // The entity data is edited through a local and assigned back to the asset.
            var data = asset.enityData;
            data.monsterType = MonsterType.bomber;
            data.tipTime = tipTime;
            data.actionTime = actionTime;
            asset.enityData = data;
            return asset;
        }

        [Fact]
        public void ALevelsBeatsAreBuiltFromItsBeatAndDesignTexts()
        {
            Catalogue("tEnity", Bomber("mBomberA", 0.5f, 0.3f), Bomber("mBomberB", 0f, 0f));
            LoadResData();
            // Beat text: a title line, then name:time lines. Design text: one line per name:time
            // line, each holding zero or more #tag(x,y)Action,args; entries, so the empty middle
            // line gives no beat.
            tool.currentLevelAssetData = NewLevel(13,
                "title line\ndrum:1.5\ndrum:2\nsnare:4.25",
                "#mBomberA(1,2)Action,3;#mBomberB(0,-1.5);\nno entries here\n#mBomberA(4,5)MoveTo,1,2,0.5;");

            tool.LoadCode(13);
            // Loaded twice, yet three beats are expected, so a second LoadCode replaces the list
            // instead of adding to it.
            tool.LoadCode(13);

            var beats = tool.keyBeatDatasList;
            Assert.Equal(new[] { "mBomberA", "mBomberB", "mBomberA" }, beats.Select(b => b.tagName));
            Assert.Equal(new Vector2(1, 2), beats[0].bornPos);
            Assert.Equal(new Vector2(0, -1.5f), beats[1].bornPos);
            // Trace: each entry's time is its beat time less the entity's tipTime and actionTime.
            // That gives 1.5 − 0.5 − 0.3 = 0.7 for the first entry and 1.5 − 0 − 0 for the second.
            // The third entry's design line pairs with the third name:time line, giving 4.25 − 0.8
            // = 3.45.
            Assert.Equal(new[] { 0.7f, 1.5f, 3.45f }, beats.Select(b => b.keyTime), new FloatClose());
            Assert.Equal(MonsterActionType.Action, beats[0].actionType);
            Assert.Equal(new[] { 3f }, beats[0].actionArgs);
            // An entry with nothing after its position gives no action.
            Assert.Equal(MonsterActionType.NULL, beats[1].actionType);
            Assert.Equal(MonsterActionType.MoveTo, beats[2].actionType);
            Assert.Equal(new[] { 1f, 2f, 0.5f }, beats[2].actionArgs);
        }

        class FloatClose : System.Collections.Generic.IEqualityComparer<float>
        {
            public bool Equals(float a, float b) { return Mathf.Abs(a - b) < 1e-4f; }
            /// <summary>
            /// A constant hash leaves every comparison to the tolerance in Equals. That tolerance
            /// absorbs float rounding, since 1.5 − 0.5 − 0.3 is not exactly 0.7.
            /// </summary>
            public int GetHashCode(float f) { return 0; }
        }

        BossMain Boss(params int[] continuePoints)
        {
            var go = new GameObject("Boss");
            go.SetActive(false);
            // Inactive so BossMain's Awake doesn't run; the continue points go straight into its
            // list.
            var boss = tool.currentBossMain = go.AddComponent<BossMain>();
            boss.continuePoints.AddRange(continuePoints);
            return boss;
        }

        [Theory]
        [InlineData(5, true, 3)]
        [InlineData(5, false, 1)]
        [InlineData(7, true, 7)]
        [InlineData(2, true, 0)]
        public void ARetryGoesBackToTheLastContinuePointReached(int phase, bool returnPhase, int expected)
        {
            Boss(0, 3, 7);

            // With points 0, 3 and 7, returnPhase true gives the last point at or below the phase:
            // 5 gives 3, 2 gives 0, 7 gives 7. False gives that point's place in the list, so 5
            // gives index 1.
            Assert.Equal(expected, tool.GetNearPhaseWithCurrentBossIndex(phase, returnPhase));
        }

        [Fact]
        public void WithoutContinuePointsThereIsNothingToGoBackTo()
        {
            Boss();

            Assert.Equal(-1, tool.GetNearPhaseWithCurrentBossIndex(4, true));
        }

        [Fact]
        public void ARetryRestoresThePlayerAsTheyEnteredTheCheckpointSection()
        {
            Boss(0, 3, 7);
            var standObject = new GameObject("Stand");
            standObject.SetActive(false);
            var stand = MyGame.m.stand = standObject.AddComponent<Stand>();
            stand.spMax = 1000;

            stand.sp = 600;
            stand.canRevivalInBattle = true;
            // The state saved at checkpoint 3 is sp 600 with revival allowed; the later save at 4
            // is sp 100 with revival not allowed.
            tool.SaveTempStateByCheckPoint(3);
            stand.sp = 100;
            stand.canRevivalInBattle = false;
            tool.SaveTempStateByCheckPoint(4);

            // Checkpoint 0 was never saved, and loading it is expected to leave sp at its current
            // 100.
            tool.LoadTempStateByCheckPoint(0);
            Assert.Equal(100, stand.sp);

            // Phase 5 resolves to checkpoint 3, whose saved sp and revival flag come back.
            tool.LoadTempStateByCheckPoint(tool.GetNearPhaseWithCurrentBossIndex(5, true));
            Assert.Equal(600, stand.sp);
            Assert.True(stand.canRevivalInBattle);
        }

        // The level writer (ToolWriteMusicLevel) records a header for the level's music on Start; SaveCode writes it out.
        [Fact]
        public void TheLevelWriterSavesTheRecordedMusicHeaderToTheNamedFileInTheDataFolder()
        {
            var writer = new GameObject("ToolWriteMusicLevel").AddComponent<ToolWriteMusicLevel>();
            writer.recordAudioClip = AudioClip.Create("bgm13", 0, 1, 44100, false);
            SetField(writer, "fileName", "Level13.txt");
            // One step runs the writer's Start, which records the header from the clip named
            // bgm13.
            Engine.Step();

            writer.SaveCode();

            // Both flags are written as False, and the file lands in dataPath under the name held
            // in the fileName field.
            Assert.Equal(new[] { "[#soundName_bgm13_soundName][#isFully_False_isFully][#isRepeat_False_isRepeat]" },
                File.ReadAllLines(Path.Combine(dataPath, "Level13.txt")));
        }
    }
}
