/*
 * Each test makes chip assets, puts them under the tEquip label and loads the data base plus one
 * frame. It fills the bag with InBag, calls the bag's operations, and reads the results from the
 * bag and from the Stand's EquipmentProcess. The numbers fit a basic room of 4 (a chip needing 2
 * leaves 2), and a base of 100 hp and 1 dash: a chip adding 20 hp shows 120.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // The equipment page's operations on the bag (MyEquipBag) and the stats they give the player (EquipmentProcess, Stand).
    // Getting a chip (PlayerGetEuipment) ends in Stand.Reborn, which needs the whole main scene, so the bag is filled here
    // as that call leaves it: one EquipmentItem per chip with its copies owned.
    public class EquipmentTests : GameWorldFixture
    {
        readonly MyEquipBag bag;
        readonly Stand stand;

        public EquipmentTests()
        {
            NewMyGame();
            bag = MyGame.m.myEquipBag = new MyEquipBag();
            var standObject = new GameObject("Stand");
            stand = MyGame.m.stand = standObject.AddComponent<Stand>();
            // The Stand is disabled so its per-frame code does not run; its EquipmentProcess is
            // set by hand, and the stats the bag's operations change are read from it.
            stand.enabled = false;
            stand.e = standObject.AddComponent<EquipmentProcess>();
        }

        static EquipmentAssetData Chip(string name, int needSpace = 1, SuitType suit = SuitType.None)
        {
            var chip = Asset<EquipmentAssetData>(name);
            chip.needSpace = needSpace;
            chip.suitType = suit;
            return chip;
        }

        EquipmentItem InBag(EquipmentAssetData chip, int copies = 1)
        {
            // numberOwned counts the free copies and drops as copies are worn; totalNumberOwned
            // counts them all.
            var item = new EquipmentItem(chip) { numberOwned = copies, totalNumberOwned = copies };
            bag.equipElementInBag.Add(item);
            return item;
        }

        void Load(params EquipmentAssetData[] chips)
        {
            Catalogue("tEquip", chips);
            LoadResData();
            // A frame passes so the components added in the constructor start before the test
            // acts.
            Engine.Step();
        }

        /// <summary>
        /// The displayed value of the stat row with the given label.
        /// </summary>
        float Shown(string label) { return stand.e.equipValues.First(v => v.displayTagName == label).GetDisplayValue(); }

        [Fact]
        public void PuttingOnAChipTakesACopyUsesRoomAndRaisesTheStats()
        {
            var chip = Chip("equipDashPlus", needSpace: 2);
            chip.equipDashSupplementAdd = 1;
            chip.equipHpMaxAdd = 20;
            Load(chip);
            var item = InBag(chip);

            bag.DoEquip(item);

            // The one copy is worn and 2 of 4 room is left. With one dash added to 1, the dash
            // stack and the dash row read 2; hp shows 100 + 20.
            Assert.Equal(0, item.numberOwned);
            Assert.Equal(2, bag.RemainSpace());
            Assert.Equal("equipDashPlus", bag.GetCurrentEquipByIndex(0).assetDataTagName);
            Assert.Equal(2, stand.dashStackMax);
            Assert.Equal(120, Shown("uiEquipPredictTypeHp"));
            Assert.Equal(2, Shown("uiEquipPredictTypeDash"));
        }

        [Theory]
        [InlineData(0, 1)]
        [InlineData(1, 5)]
        public void AChipWithoutAFreeCopyOrRoomIsRefused(int copies, int needSpace)
        {
            // No free copy, or a chip needing 5 where only 4 is free: nothing is worn, the copies
            // stay and the room is whole.
            var chip = Chip("equipBig", needSpace);
            Load(chip);
            var item = InBag(chip, copies);

            bag.DoEquip(item);

            Assert.Empty(bag.currentEquipedItem);
            Assert.Equal(copies, item.numberOwned);
            Assert.Equal(MyEquipBag.equipSpaceBasic, bag.RemainSpace());
        }

        [Fact]
        public void TakingAChipOffGivesBackItsCopyRoomAndStats()
        {
            var chip = Chip("equipDashPlus", needSpace: 2);
            chip.equipDashSupplementAdd = 1;
            Load(chip);
            var item = InBag(chip);
            bag.DoEquip(item);

            // Unequipping by tag returns the copy and the room, and the dash bonus goes back to 0.
            bag.DoUnequip("equipDashPlus");

            Assert.Equal(1, item.numberOwned);
            Assert.Empty(bag.currentEquipedItem);
            Assert.Equal(MyEquipBag.equipSpaceBasic, bag.RemainSpace());
            Assert.Equal(0, stand.e.equipDashSupplementAdd);
        }

        [Theory]
        [InlineData(3, true)]
        [InlineData(4, false)]
        public void ASwapCountsTheRoomTheOldChipFrees(int newNeedSpace, bool swapped)
        {
            var filler = Chip("equipFiller", 1);
            var old = Chip("equipOld", 2);
            var fresh = Chip("equipNew", newNeedSpace);
            Load(filler, old, fresh);
            bag.DoEquip(InBag(filler));
            var oldItem = InBag(old);
            bag.DoEquip(oldItem);
            var newItem = InBag(fresh);

            // The filler holds 1 of 4 and the old chip frees 2, so a new chip fits when it needs
            // at most 3. It takes the old one's place in the list; a refused swap changes nothing.
            bag.SwitchEquip(newItem, "equipOld");

            Assert.Equal(swapped ? new[] { "equipFiller", "equipNew" } : new[] { "equipFiller", "equipOld" },
                bag.currentEquipedItem.Select(i => i.assetDataTagName));
            Assert.Equal(swapped ? 1 : 0, oldItem.numberOwned);
            Assert.Equal(swapped ? 0 : 1, newItem.numberOwned);
            Assert.Equal(swapped ? 0 : 1, bag.RemainSpace());
        }

        [Fact]
        public void OnlyCompleteSpecialChipsCountFromTheBagOncePerCopy()
        {
            var special = Chip("equipSpecial");
            special.isSpecial = true;
            special.needFragments = 3;
            special.equipHpMaxAdd = 10;
            var plain = Chip("equipPlain");
            plain.equipHpMaxAdd = 5;
            Load(special, plain);
            var specialItem = InBag(special, copies: 2);
            specialItem.AddFragments(2);
            InBag(plain, copies: 3);

            // The first array is what is worn, the second the bag. A special chip with 2 of 3
            // fragments adds nothing, and plain chips add nothing from the bag.
            stand.e.RefreshCurrentEquipContent(new EquipmentItem[0], bag.equipElementInBag.ToArray());
            Assert.Equal(0, stand.e.equipHpMaxAdd);

            specialItem.AddFragments(99);
            // Fragments stop at the number needed.
            Assert.Equal(3, specialItem.fragmentsNum);
            stand.e.RefreshCurrentEquipContent(new[] { new EquipmentItem(plain) }, bag.equipElementInBag.ToArray());
            // Now complete, each of the 2 special copies in the bag adds 10, and the worn plain
            // chip adds 5; the 3 plain copies in the bag still add nothing.
            Assert.Equal(2 * 10 + 5, stand.e.equipHpMaxAdd);
        }

        [Theory]
        [InlineData(SuitType.TypeA, SuitType.TypeA, SuitType.None, SuitType.TypeA)]
        [InlineData(SuitType.TypeC, SuitType.TypeB, SuitType.TypeC, SuitType.TypeC)]
        [InlineData(SuitType.TypeA, SuitType.TypeB, SuitType.TypeC, SuitType.TypeD)]
        [InlineData(SuitType.TypeA, SuitType.TypeB, SuitType.None, SuitType.None)]
        public void TheSuitIsTwoOfATypeOrOneOfEach(SuitType a, SuitType b, SuitType c, SuitType suit)
        {
            var chips = new[] { Chip("equip1", suit: a), Chip("equip2", suit: b), Chip("equip3", suit: c) };
            Load(chips);
            foreach (var chip in chips) bag.DoEquip(InBag(chip));

            // Two of a type give that type, one each of A, B and C gives TypeD, and any other set
            // gives None.
            Assert.Equal(suit, bag.GetCurretSuit());
        }

        [Fact]
        public void ThePreviewShowsTheStatsWithTheChipOnOrOffAndKeepsTheRealOnes()
        {
            var worn = Chip("equipWorn");
            worn.equipHpMaxAdd = 20;
            var tried = Chip("equipTried");
            tried.equipHpMaxAdd = 30;
            Load(worn, tried);
            bag.DoEquip(InBag(worn));
            var hp = stand.e.equipValues.First(v => v.displayTagName == "uiEquipPredictTypeHp");

            // The preview computes 100 + 20 + 30 = 150 with the tried chip added, and 100 with the
            // worn one taken off; the displayed value and equipHpMaxAdd keep the real 120 and 20.
            stand.e.FakeRefreshCurrentEquipContent(tried);
            Assert.Equal(150, hp.GetComputeValue());
            stand.e.FakeRefreshCurrentEquipContent(worn, isEquip: false);
            Assert.Equal(100, hp.GetComputeValue());

            Assert.Equal(120, hp.GetDisplayValue());
            Assert.Equal(20, stand.e.equipHpMaxAdd);
        }

        [Fact]
        public void TheBagShowsAnIncompleteChipsOwnedAndMissingFragments()
        {
            var chip = Chip("equipSpecial");
            chip.needFragments = 3;
            // One fragment of three, on a chip that is never loaded.
            InBag(chip).AddFragments(1);
            Sprite full = Sprite.Create(null, new Rect(0, 0, 1, 1), Vector2.zero);
            // Two separate sprites, so the assertion can tell a full pip from an empty one.
            Sprite empty = Sprite.Create(null, new Rect(0, 0, 1, 1), Vector2.zero);

            // A bag slot with its pool of fragment pips, each pip an Image.
            var sample = Prefab("equipElement", typeof(RectTransform), typeof(Image), typeof(UICustomOptionElement), typeof(UIEquipmentElement));
            var slot = sample.GetComponent<UIEquipmentElement>();
            slot.icon = sample.GetComponent<Image>();
            slot.optionElement = sample.GetComponent<UICustomOptionElement>();
            var fragments = new GameObject("fragments", typeof(RectTransform), typeof(Image), typeof(CommonPool));
            fragments.transform.SetParent(sample.transform);
            slot.fragmentsGroupBG = fragments.GetComponent<Image>();
            slot.fragmentPool = fragments.GetComponent<CommonPool>();
            slot.fragmentPool.sample = Prefab("fragment", typeof(RectTransform), typeof(Image), typeof(CommonPoolElement));
            slot.fragmentPool.group = fragments.transform;
            slot.fragmentFull = full;
            slot.fragmentEmpty = empty;

            // UIPageEquipment.Open refreshes the bag while the page is still hidden, then shows the page.
            var page = new GameObject("UIPageEquipment", typeof(RectTransform));
            page.SetActive(false);
            var bagPool = new GameObject("bagPool", typeof(RectTransform), typeof(EquipmentElementPool)).GetComponent<EquipmentElementPool>();
            bagPool.transform.SetParent(page.transform);
            // The slot held under the inactive prefab holder is the pool's sample.
            bagPool.sample = slot;
            bagPool.isBag = true;
            bagPool.equipmentGroup = bagPool.equipmentSubGroup = bagPool.transform;
            bagPool.Refresh(bag.equipElementInBag);
            page.SetActive(true);

            // One slot for the one chip, with a pip for each needed fragment: the first full, the
            // other two empty.
            var pips = bagPool.activeList.Single().fragmentPool.GetActivedObjects();
            Assert.Equal(new[] { full, empty, empty }, pips.Select(p => p.GetComponent<Image>().sprite));
        }
    }
}
