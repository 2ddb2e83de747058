/*
 * Drives the HP HUD through a stand built on an inactive object and a UIPlayerHp wired by hand
 * with a sample heart and four bar stacks. The tests then check bar widths, fill widths, heart
 * counts and the dash and sp texts after engine steps. The bar-width theory calls
 * HpValueStack.Init directly. The other tests set the stand's hp and let the HUD take it up after
 * Open, so they depend on the order: set values, step, Open, step.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // The player's hp on the HUD (UIPlayerHp, HpValueStack, UIHeart): one bar per 20 hp and one heart per 10 hp, read from
    // the player every frame.
    public class PlayerHpTests : GameWorldFixture
    {
        readonly Stand stand;
        readonly UIPlayerHp hud;
        readonly HpValueStack[] stacks;

        public PlayerHpTests()
        {
            NewMyGame();
            var standObject = new GameObject("Stand");
            standObject.SetActive(false);
            stand = MyGame.m.stand = standObject.AddComponent<Stand>();
            // spMax 1000 is the denominator in the asserted "500 /1000" sp text.
            stand.spMax = 1000;

            hud = MyGame.m.uiPlayerHp = new GameObject("UIPlayerHp").AddComponent<UIPlayerHp>();
            hud.group = new GameObject("hearts").transform;
            hud.buttonTip = new GameObject("tip", typeof(RectTransform)).AddComponent<ButtonTip>();
            hud.dashStacksValue = Ui<TextMeshProUGUI>("dash");
            hud.spValueText = Ui<TextMeshProUGUI>("spText");
            hud.spValue = Ui<Image>("sp");
            hud.spHead = Ui<Image>("spHead");
            hud.arrowSpRecover = new Image[0];
            var heart = new GameObject("heart").AddComponent<UIHeart>();
            heart.image = Ui<Image>("full");
            heart.image.transform.SetParent(heart.transform);
            heart.bg = Ui<Image>("empty");
            heart.bg.transform.SetParent(heart.transform);
            // heartSample is set by name. The hearts asserted later are counted as UIHeart
            // children of hud.group, including inactive ones.
            SetField(hud, "heartSample", heart);
            // Four stacks are enough for up to 80 hp at 20 hp a bar. The 50 and 60 hp cases expect
            // the fourth stack to stay inactive.
            stacks = Enumerable.Range(0, 4).Select(i =>
            {
                var stack = new GameObject("stack" + i).AddComponent<HpValueStack>();
                stack.rects = new[] { Ui<RectTransform>("frame" + i) };
                stack.valueRect = Ui<RectTransform>("value" + i);
                stack.whiteFrame = Ui<Image>("white" + i);
                stack.blackFrame = Ui<Image>("black" + i);
                return stack;
            }).ToArray();
            SetField(hud, "hpValueStacks", stacks);
        }

        static T Ui<T>(string name) where T : Component
        {
            return new GameObject(name, typeof(RectTransform), typeof(T)).GetComponent<T>();
        }

        void SetHp(float hpMax, float hp)
        {
            stand.hpMax = hpMax;
            stand.hp = hp;
        }

        float Fill(int i) { return stacks[i].valueRect.sizeDelta.x; }

        UIHeart[] Hearts() { return hud.group.GetComponentsInChildren<UIHeart>(true); }

        [Fact]
        public void TheHudShowsHpAsBarsAndHeartsAndFollowsAHit()
        {
            // With hpMax 50 and hp 47 the bars hold 20, 20 and 10 hp. The first two are full at
            // 62, and the third holds 7 of its 10 hp, so its fill is its 38.44 width times 0.7.
            // Hearts number 50 / 10 = 5, and 4 of them are full.
            SetHp(50, 47);
            stand.sp = 500;
            stand.dashStackMax = 2;
            stand.dashStack = 2;
            Engine.Step();

            // Open comes after a step that has already seen the new hp. The checks only read the
            // HUD after the frame that follows Open.
            hud.Open();
            Engine.Step();

            Assert.Equal(new[] { true, true, true, false }, stacks.Select(s => s.gameObject.activeSelf));
            Assert.Equal(62f, Fill(0), 3);
            Assert.Equal(62f, Fill(1), 3);
            Assert.Equal(38.44f * 0.7f, Fill(2), 3);
            Assert.Equal(5, Hearts().Length);
            Assert.Equal(4, Hearts().Count(h => h.image.enabled));
            Assert.Equal("2", hud.dashStacksValue.text);
            Assert.Equal("500 /1000", hud.spValueText.text);

            // After a hit to 15 hp, the first bar holds 15 of 20 (0.75 of 62) and the second is
            // empty. The empty bar shows its black frame in place of the white one, and only one
            // heart stays full.
            stand.hp = 15;
            Engine.Step();

            Assert.Equal(62f * 0.75f, Fill(0), 3);
            Assert.Equal(0f, Fill(1), 3);
            Assert.True(stacks[1].blackFrame.enabled);
            Assert.False(stacks[1].whiteFrame.enabled);
            Assert.Equal(1, Hearts().Count(h => h.image.enabled));
        }

        [Theory]
        [InlineData(20f, 62f)]
        [InlineData(40f, 109.12f)]
        [InlineData(10f, 38.44f)]
        public void ABarIsAsLongAsItsHpWithTheSlantedEndsCountedOnce(float hp, float width)
        {
            // The three cases fit width = 14.88 + 2.356 × hp: 10 hp gives 38.44, 20 gives 62 and
            // 40 gives 109.12, so doubling hp does not double the width. The value rect is centred
            // at half that width.
            stacks[0].Init(hp);

            Assert.Equal(width, stacks[0].rects[0].sizeDelta.x, 3);
            Assert.Equal(width / 2, stacks[0].valueRect.anchoredPosition.x, 3);
        }

        [Fact]
        public void AnHpMaxThatIsAWholeNumberOfBarsEndsOnAFullBar()
        {
            // 60 hp is exactly three bars of 20, so the third bar is drawn full at 62 instead of
            // an empty fourth bar appearing.
            SetHp(60, 60);
            Engine.Step();

            hud.Open();
            Engine.Step();

            Assert.Equal(new[] { true, true, true, false }, stacks.Select(s => s.gameObject.activeSelf));
            Assert.Equal(62f, Fill(2), 3);
        }
    }
}
