/*
 * BuffManager tests on a plain object. A BuffItem takes its tag, its length in seconds and an end
 * callback, and optionally a tick interval, a tick callback and whether to tick at once.
 * Engine.Run counts frames at 60 a second, so 60 * 10 is 10 s.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class BuffTests : EngineFixture
    {
        static BuffManager NewManager()
        {
            return new GameObject("Stand").AddComponent<BuffManager>();
        }

        // The heal-potion buff as the player's Stand builds it: 15 s, a heal tick each second and one at once.
        [Fact]
        public void HealPotionBuffHealsEachSecondUntilItExpires()
        {
            var manager = NewManager();
            int heals = 0, ends = 0;
            var buff = new BuffItem("equipHealPosionBuff", 15f, () => ends++, 1, () => heals++, true);

            manager.BuffStart(buff);
            Assert.Equal(1, heals);
            Engine.Run(60 * 10);
            Assert.True(buff.isActive);
            // After 10 s: the tick at once plus about ten more.
            Assert.InRange(heals, 10, 11);

            Engine.Run(60 * 6);
            Assert.False(buff.isActive);
            // Past 15 s the buff is off, with 15 heals in all, the first included, and its end
            // called once.
            Assert.Equal(15, heals);
            Assert.Equal(1, ends);
        }

        [Fact]
        public void StartingATagAgainRestartsTheStoredBuffAndDropsTheNewOne()
        {
            var manager = NewManager();
            int firstEnds = 0, secondEnds = 0;
            manager.BuffStart(new BuffItem("equipMagneticRangeBuff", 7f, () => firstEnds++));
            Engine.Run(60 * 5);

            var second = new BuffItem("equipMagneticRangeBuff", 7f, () => secondEnds++);
            // The same tag 5 s in: the stored buff's timer restarts and the new item is never run.
            manager.BuffStart(second);
            Engine.Run(60 * 5);
            // 10 s after the first start it has not ended, as its 7 s restarted at 5 s; it ends by
            // 13 s.
            Assert.Equal(0, firstEnds);

            Engine.Run(60 * 3);
            Assert.Equal(1, firstEnds);
            Assert.Equal(0, secondEnds);
            Assert.False(second.isActive);
        }

        [Fact]
        public void CancelStopsTheBuffWithoutItsEndAndItCanStartAgain()
        {
            var manager = NewManager();
            int heals = 0, ends = 0;
            var buff = new BuffItem("equipHealPosionBuff", 15f, () => ends++, 1, () => heals++, true);
            manager.BuffStart(buff);
            Engine.Run(60 * 3);
            int healed = heals;

            // Cancelling stops the ticks and skips the end callback; the same item can start
            // again, with its tick at once.
            manager.BuffCancel(buff);
            Engine.Run(60 * 20);
            Assert.False(buff.isActive);
            Assert.Equal(healed, heals);
            Assert.Equal(0, ends);

            manager.BuffStart(buff);
            Assert.True(buff.isActive);
            Assert.Equal(healed + 1, heals);
        }
    }
}
