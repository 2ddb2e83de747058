/*
 * One world map is built per test: a MapZone named Zone01, an inactive player, and a UIMap with
 * one container tagged Zone01 whose canvas holds three section images. Private fields are set by
 * reflection, as the scene would set them, before InitOnce. A section counts as shown when its
 * image alpha is exactly 1. Tests reveal sections with a trigger, save and reload section lists,
 * pan the open map with arrow keys, and check a zone's phase groups.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // The world map (UIMap, UIMapContainer): sections revealed by map triggers in the zone, kept in the save, and the open
    // map panned with the arrows inside its bounds.
    public class MapTests : GameWorldFixture
    {
        readonly UIMap map;
        readonly Image[] sections;
        readonly UIMapContainer zone01;

        public MapTests()
        {
            NewMyGame();
            NewControls();
            var zone = new GameObject("MapZone");
            zone.SetActive(false);
            MyGame.m.mapZone = zone.AddComponent<MapZone>();
            // Named to match the container's ZoneTag, the zone that the trigger and saves below
            // refer to.
            SetField(MyGame.m.mapZone, "zoneName", "Zone01");
            var standObject = new GameObject("Stand");
            standObject.SetActive(false);
            MyGame.m.stand = standObject.AddComponent<Stand>();

            map = MyGame.m.uiMap = new GameObject("UIMap", typeof(RectTransform)).AddComponent<UIMap>();
            zone01 = new GameObject("Zone01").AddComponent<UIMapContainer>();
            zone01.transform.SetParent(map.transform);
            zone01.ZoneTag = "Zone01";
            var canvas = new GameObject("canvas", typeof(RectTransform), typeof(Canvas), typeof(CanvasGroup)).GetComponent<Canvas>();
            canvas.transform.SetParent(zone01.transform);
            sections = Enumerable.Range(0, 3).Select(i =>
            {
                var image = new GameObject(i.ToString(), typeof(RectTransform), typeof(Image)).GetComponent<Image>();
                image.transform.SetParent(canvas.transform);
                return image;
            }).ToArray();
            SetField(zone01, "_canvas", canvas);
            // The container's move rectangle spans -50 to 50 on each axis and bounds how far the
            // open map pans.
            SetField(zone01, "_mapMoveRect", new Rect(-50, -50, 100, 100));
            SetField(map, "_mapContainers", new[] { zone01 });
            SetField(map, "_playerMarker", new GameObject("marker", typeof(RectTransform)).GetComponent<RectTransform>());
            SetField(map, "_mapView", new GameObject("view", typeof(RectTransform)).GetComponent<RectTransform>());
            map.InitOnce();
        }

        bool[] Visible() { return sections.Select(s => s.color.a == 1f).ToArray(); }

        [Fact]
        public void AMapTriggerRevealsItsSectionOnceAndTheSaveKeepsIt()
        {
            var trigger = new GameObject("mapTrigger").AddComponent<SceneTriggerMapSection>();
            SetField(trigger, "_index", 2);

            // The first trigger reveals section 2 and returns true; the second finds it already
            // shown and returns false.
            Assert.True(trigger.Trigger());
            Assert.False(trigger.Trigger());

            // Section 0 shows without any trigger, as the default one. The save holds 0 and 2,
            // sorted before comparing since their order isn't fixed.
            Assert.Equal(new[] { true, false, true }, Visible());
            var saved = map.GetGetMapSectionJsonObjects().Single();
            Assert.Equal("Zone01", saved.zoneTag);
            Assert.Equal(new[] { 0, 2 }, saved.activeSectionIndices.OrderBy(i => i));
        }

        [Fact]
        public void LoadingShowsTheSavedSectionsAndTheDefaultOne()
        {
            map.SetMapSectionActive("Zone01", 2);
            var save = JsonUtility.FromJson<MapSectionJsonObject>("{\"zoneTag\":\"Zone01\",\"activeSectionIndices\":[1]}");

            // The load replaces rather than merges: section 2, shown before it, is hidden again,
            // the saved 1 is shown, and the default 0 stays.
            map.ReplaceMapSectionActiveState(new List<MapSectionJsonObject> { save });

            Assert.Equal(new[] { true, true, false }, Visible());
        }

        [Fact]
        public void TheOpenMapPansWithTheArrowsUpToItsEdgeAndEnterRecentres()
        {
            // The canvas is the part that moves when the map pans.
            var canvas = (RectTransform)sections[0].transform.parent;
            // What Open does for the map itself; its shared frame and tip bar are not built here.
            map.Show();
            map.ShowMap("Zone01");
            Assert.True(UIMap.CanMoveMap);

            Input.SetKey(KeyCode.RightArrow, true);
            Engine.Run(10);
            Input.SetKey(KeyCode.RightArrow, false);
            // Holding Right for ten steps moves the canvas left, to x = -40.
            Assert.Equal(-40f, canvas.anchoredPosition.x);

            Press(KeyCode.Return);
            Engine.Run(30);
            // Return recentres the canvas over 30 steps; the value is compared to 3 decimal
            // places.
            Assert.Equal(0f, canvas.anchoredPosition.x, 3);
        }

        [Fact]
        public void Zone03HidesTheSecondNpcGroupInPhase10AndItsNpcsStopCounting()
        {
            var zone = MyGame.m.mapZone;
            // Renamed so the zone is Zone03 when first enabled; phase 10 is also set before
            // activation.
            SetField(zone, "zoneName", "Zone03");
            zone.successDramaDatas = new SuccessDramaData[0];
            zone.phaseNpcGroup = new[] { new GameObject("Phase0"), new GameObject("Phase1") };
            foreach (var group in zone.phaseNpcGroup) group.transform.SetParent(zone.transform);
            var npc = new GameObject("Npc").AddComponent<StoryEvent>();
            SetField(npc, "textAssetRes", new TextAsset[0]);
            npc.transform.SetParent(zone.phaseNpcGroup[1].transform);
            zone.currentPhase = 10;

            zone.gameObject.SetActive(true);
            // Two steps let the zone's enable and start work run.
            Engine.Run(2);

            Assert.False(zone.phaseNpcGroup[1].activeSelf);
            Assert.False(npc.isActivate);
            Assert.Empty(errors);
        }

        [Fact]
        public void AnUnknownZoneShowsNoMap()
        {
            map.ShowMap("Zone01");
            // A known map is shown and closed first, so the unknown zone must also leave no open
            // state behind: its canvas alpha is expected at 0 and panning off.
            map.Close();

            map.ShowMap("Zone99");

            Assert.Equal(0f, sections[0].transform.parent.GetComponent<CanvasGroup>().alpha);
            Assert.False(UIMap.CanMoveMap);
        }
    }
}
