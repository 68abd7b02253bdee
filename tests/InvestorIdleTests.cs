/*
 * Drives the investor restart and idle mode through the menu taps a player makes, then checks
 * cash, angels and panel texts. Most tests use the shared server, and one starts its own server
 * with idle turned off. The taps go through the MenuPanelTest helpers. StartIdle must buy a
 * manager first, because the idle button only appears once one is bought.
 */
using Common.Base;
using Common.Project;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// As a GameTest, each test gets a new save folder and so plays as a new player with no cash or
    /// angels.
    /// </summary>
    public class InvestorIdleTests : MenuPanelTest
    {
        [Fact]
        public void RestartForInvestorsResetsCashProgressAndAddsTheAngels()
        {
            StartGame();
            Open("InvestorButton");
            // With nothing earned yet the gain button is disabled, and Find fails the test unless
            // the alert text object is active.
            Assert.False(Find(kInvest + "/TGainButton").GetComponent<Button>().interactable);
            Find(kInvest + "/NewAlertText");
            Run("click " + kInvest + "/CloseButton");

            // Buying the manager, the upgrade and one level gives the restart something to undo:
            // business 1 reaches level 2 here.
            AllMoney.GetInstance().AddMoney(1e15);
            Open("ManagerButton");
            BuyManager(11);
            Open("UpgradeButton");
            BuyUpgrade(1);
            Run("click " + kRow1 + "/TLevelUpButton UpLevel");
            Assert.Equal("2", TextOf(kRow1 + "/TLevel"));
            Open("InvestorButton");
            // The preview shows the same 549 that the restart credits below.
            Assert.Equal("549", TextOf(kInvest + "/TAngelGainNumber"));
            Run("click " + kInvest + "/TGainButton");
            Run("click MessageBox/OkButton");

            // Cash is exactly zero after the restart, and the angels equal the preview.
            Assert.Equal(0, Cash());
            Assert.Equal(549, Angels());
            Assert.Equal("549", TextOf(kInvest + "/TAngelNumber"));
            Assert.Equal("1", TextOf(kRow1 + "/TLevel"));
            // No manager discount, no x3 upgrade: level 1 x (1 + 549 x 2%)
            Assert.Equal("4", TextOf(kRow1 + "/TLevelUpCost"));
            // Profit is 1 x (1 + 549 x 2%) = 11.98, and the text drops the fraction.
            Assert.Equal("11", TextOf(kRow1 + "/TProfit"));
            // With cash back at zero, the gain button is disabled again, as at the start.
            Assert.False(Find(kInvest + "/TGainButton").GetComponent<Button>().interactable);
            Find(kInvest + "/NewAlertText");
        }

        [Fact]
        public void RestartKeepsAngelUpgradesAndDropsTheLevelsAndTheirUnlocks()
        {
            StartGame();
            // Upgrade row 15 then takes 100 of these 549 angels, so the second restart leaves 449
            // + 549 = 998.
            GainAngels();
            Open("UpgradeButton");
            BuyUpgrade(15);
            Run("click MainCanvas/UpgradePanel/CloseButton");
            AllMoney.GetInstance().AddMoney(1e6);
            // Two taps of the switch make one level-up add 100 levels, so 1 becomes 101.
            Run("click MainCanvas/SwitchLevelUp");
            Run("click MainCanvas/SwitchLevelUp");
            Run("click " + kRow1 + "/TLevelUpButton UpLevel");
            Assert.Equal("101", TextOf(kRow1 + "/TLevel"));

            GainAngels();

            // level 1 x 2 (all profits) x (1 + 998 x 2%)
            Assert.Equal(998, Angels());
            Assert.Equal("41", TextOf(kRow1 + "/TProfit"));
            Open("UnlockButton");
            // The third unlock row, which is marked once business 1 passes level 25, is unmarked
            // again after the restart.
            Assert.False(Find("MainCanvas/UnlockPanel/Container").transform.GetChild(2).Find("TReached").gameObject.activeSelf);
        }

        [Fact]
        public void IdleModePausesTheBusinessesAcrossARestartAndEndingItAsksTheServer()
        {
            StartGame();
            StartIdle();
            // Business 1 is managed and runs 1 s cycles, yet idle mode must hold cash still
            // through 1.5 s of frames.
            double cash = Cash();
            Run("wait 1.5");
            Assert.Equal(cash, Cash());

            // Restart loads the same saves, so idle mode and its panel come back.
            Restart();
            cash = Cash();
            Find("MainCanvas/IdlePanel");
            // Ending idle mode right away is too short for a reward, so the box says so, the panel
            // goes and the business runs again, raising cash within 3 s.
            Run("click MainCanvas/IdlePanel/EndIdleButton");

            Assert.Equal(Str("idle_mode_short_time_alert"), TextOf("MessageBox/MessageText"));
            Assert.Null(GameObject.Find("MainCanvas/IdlePanel"));
            WaitFor(() => Cash() > cash, 3);
        }

        [Fact]
        public void IdleMoneyFollowsTheTimeAndEndingWithoutLoginPaysNothing()
        {
            StartGame();
            StartIdle();
            double cash = Cash();

            // Business 1 (1 s cycles, profit 1) pays the cycles after the first; past an hour the
            // time counts less: a day and an hour count as 12.5 hours.
            GameManager.GetInstance().AddIdleMoney(120000);
            // 120000 ms is 120 one-second cycles, and without the first that leaves 119.
            Assert.Equal(cash + 119, Cash());
            Frames(1);
            Assert.Equal(string.Format(Str("idle_reward"), "119"), TextOf("MessageBox/MessageText"));
            Run("click MessageBox/OkButton");
            GameManager.GetInstance().AddIdleMoney(25 * 3600000.0);
            // 12.5 hours are 45000 cycles, and without the first that leaves 44999.
            Assert.Equal(cash + 119 + 44999, Cash());
            Run("click MessageBox/OkButton");

            // With no session, ending idle mode shows the network alert and pays nothing.
            PlayerModel.GetInstance().session = null;
            Run("click MainCanvas/IdlePanel/EndIdleButton");
            Assert.Equal(Str("idle_mode_net_alert"), TextOf("MessageBox/MessageText"));
            Run("click MessageBox/OkButton");
            // Resumed: the cycle under way when idle mode began ends, no more.
            Assert.Null(GameObject.Find("MainCanvas/IdlePanel"));
            // The upper bound allows for the one cycle, with profit 1, that finishes on resume.
            Assert.InRange(Cash(), cash + 119 + 44999, cash + 119 + 44999 + 1);
        }

        [Fact]
        public void IdleButtonStaysHiddenWhenTheConfigTurnsIdleOff()
        {
            // The using block kills this server's process at the end, and the shared server stays
            // up.
            using (ServerProcess server = new ServerProcess("--idle", "off"))
            {
                StartGame(server);
                AllMoney.GetInstance().AddMoney(100);
                ManagerDataManager.GetInstance().GetManagerById(0).Buy();
                // The missing button only counts once the server's config is valid, a frame has
                // run and business 1 is managed, which is what would otherwise bring the button.
                WaitFor(() => MonoSingleton<GameConfigManager>.GetInstance().IsValid());
                Frames(2);
                Assert.True(BusinessManager.GetInstance().GetBusinessById(1).Managed);
                Assert.Null(GameObject.Find("MainCanvas/IdleButton"));
            }
        }

        // Buys the manager of business 1 and starts idle mode.
        void StartIdle()
        {
            // 100 cash pays for manager row 1, and the wait keeps the click from coming before the
            // idle button exists.
            AllMoney.GetInstance().AddMoney(100);
            Open("ManagerButton");
            BuyManager(1);
            Run("click MainCanvas/ManagerPanel/CloseButton");
            WaitFor(() => GameObject.Find("MainCanvas/IdleButton") != null);
            Run("click MainCanvas/IdleButton");
            Run("click MessageBox/OkButton");
            Find("MainCanvas/IdlePanel");
        }
    }
}
