/*
 * Each test puts unlock items under the tUnlock label and lock-tip lines under langUI, loads the
 * data base, then builds an AchievementManager and reads its lists. skinSnakeB is catalogued
 * before skinSnakeA, so the lists' tag order is visible. One hidden, locked skin is added to show
 * that it is left out.
 */
using System.Linq;
using Xunit;

namespace Game.Tests
{
    // What the achievement manager does without the store: Steam never signs in here, so only the unlockable items'
    // lists (skins, title backgrounds) are built from the data, and achievements are not sent.
    public class AchievementTests : GameWorldFixture
    {
        public AchievementTests()
        {
            NewMyGame();
        }

        static UnlockItemAssetData Item(string name, UnlockItemClassType kind, UnlockItemAccessType access, bool isHide = false)
        {
            var item = Asset<UnlockItemAssetData>(name);
            item.unlockItemClassType = kind;
            item.unlockItemAccessType = access;
            item.isHide = isHide;
            return item;
        }

        void Load()
        {
            Catalogue("tUnlock",
                Item("skinSnakeB", UnlockItemClassType.SnakeSkin, UnlockItemAccessType.Default),
                Item("skinSnakeA", UnlockItemClassType.SnakeSkin, UnlockItemAccessType.ClearTheGame),
                Item("skinSnakeSecret", UnlockItemClassType.SnakeSkin, UnlockItemAccessType.ClearTheGame, isHide: true),
                Item("bgFunding", UnlockItemClassType.TittleBg, UnlockItemAccessType.CrowdfundingDLC),
                Item("bgFree", UnlockItemClassType.TittleBg, UnlockItemAccessType.None),
                Item("feDefault", UnlockItemClassType.FeSkin, UnlockItemAccessType.Default));
            // The lock tips for ClearTheGame and the crowdfunding DLC, one key and line each,
            // which GetLockCondition returns.
            Catalogue("tLang", Lang("langUI", "uiSettingUnlockTipClearTheGame\tClear the story", "uiSettingUnlockTipFundingDLC\tFunding DLC"));
            LoadResData();
        }

        /// <summary>
        /// The tag names of the listed items whose lock state matches locked.
        /// </summary>
        static string[] Tags(System.Collections.Generic.List<UnlockItemObject> list, bool locked)
        {
            return list.Where(i => i.isLock == locked).Select(i => i.data.tagName).ToArray();
        }

        [Fact]
        public void TheSkinListsShowUnlockedItemsAndVisibleLockedOnesInTagOrder()
        {
            Load();

            var manager = new AchievementManager();

            // skinSnakeA comes before skinSnakeB though it was catalogued after it, and
            // skinSnakeSecret, hidden and still locked, is not listed. Only skinSnakeA is locked,
            // as its access is ClearTheGame. bgFree, with access None, gets an empty lock
            // condition; bgFunding gets the langUI line.
            Assert.Equal(new[] { "skinSnakeA", "skinSnakeB" }, manager.currentUnLockSnakeSkins.Select(i => i.data.tagName));
            Assert.Equal(new[] { "skinSnakeA" }, Tags(manager.currentUnLockSnakeSkins, locked: true));
            Assert.Equal(new[] { "bgFree", "bgFunding" }, manager.currentUnLockTittleBgs.Select(i => i.data.tagName));
            Assert.Equal("Funding DLC", manager.GetLockCondition(manager.currentUnLockTittleBgs[1]));
            Assert.Equal("", manager.GetLockCondition(manager.currentUnLockTittleBgs[0]));
            Assert.Equal(new[] { "feDefault" }, Tags(manager.currentUnLockFeSkins, locked: false));
        }

        [Fact]
        public void ClearingTheGameUnlocksItsItems()
        {
            Load();
            var manager = new AchievementManager();

            // Clearing unlocks the ClearTheGame skins and sets the static isClearTheGame, which
            // the fixture resets after the test.
            manager.ClearTheGame();

            Assert.Empty(Tags(manager.currentUnLockSnakeSkins, locked: true));
            Assert.Contains("skinSnakeA", Tags(manager.currentUnLockSnakeSkins, locked: false));
            Assert.True(AchievementManager.isClearTheGame);
        }

        [Fact]
        public void ASavedSkinIsFoundByItsTagAndAnUnknownOneFallsBackToTheFirst()
        {
            Load();
            var manager = new AchievementManager();

            // skinSnakeB is at index 1 of the sorted list; an unknown tag falls back to 0.
            Assert.Equal(1, manager.GetIndex(UnlockItemClassType.SnakeSkin, "skinSnakeB"));
            Assert.Equal(0, manager.GetIndex(UnlockItemClassType.SnakeSkin, "skinRemoved"));
        }

        [Fact]
        public void WithoutTheStoreAchievementsAreNotSentAndNothingFails()
        {
            Load();
            var manager = new AchievementManager();
            MyGame.difficultyValue = 3;
            // Errors logged while loading are dropped, so only these two calls are checked.
            errors.Clear();

            // An unknown achievement tag and a level clear at difficulty 3 log no error or
            // exception, and no DLC counts as active without the store.
            manager.CompleteAchievement("ACHV_NoSuchTag", 1);
            manager.ClearLevel(13);

            Assert.Empty(errors);
            Assert.False(manager.IsMatchActivingDLC(UnlockItemAccessType.CrowdfundingDLC));
        }
    }
}
