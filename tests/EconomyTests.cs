/*
 * Checks the game economy through live managers after booting to the main scene: lives and their
 * timed refill, unlimited-life periods, inventory limits, bank purchases, reward packs, the update
 * reward, the daily gift, special offers, the spin and the lives popup. Timed rules are tested by
 * one frame that carries a large time step, followed by a few plain frames so the managers'
 * updates react to the new clock. Coins, Project and Scene are helpers from the statically
 * imported GameRunScenes.
 */
using System.Linq;
using com.calnero.managers.exchangeManager;
using com.calnero.managers.inventoryManager;
using Core.Model;
using FluxCore;
using Match3;
using TMPro;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.GameRunScenes;

namespace Game.Tests
{
    public class EconomyTests
    {
        [Fact]
        public void LivesAreSpentCappedAndRefilledOnePerPeriodByTheClock()
        {
            var run = new GameRun().ToMainScene().FinishCutscene();
            var lives = Project<LifeManager>();
            // SpendLife returns the lives left, so 5 - 1 = 4. Asking for 5 when 4 are held returns
            // -1, and GainLife(3) from 4 is capped at 5.
            Assert.Equal(5, lives.GetLife());
            Assert.Equal(4, lives.SpendLife(1, 0));
            Assert.Equal(-1, lives.SpendLife(5, 0));
            Assert.Equal(5, lives.GainLife(3, 0));
            lives.SpendLife(2, 0);
            // Spending 2 leaves 3 lives, and the refill timer then reads just under 1800 seconds.
            Assert.InRange(lives.GetNextUpdateRemainingTime(), 1790, 1800);

            // One frame carrying 1800 seconds, then two plain frames, return exactly one life (3
            // to 4). The second period brings it to 5.
            run.Frames(1, 1800f);
            run.Frames(2);
            Assert.Equal(4, lives.GetLife());
            run.Frames(1, 1800f);
            run.Frames(2);
            Assert.Equal(5, lives.GetLife());
            // Once the count is at the cap, the refill timer reports 0.
            Assert.Equal(0, lives.GetNextUpdateRemainingTime());
            run.NoErrors();
        }

        [Fact]
        public void UnlimitedLivesStartExtendAndFinishWithAFullRefill()
        {
            var run = new GameRun().ToMainScene().FinishCutscene();
            var lives = Project<LifeManager>();
            var unlimited = Project<UnlimitedTypeManager>();
            // All 5 lives are spent first. During the unlimited period SpendLife returns 0, yet
            // HasLife is true.
            lives.SpendLife(5, 0);
            Project<ExchangeManager>().CommitExchange(new ExchangeData(ExchangeType.Utility, (int)UnlimitedType.Life, 600));
            Assert.True(unlimited.IsActive(UnlimitedType.Life));
            Assert.Equal(0, lives.SpendLife(1, 0));
            Assert.True(lives.HasLife());
            Project<ExchangeManager>().CommitExchange(new ExchangeData(ExchangeType.Utility, (int)UnlimitedType.Life, 600));
            // A second 600 extends the same period, so about 1200 seconds remain.
            Assert.InRange(unlimited.GetRemainingTime(UnlimitedType.Life), 1190, 1200);

            // When the period ends, lives are refilled to 5 rather than left at the 0 they had.
            run.Frames(1, 1200f);
            run.Frames(1);
            Assert.False(unlimited.IsActive(UnlimitedType.Life));
            Assert.Equal(5, lives.GetLife());
            run.NoErrors();
        }

        [Fact]
        public void InventoryHandlersRefuseNegativeTotalsAndClampLivesAndBoosters()
        {
            var run = new GameRun().ToMainScene().FinishCutscene();
            var inventory = Project<InventoryManager>();
            var coins = Coins();
            // Taking one coin more than is held is refused, and the balance stays unchanged.
            Assert.False(inventory.Process(new ExchangeData(ExchangeType.Score, (int)ScoreType.Coin, -coins - 1), 0));
            Assert.Equal(coins, Coins());
            // Adding 4 lives to a full count is accepted but clamped to 5.
            Assert.True(inventory.Process(new ExchangeData(ExchangeType.Score, (int)ScoreType.Life, 4), 0));
            Assert.Equal(5, inventory.GetValue(ExchangeType.Score, (int)ScoreType.Life));
            // Adding 120 Rainbow boosters is accepted and clamped to 99.
            Assert.True(inventory.Process(new ExchangeData(ExchangeType.Booster, (int)BoosterType.Rainbow, 120), 0));
            Assert.Equal(99, inventory.GetValue(ExchangeType.Booster, (int)BoosterType.Rainbow));
            // A negative Hammer change is refused, as the coin case was.
            Assert.False(inventory.Process(new ExchangeData(ExchangeType.Booster, (int)BoosterType.Hammer, -1), 0));
            run.NoErrors();
        }

        [Fact]
        public void TheBankListsThePackagesAndOnlyAPaidPurchaseGivesItsCoins()
        {
            var run = new GameRun().ToMainScene().FinishCutscene();
            var bank = Project<PopupManager>().Show<BankPopup>();
            run.Frames(2);
            // All TMP texts on each special card are joined into one string, so price and
            // description can be matched with Contains.
            var prices = bank.GetComponentsInChildren<BankSpecialPackage>(true)
                .Select(card => string.Join(" ", card.GetComponentsInChildren<TextMeshProUGUI>(true).Select(t => t.text)));
            Assert.Equal(2, prices.Count());
            Assert.Contains("$0.99", prices.First());
            Assert.Contains("1h unlimited lives", prices.First());
            var coinCards = bank.GetComponentsInChildren<BankPackage>(true);
            Assert.Equal(2, coinCards.Length);

            var coins = Coins();
            // Without a paid purchase, clicking buy grants nothing and leaves the button enabled.
            var buy = coinCards[0].GetComponentInChildren<Button>();
            buy.onClick.Invoke();
            Assert.Equal(coins, Coins());
            Assert.True(buy.enabled);
            // PayNextPurchase lets the mock store complete the next "coins.small" purchase. The
            // same click then adds 1000 coins, and the payment total reads 2.
            Store.PayNextPurchase("coins.small");
            buy.onClick.Invoke();
            Assert.Equal(coins + 1000, Coins());
            Assert.Equal(2, Project<FluxPaymentManager>().GetTotalPayment());
            run.NoErrors();
        }

        [Fact]
        public void AClaimedRewardPackAddsItsItems()
        {
            var run = new GameRun().ToMainScene().FinishCutscene();
            var pack = Project<RewardPackManager>().Get("WeeklyEvent.Silver");
            // The pack's rewards are committed with its id. Afterwards the coin total is 700 and
            // one Hammer is held.
            Project<ExchangeManager>().CommitExchanges(pack.Rewards, 0, pack.Id);
            Assert.Equal(700, Coins());
            Assert.Equal(1, Project<InventoryManager>().GetValue(ExchangeType.Booster, (int)BoosterType.Hammer));
            run.NoErrors();
        }

        [Fact]
        public void AStartAfterAnUpdateGivesTheUpdateRewardOnce()
        {
            // The version is set before the first boot and raised before the second, which adds
            // 500 coins. A third boot on the same version adds nothing more.
            Application.version = "1.25.2";
            var run = new GameRun().ToMainScene();
            var coins = Coins();
            Application.version = "1.25.3";
            run = new GameRun(run.SaveFolder).ToMainScene();
            Assert.Equal(coins + 500, Coins());
            run = new GameRun(run.SaveFolder).ToMainScene();
            Assert.Equal(coins + 500, Coins());
            run.NoErrors();
        }

        [Fact]
        public void TheDailyGiftUnlocksByLevelIsClaimedAndCoolsDown()
        {
            var run = new GameRun().ToMainScene().FinishCutscene();
            var gift = Project<DailyGiftManager>();
            // The gift is not ready at the start and becomes ready once the level is set to 5.
            Assert.False(gift.IsDailyGiftReady());
            Project<MockScoreManager>().SetLevelCheat(5);
            Assert.True(gift.IsDailyGiftReady());

            var popup = Project<PopupManager>().Show<DailyGiftPopup>();
            run.Frames(1);
            var coins = Coins();
            popup.GetComponentInChildren<Button>().onClick.Invoke();
            Assert.True(Coins() > coins);
            Assert.False(gift.IsDailyGiftReady());
            // After claiming, the cooldown reads just under 43200 seconds, and once that time
            // passes the gift is ready again.
            Assert.InRange(gift.GetRemainingTime(), 43190, 43200);
            run.Frames(1, 43200f);
            run.Frames(1);
            Assert.True(gift.IsDailyGiftReady());
            run.NoErrors();
        }

        [Fact]
        public void SpecialOfferRulesPickTheOfferShown()
        {
            var run = new GameRun().ToMainScene().FinishCutscene();
            var offers = Project<SpecialOfferManager>();
            // Below the needed level, asking for an offer activates none.
            offers.RequestNewSpecialOffer();
            Assert.False(offers.HaveActiveOffer());

            // At level 10 offer 1 is shown. After 86400 seconds it has expired.
            Project<MockScoreManager>().SetLevelCheat(10);
            offers.RequestNewSpecialOffer();
            Assert.Equal(1, offers.GetActiveSpecialOffer().Id);
            run.Frames(1, 86400f);
            run.Frames(1);
            Assert.False(offers.HaveActiveOffer());
            // The cycle keeps the first offer back, so the next one in priority shows.
            offers.RequestNewSpecialOffer();
            Assert.Equal(2, offers.GetActiveSpecialOffer().Id);
            run.NoErrors();
        }

        [Fact]
        public void SpinCoolsDownFromItsUnlockLevelAndTheJackpotHandsOutItsRewards()
        {
            var run = new GameRun().ToMainScene().FinishCutscene();
            var spin = Project<SpinManager>();
            // The spin is locked until level 5. After spinning it cools down for 43200 seconds.
            Assert.False(spin.IsSpinReady());
            Project<MockScoreManager>().SetLevelCheat(5);
            Assert.True(spin.IsSpinReady());
            spin.OnSpin();
            Assert.False(spin.IsSpinReady());
            run.Frames(1, 43200f);
            run.Frames(1);
            Assert.True(spin.IsSpinReady());

            var jackpot = Project<PopupManager>().Show<JackpotPopup>();
            // Single throws unless the spin data has exactly one jackpot package.
            jackpot.Init(spin.SpinPackageCollection.Packages.Single(p => p.IsJackpot()));
            run.Frames(1);
            // The click is simulated with a null event. Ten frames later the rewards are given and
            // the popup has closed.
            jackpot.OnPointerClick(null);
            run.Frames(10);
            Assert.Equal(1000, Coins());
            Assert.Equal(1, Project<InventoryManager>().GetValue(ExchangeType.Booster, (int)BoosterType.DoublePlanes));
            Assert.True(Project<UnlimitedTypeManager>().IsActive(UnlimitedType.Life));
            Assert.False(Project<PopupManager>().IsOpen<JackpotPopup>());
            run.NoErrors();
        }

        [Fact]
        public void TheLivesPopupShowsTheLivesAndAtZeroRefillsThroughTheInventoryOrOpensTheBank()
        {
            var run = new GameRun().ToMainScene().FinishCutscene();
            var lives = Project<LifeManager>();
            lives.SpendLife(2, 0);
            var popups = Project<PopupManager>();
            var popup = popups.Show<LivesPopup>();
            run.Frames(1);
            // 5 - 2 = 3 lives are shown. The time starts with "29:5" because just under 1800
            // seconds remain, shown as minutes and seconds.
            Assert.Equal("3", popup.transform.Find("Life").GetComponent<TextMeshProUGUI>().text);
            Assert.Equal("More lives", popup.transform.Find("Title").GetComponent<TextMeshProUGUI>().text);
            Assert.Equal("Next life in", popup.transform.Find("NextText").GetComponent<TextMeshProUGUI>().text);
            Assert.StartsWith("29:5", popup.transform.Find("Time").GetComponent<TextMeshProUGUI>().text);
            var refill = popup.transform.Find("RefillButton").GetComponent<Button>();
            // The refill button stays hidden while lives remain.
            Assert.False(refill.gameObject.activeSelf);

            // Spending 3 reaches 0, one life returns after 1800 seconds, and spending it reaches 0
            // again. The refill button then shows with a cost of 900.
            lives.SpendLife(3, 0);
            run.Frames(1, 1800f);
            run.Frames(2);
            lives.SpendLife(1, 0);
            Assert.True(refill.gameObject.activeSelf);
            Assert.Equal("900", popup.transform.Find("RefillCost").GetComponent<TextMeshProUGUI>().text);
            // Here the click opens the bank instead of refilling.
            refill.onClick.Invoke();
            run.Frames(2);
            Assert.True(popups.IsOpen<BankPopup>());
            popups.Hide<BankPopup>();
            // With 2000 coins added, the same click spends 900, fills lives to 5 and closes the
            // popup.
            Project<InventoryManager>().Process(new ExchangeData(ExchangeType.Score, (int)ScoreType.Coin, 2000), 0);
            var coins = Coins();
            refill.onClick.Invoke();
            Assert.Equal(coins - 900, Coins());
            Assert.Equal(5, lives.GetLife());
            Assert.False(popups.IsOpen<LivesPopup>());
        }
    }
}
