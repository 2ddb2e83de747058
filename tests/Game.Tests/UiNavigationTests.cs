/*
 * Builds a key-driven menu from five option entries and checks, one key press at a time, where the
 * highlight lands and which callback fires. Open picks a mode by setting a named private flag,
 * sets the column count, activates the menu, hands it the first count entries and runs one frame.
 * Lit then reads the result back from the entries' selection images.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // Menu navigation with the keys (UICommonSelectManager over UICustomOptionElement entries): the highlight follows the
    // arrows, wraps or stops at the ends, and Enter runs the chosen entry.
    public class UiNavigationTests : GameWorldFixture
    {
        readonly UICommonSelectManager menu;
        readonly UICustomOptionElement[] entries;

        public UiNavigationTests()
        {
            NewMyGame();
            LoadResData();
            NewControls();
            NewSoundManager();
            var go = new GameObject("Menu");
            // The menu stays inactive until Open, so its mode flag and column count are already
            // set when it first runs.
            go.SetActive(false);
            menu = go.AddComponent<UICommonSelectManager>();
            entries = Enumerable.Range(0, 5).Select(i =>
            {
                var entry = new GameObject("option" + i).AddComponent<UICustomOptionElement>();
                entry.buttonTag = "option" + i;
                entry.selectImg = new GameObject("select" + i, typeof(Image)).GetComponent<Image>();
                // Every image starts disabled, so Lit returns -1 until the menu lights one.
                entry.selectImg.enabled = false;
                return entry;
            }).ToArray();
        }

        void Open(int count, string mode = null, int columns = 0)
        {
            if (mode != null) SetField(menu, mode, true);
            menu.horizonLimitNum = columns;
            menu.gameObject.SetActive(true);
            menu.RefreshOptionElements(entries.Take(count).ToArray());
            Engine.Step();
        }

        int Lit() { return System.Array.FindIndex(entries, e => e.selectImg.enabled); }

        [Fact]
        public void TheArrowsMoveTheHighlightWhichWrapsAndEnterRunsTheEntry()
        {
            Open(3);
            string chosen = null;
            menu.DoOption = () => chosen = menu.GetSelectButtonTag();

            Press(KeyCode.DownArrow);
            Assert.Equal(1, Lit());
            Press(KeyCode.DownArrow);
            // From 1 the second press reaches 2, and the third wraps back to 0.
            Press(KeyCode.DownArrow);
            Assert.Equal(0, Lit());
            Press(KeyCode.UpArrow);
            Assert.Equal(2, Lit());

            Press(KeyCode.Return);
            Assert.Equal("option2", chosen);
        }

        [Fact]
        public void WithoutRecyclingTheHighlightStopsAtTheEndAndReportsTheOverflow()
        {
            Open(3, "isBlockReCycle");
            int overflows = 0;
            menu.OnSwitchOverDown = () => overflows++;

            // The presses go from 0 to 1 and from 1 to 2; the third finds no next entry, so it
            // fires the overflow callback instead of moving.
            for (int i = 0; i < 3; i++) Press(KeyCode.DownArrow);

            Assert.Equal(2, Lit());
            Assert.Equal(1, overflows);
        }

        [Fact]
        public void AHorizontalMenuMovesWithLeftAndRightAndPassesUpAndDownOn()
        {
            Open(3, "isHorizonMode");
            int ups = 0;
            menu.OnSwitchOverUp = () => ups++;

            // Left from 0 wraps to the last entry, 2.
            Press(KeyCode.LeftArrow);
            Assert.Equal(2, Lit());
            Press(KeyCode.UpArrow);
            Assert.Equal(2, Lit());
            Assert.Equal(1, ups);
        }

        [Theory]
        [InlineData(1, KeyCode.DownArrow, 4, false)]
        [InlineData(2, KeyCode.DownArrow, 2, true)]
        [InlineData(1, KeyCode.UpArrow, 4, true)]
        [InlineData(2, KeyCode.RightArrow, 3, false)]
        public void AGridMovesByRowsAndWrapsToTheSameColumn(int from, KeyCode key, int to, bool overEdge)
        {
            // Five entries in three columns form rows 0,1,2 and 3,4. From 1, Down reaches 4. From
            // 2, Down has no entry below and wraps to 2 itself. From 1, Up wraps to 4. From 2,
            // Right goes on to 3 without an edge.
            Open(5, "isCrossMode", columns: 3);
            menu.SetSelectIndexForce(from);
            int edges = 0;
            // Both edge callbacks add to one counter, so each case checks only whether an edge was
            // crossed.
            menu.OnSwitchOverTail = () => edges++;
            menu.OnSwitchOverHead = () => edges++;

            Press(key);

            Assert.Equal(to, Lit());
            Assert.Equal(overEdge ? 1 : 0, edges);
        }

        [Fact]
        public void ALockedMenuIgnoresKeysAndTheFrameOfUnlockingToo()
        {
            Open(3);
            menu.Lock();
            Press(KeyCode.DownArrow);
            // A result of -1 means that no entry is lit while the menu is locked.
            Assert.Equal(-1, Lit());

            menu.Lock(false);
            menu.SetSelectIndexForce(0);
            // The key is held during the single frame in which the menu is unlocked, and that
            // frame's press must be ignored.
            Input.SetKey(KeyCode.DownArrow, true);
            Engine.Step();
            Input.SetKey(KeyCode.DownArrow, false);
            Assert.Equal(0, Lit());

            Press(KeyCode.DownArrow);
            Assert.Equal(1, Lit());
        }

        [Fact]
        public void EscapeCallsTheMenusBackAction()
        {
            Open(3);
            int backs = 0;
            menu.OnEsc = () => backs++;

            Press(KeyCode.Escape);

            Assert.Equal(1, backs);
        }
    }
}
