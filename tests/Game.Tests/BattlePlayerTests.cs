using TMPro;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class BattlePlayerTests : EngineFixture
    {
        // The player as the drama calls reach it: its own sprite and the "I'm here" marker (Awake, which builds the body, not run).
        static Stand Player(bool storyMode)
        {
            MyGame game = NewMyGame();
            game.isStoryMode = storyMode;
            game.stand = game.gameObject.AddComponent<Stand>();
            game.stand.spriteRenderer = game.gameObject.AddComponent<SpriteRenderer>();
            game.stand.mEffectImHereCommunication = new GameObject("ImHere");
            game.stand.mEffectImHereCommunication.SetActive(false);
            game.stand.transform.position = new Vector3(3, -1, 0);
            return game.stand;
        }

        [Fact]
        public void DramaInAStoryZoneFreezesThePlayerAndTheShortCallReleasesIt()
        {
            Stand stand = Player(storyMode: true);

            stand.StopAndWatchDrama(b: true);
            Assert.True(stand.CheckStopAndWatchDrama());
            Assert.True(stand.invincible);
            Assert.True(stand.isForceScanMode);

            stand.StopAndWatchDrama();
            Assert.False(stand.CheckStopAndWatchDrama());
            Assert.False(stand.invincible);
            Assert.False(stand.isForceScanMode);
        }

        [Fact]
        public void InBattleTheFrozenPlayerIsMarkedAndOnReleaseStartsAgainStillInvincible()
        {
            Stand stand = Player(storyMode: false);
            BattleRig.Game();
            BattleRig.Load(("tEnity", BattleRig.Entity(BattleRig.Prefab("mEffectPlayerStart", typeof(Effect)), MonsterType.notMonsterBase)));

            stand.StopAndWatchDrama(b: true);
            Assert.True(stand.mEffectImHereCommunication.activeSelf);

            stand.StopAndWatchDrama();
            Assert.False(stand.CheckStopAndWatchDrama());
            Assert.False(stand.mEffectImHereCommunication.activeSelf);
            Assert.True(stand.invincible);
            Effect start = Assert.Single(Object.FindObjectsOfType<Effect>());
            Assert.Equal("mEffectPlayerStart", start.tagName);
            Assert.Equal(new Vector3(3, -1, 0), start.transform.position);
        }

        // The damage popups: a number prefab (text, animator, and the jump motion on a child) and the list that shows them.
        static UIDamageNumber Popups()
        {
            MyGame game = NewMyGame();
            game.logicCamera = new GameObject("LogicCamera").AddComponent<Camera>();
            game.canvasScaleValue = 1;
            game.cameraFollow = game.gameObject.AddComponent<CameraFollow>();
            GameObject sample = BattleRig.Prefab("DamageNumber");
            var element = sample.AddComponent<UIDamageNumberElement>();
            element.rectTransform = sample.AddComponent<RectTransform>();
            element.textMesh = sample.AddComponent<TextMeshProUGUI>();
            element.anim = sample.AddComponent<Animator>();
            var jump = new GameObject("Jump", typeof(RectTransform));
            jump.transform.SetParent(sample.transform);
            element.jumpMotion = jump.AddComponent<CommonJumpMotion>();
            game.uiDamageNumber = new GameObject("UIDamageNumber").AddComponent<UIDamageNumber>();
            game.uiDamageNumber.sample = element;
            game.uiDamageNumber.list = new GameObject("List", typeof(RectTransform)).transform;
            return game.uiDamageNumber;
        }

        [Fact]
        public void HitNumberShortFormIsWhiteSize36WithinTwoUnitsOfTheHit()
        {
            UIDamageNumber popups = Popups();

            popups.CreateDamageText(new Vector2(2, 1), 25, true);

            UIDamageNumberElement shown = Assert.Single(popups.list.GetComponentsInChildren<UIDamageNumberElement>());
            Assert.Equal("25", shown.textMesh.text);
            Assert.Equal(Color.white, shown.textMesh.color);
            Assert.Equal(36f, shown.textMesh.fontSize);
            Vector2 hit = MyGame.m.logicCamera.WorldToScreenPoint(new Vector2(2, 1));
            float pixelsPerUnit = Screen.height / (2f * MyGame.m.logicCamera.orthographicSize);
            Assert.InRange(Vector2.Distance(hit, shown.rectTransform.anchoredPosition), 0f, 2f * pixelsPerUnit + 0.01f);
        }

        [Fact]
        public void SpentNumberIsReusedAndNoneShowInThe3DView()
        {
            UIDamageNumber popups = Popups();
            popups.CreateDamageText(Vector2.zero, 25, false);
            UIDamageNumberElement first = popups.list.GetComponentInChildren<UIDamageNumberElement>();
            Engine.Run(11, 1f);
            Assert.False(first.gameObject.activeSelf);

            popups.CreateDamageText(Vector2.zero, 40, false, color: Color.red);
            Assert.True(first.gameObject.activeSelf);
            Assert.Equal("40", first.textMesh.text);
            Assert.Equal(Color.red, first.textMesh.color);

            MyGame.m.cameraFollow.is3DViweForBattle = true;
            popups.CreateDamageText(Vector2.zero, 7, false);
            Assert.Single(popups.list.GetComponentsInChildren<UIDamageNumberElement>(true));
            Assert.Equal("40", first.textMesh.text);
        }
    }
}
