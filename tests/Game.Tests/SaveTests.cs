/*
 * Checks JsonManager saving and loading against real files under dataPath. NewSaveScene builds the
 * minimum game state SaveJson reads, mostly as components on one inactive host, and returns a
 * fresh manager. The tests cover a save-and-load round trip, a missing slot, a truncated file, and
 * which slot file each special mode writes. MyGame.modeType is static and is reset after each use
 * so later tests start from None.
 */
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SaveTests : EngineFixture
    {
        // The parts of the main scene that SaveJson reads, on an inactive object so that no scene start runs;
        // the autosave tip is its own panel, the manager an active object (it hides the tip later).
        static JsonManager NewSaveScene(out UIBase autoSaveTip)
        {
            MyGame m = NewMyGame();
            // The host is named "Zone05", the zone name the saved file is expected to carry.
            var host = new GameObject("Zone05");
            host.SetActive(false);
            m.storyEventManager = host.AddComponent<StoryEventManager>();
            m.mapZone = host.AddComponent<MapZone>();
            m.mapZone.derivativeGroup = new GameObject("Derivative").transform;
            // As MapZone.Init leaves a zone with no story events.
            typeof(MapZone).GetField("storyEventGroup", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(m.mapZone, new StoryEvent[0]);
            m.uiMap = host.AddComponent<UIMap>();
            // An empty container array is set by name, so the map has nothing to save.
            typeof(UIMap).GetField("_mapContainers", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(m.uiMap, new UIMapContainer[0]);
            m.playerAccount = new PlayerAccount();
            m.myEquipBag = new MyEquipBag();
            m.uiMessageCall = host.AddComponent<UIMessageCall>();
            var stand = new GameObject("Stand");
            stand.SetActive(false);
            m.stand = stand.AddComponent<Stand>();
            m.uiTimerCountDown = host.AddComponent<UITimerCountDown>();
            m.uiMapCompass = host.AddComponent<UIMapCompass>();
            m.uiRestartPage = host.AddComponent<UIRestartPage>();
            m.uiSceneTitle = host.AddComponent<UISceneTitle>();
            m.cameraFollow = host.AddComponent<CameraFollow>();
            m.toolLoadMusicLevel = host.AddComponent<ToolLoadMusicLevel>();
            var tip = new GameObject("UIAutoSaveTip");
            tip.SetActive(false);
            autoSaveTip = m.uiAutoSaveTip = tip.AddComponent<UIBase>();
            // The manager is the one active object, so its later steps can hide the autosave tip.
            return new GameObject("JsonManager").AddComponent<JsonManager>();
        }

        /// <summary>
        /// A chip saved by its asset tag name together with the number owned.
        /// </summary>
        static EquipmentItem Chip(string tagName, int owned)
        {
            var data = ScriptableObject.CreateInstance<EquipmentAssetData>();
            data.tagName = tagName;
            return new EquipmentItem(data) { numberOwned = owned };
        }

        [Fact]
        public void SaveWritesTheSlotFileAndLoadingItBackGivesTheSameState()
        {
            var saves = NewSaveScene(out var tip);
            MyGame m = MyGame.m;
            // Mode None saves to slot 0, which the counterTest0.json check below relies on.
            MyGame.modeType = ModeType.None;
            m.mapZone.currentPhase = 3;
            m.stand.transform.position = new Vector3(4.5f, -2f, 0f);
            m.myEquipBag.equipElementInBag.Add(Chip("equipDashExpand", 2));
            m.uiSceneTitle.currentTitleName = "zoneTitle05";
            m.currentLevelIndex = 7;

            saves.SaveJson();

            // Saving shows the autosave tip at once. Loading then gives back zone, phase, stand
            // position, bag chips, title and level id as set above.
            Assert.True(File.Exists(Path.Combine(dataPath, "counterTest0.json")));
            Assert.True(tip.gameObject.activeSelf);
            JsonObject loaded = saves.LoadJsonObject();
            Assert.Equal("Zone05", loaded.zoneName);
            Assert.Equal(3, loaded.zonePhase);
            Assert.Equal(new Vector2(4.5f, -2f), loaded.standPos);
            Assert.Equal("equipDashExpand", Assert.Single(loaded.equipElementInBag).assetDataTagName);
            Assert.Equal(2, loaded.equipElementInBag[0].numberOwned);
            Assert.Equal("zoneTitle05", loaded.zoneCurrentTitle);
            Assert.Equal(7, loaded.lastLevelID);

            // Within 200 steps the manager hides the tip again.
            Engine.Run(200);
            Assert.False(tip.gameObject.activeSelf);
        }

        [Fact]
        public void MissingSlotLoadsAsNothing()
        {
            var saves = NewSaveScene(out _);

            // A slot with no file loads as null, and no extra save is reported.
            Assert.Null(saves.LoadJsonObject(2));
            Assert.False(saves.IsAnyExistExtraFirst());
        }

        [Fact]
        public void BrokenSlotFileLoadsAsNothing()
        {
            var saves = NewSaveScene(out _);
            // A cut-off JSON text in slot 0 must load as null rather than throw.
            File.WriteAllText(Path.Combine(dataPath, "counterTest0.json"), "{\"zoneName\": \"Zone05\", ");

            Assert.Null(saves.LoadJsonObject());
        }

        [Theory]
        [InlineData(ModeType.LimitEquip, "counterTest4.json")]
        [InlineData(ModeType.Advanture, "counterTest4.json")]
        [InlineData(ModeType.BossRush, null)]
        public void SpecialModesSaveToTheirOwnSlotOrNotAtAll(ModeType mode, string expectedFile)
        {
            var saves = NewSaveScene(out _);
            MyGame.modeType = mode;
            // The static mode is restored even if SaveJson throws.
            try { saves.SaveJson(); }
            finally { MyGame.modeType = ModeType.None; }

            // LimitEquip and Advanture both write slot 4. BossRush writes no counterTest file at
            // all.
            string[] files = Directory.GetFiles(dataPath, "counterTest*.json");
            if (expectedFile == null) Assert.Empty(files);
            else Assert.Equal(expectedFile, Path.GetFileName(Assert.Single(files)));
        }
    }
}
