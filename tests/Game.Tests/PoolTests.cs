/*
 * Checks object reuse in two pools. Battle effects are created through
 * ToolLoadMusicLevel.CreateEffect, live under the entity pool manager and fall asleep when their
 * lifetime runs out, and the next request wakes a sleeping one instead of creating another. UI
 * pieces use CommonPool, tested both directly and through the "item got" notice board, where each
 * pooled notice owns a nested pool of fragment markers. Every fixture is built by hand: prefabs,
 * catalogue entries and private fields set by name, followed by LoadResData.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // Reuse of objects: battle effects through the entity pool (ToolLoadMusicLevel.CreateEffect, EnityPoolManager, Effect)
    // and UI pieces through CommonPool, as the "chip got" message uses it for its fragment markers (ItemGetElement).
    public class PoolTests : GameWorldFixture
    {
        public PoolTests()
        {
            NewMyGame();
            NewControls();
        }

        /// <summary>
        /// Registers one Effect prefab under the given tag in the "tEnity" catalogue with the given
        /// lifetime. It also creates the music line and pool managers that CreateEffect needs, so
        /// effects have a parent and an entity list to join.
        /// </summary>
        ToolLoadMusicLevel BattleWithEffect(string tag, float lifeTime)
        {
            var prefab = Prefab(tag, typeof(Effect));
            var effect = prefab.GetComponent<Effect>();
            // lifeTime is set by field name. With 0.5 here, the first test relies on 20 steps
            // staying inside it and 40 steps running past it.
            SetField(effect, "lifeTime", lifeTime);
            effect.blockColls = new Collider2D[0];
            Catalogue("tEnity", EntityAsset(effect));
            LoadResData();
            MyGame.m.myMusicLineManager = new GameObject("MusicLineManager").AddComponent<MusicLineManager>();
            MyGame.m.enityPoolManager = new GameObject("EnityPoolManager").AddComponent<EnityPoolManager>();
            return MyGame.m.toolLoadMusicLevel = new GameObject("ToolLoadMusicLevel").AddComponent<ToolLoadMusicLevel>();
        }

        [Fact]
        public void AnEffectPlaysForItsLifeThenSleepsAndTheNextOneReusesIt()
        {
            var battle = BattleWithEffect("mEffectHit", 0.5f);

            var first = battle.CreateEffect("mEffectHit", new Vector2(1, 2));
            // After 20 steps the effect is still alive, parented under the pool manager and
            // registered in the music line manager's entity list.
            Engine.Run(20);
            Assert.True(first.gameObject.activeSelf);
            Assert.Same(MyGame.m.enityPoolManager.transform, first.transform.parent);
            Assert.Contains(first, MyGame.m.myMusicLineManager.allEntsList);

            // By 40 steps the 0.5 lifetime is over. The effect is deactivated rather than
            // destroyed, so it can be reused.
            Engine.Run(20);
            Assert.False(first.gameObject.activeSelf);

            // The second request wakes the sleeping first effect and moves it to the new position.
            // The third gets a new object because the only pooled one is awake again.
            var second = battle.CreateEffect("mEffectHit", new Vector2(3, 4), Vector2.up);
            var third = battle.CreateEffect("mEffectHit", new Vector2(5, 6));

            Assert.Same(first, second);
            Assert.True(second.gameObject.activeSelf);
            Assert.Equal(new Vector3(3, 4, 0), second.transform.position);
            Assert.NotSame(second, third);
            // Reuse restarts the lifetime: 20 steps after waking, the reused effect is still
            // active.
            Engine.Run(20);
            Assert.True(second.gameObject.activeSelf);
        }

        [Fact]
        public void AnEffectThatIsNotInTheDataBaseIsReported()
        {
            var battle = BattleWithEffect("mEffectHit", 0.5f);

            // An unknown tag yields null and logs an error naming the tag, instead of throwing.
            Assert.Null(battle.CreateEffect("mEffectMissing", Vector2.zero));
            Assert.Contains(errors, e => e.Contains("mEffectMissing"));
        }

        /// <summary>
        /// A marker pool whose group is its own transform, so every element it makes is counted as
        /// one of its children.
        /// </summary>
        CommonPool MarkerPool()
        {
            var sample = Prefab("marker", typeof(RectTransform), typeof(CommonPoolElement));
            // The sample's only Animator sits on this child. The t_stay and t_action checks read
            // it through GetAnimator.
            new GameObject("anim", typeof(Animator)).transform.SetParent(sample.transform);
            var pool = new GameObject("markers").AddComponent<CommonPool>();
            pool.sample = sample;
            pool.group = pool.transform;
            return pool;
        }

        /// <summary>
        /// The tests treat a CanvasGroup alpha of 1 as an element that is shown.
        /// </summary>
        static bool Shown(CommonPoolElement e) { return e.GetComponent<CanvasGroup>().alpha == 1f; }

        static T Child<T>(GameObject parent, string name) where T : Component
        {
            var child = new GameObject(name, typeof(RectTransform), typeof(T));
            child.transform.SetParent(parent.transform);
            return child.GetComponent<T>();
        }

        // The board of "item got" notices: a pool of notice prefabs, each with its own pool of fragment markers.
        UIBoardcastItemGet NoticeBoard()
        {
            var notice = Prefab("notice", typeof(RectTransform), typeof(CommonPoolElement), typeof(ItemGetElement), typeof(Animator));
            var element = notice.GetComponent<ItemGetElement>();
            SetField(element, "icon", Child<Image>(notice, "icon"));
            SetField(element, "textMesh", Child<TextMeshProUGUI>(notice, "text"));
            SetField(element, "animator", notice.GetComponent<Animator>());
            SetField(element, "rectTransform", notice.GetComponent<RectTransform>());
            element.sideGroupLayout = Child<HorizontalLayoutGroup>(notice, "side");
            element.commonPool = Child<CommonPool>(notice, "markers");
            // The notice's marker pool borrows the sample of a separately built MarkerPool. That
            // pool's own object is otherwise left unused.
            element.commonPool.sample = MarkerPool().sample;
            element.commonPool.group = element.commonPool.transform;
            element.commonPoolElement = notice.GetComponent<CommonPoolElement>();

            var board = MyGame.m.uiBoardcastItemGet = new GameObject("UIBoardcastItemGet", typeof(RectTransform)).AddComponent<UIBoardcastItemGet>();
            var notices = Child<CommonPool>(board.gameObject, "notices");
            notices.sample = notice;
            notices.group = notices.transform;
            SetField(board, "pool", notices);
            // The shake manager is created inactive with no UI shakes, as the board expects to
            // find one.
            var shake = new GameObject("ShakeManager");
            shake.SetActive(false);
            ShakeManager.m = shake.AddComponent<ShakeManager>();
            SetField(ShakeManager.m, "uiShakes", new UIShake[0]);
            return board;
        }

        /// <summary>
        /// Builds an equipment item whose display-name key is the name plus "Name". It needs
        /// needFragments fragments and already holds the given count.
        /// </summary>
        static EquipmentItem Got(string name, int needFragments, int fragments)
        {
            var chip = Asset<EquipmentAssetData>(name);
            chip.displayName = name + "Name";
            chip.needFragments = needFragments;
            var item = new EquipmentItem(chip);
            item.AddFragments(fragments);
            return item;
        }

        [Fact]
        public void ChipNoticesShowTheirFragmentsAndGoBackToThePoolTogether()
        {
            // The "equipGet" line supplies the "Got {r0}" prefix, and the chip names come from the
            // langEquip keys built by Got.
            Catalogue("tLang", Lang("langEquip", "equipDashName\tDash chip", "equipWallName\tWall chip"), Lang("langUI", "equipGet\tGot {r0}"));
            LoadResData();
            NewSoundManager();
            var board = NoticeBoard();

            board.ShowEquipGetMessage(Got("equipDash", 3, 2));

            var first = board.GetComponentInChildren<ItemGetElement>();
            // The text appends owned and needed fragments, here 2 of 3. A chip needing 3 gets 3
            // markers.
            Assert.Equal("Got Dash chip   ( 2 / 3 )", first.GetComponentInChildren<TextMeshProUGUI>().text);
            var markers = first.commonPool.GetActivedObjects();
            Assert.Equal(3, markers.Count);
            // The first marker is set to stay, the second to play its action and the third, not
            // yet owned, has no action.
            Assert.True(markers[0].GetAnimator().GetBool("t_stay"));
            Assert.True(markers[1].GetAnimator().GetBool("t_action"));
            Assert.False(markers[2].GetAnimator().GetBool("t_action"));
            Assert.Equal(300f, first.sideGroupLayout.spacing);

            // After 180 steps a second notice arrives. The first becomes ready to sleep within 400
            // steps, and one step later both notices are still children of the board. Both then
            // leave the board within another 400 steps.
            Engine.Run(180);
            board.ShowEquipGetMessage(Got("equipWall", 1, 1));
            Assert.True(Engine.RunUntil(() => first.readyToSleep, 400));
            Engine.Step();
            Assert.Equal(2, board.GetComponentsInChildren<ItemGetElement>().Length);
            Assert.True(Engine.RunUntil(() => board.GetComponentsInChildren<ItemGetElement>().Length == 0, 400));

            // Once the board is empty, a new notice reuses the first object. That notice's marker
            // pool shows just the single marker a chip needing one fragment calls for.
            board.ShowEquipGetMessage(Got("equipWall", 1, 1));
            Assert.Same(first, board.GetComponentInChildren<ItemGetElement>());
            Assert.Single(first.commonPool.GetActivedObjects());
        }

        [Fact]
        public void AChipNoticeWithoutFragmentsShowsAndIsRecycled()
        {
            Catalogue("tLang", Lang("langEquip", "equipCoreName\tCore chip"), Lang("langUI", "equipGet\tGot {r0}"));
            LoadResData();
            NewSoundManager();
            var board = NoticeBoard();

            var chip = Asset<EquipmentAssetData>("equipCore");
            chip.displayName = "equipCoreName";

            // A chip with no fragment need shows "( 0 / 0 )", creates no markers and is still
            // recycled off the board.
            board.ShowEquipGetMessage(new EquipmentItem(chip));

            var notice = board.GetComponentInChildren<ItemGetElement>();
            Assert.Equal("Got Core chip   ( 0 / 0 )", notice.GetComponentInChildren<TextMeshProUGUI>().text);
            Assert.Empty(notice.commonPool.GetActivedObjects());
            Assert.True(Engine.RunUntil(() => board.GetComponentsInChildren<ItemGetElement>().Length == 0, 400));
        }

        [Fact]
        public void APoolWakesItsEarliestSleepingElementFirst()
        {
            var pool = MarkerPool();
            // ActiveCustomObjectNum creates three shown elements, and AllSleep hides them without
            // destroying them.
            pool.ActiveCustomObjectNum(3);
            var all = pool.GetActivedObjects();
            pool.AllSleep();

            // Create wakes the first of the sleeping elements and leaves the other two hidden. The
            // child count staying at 3 shows that no new object was made.
            var woken = pool.Create();

            Assert.Same(all[0], woken);
            Assert.True(Shown(woken));
            Assert.False(Shown(all[1]));
            Assert.Equal(3, pool.group.childCount);
        }

        [Fact]
        public void AnElementIsFoundByItsIdOnlyWhileAwake()
        {
            var pool = MarkerPool();
            var tag = pool.Create();
            // Lookup by id matches the element only while it is active. After SetActive(false),
            // the same id returns null.
            tag.SetID(42);

            Assert.Same(tag, pool.FindMatchElementHasAwake(42));
            tag.SetActive(false);
            Assert.Null(pool.FindMatchElementHasAwake(42));
        }
    }
}
