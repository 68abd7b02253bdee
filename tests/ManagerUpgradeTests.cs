/*
 * Opens the manager, upgrade, investor and unlock panels through the main menu and buys list rows
 * by their position. The tests then check cash, angels, levels, durations and texts. MenuPanelTest
 * holds the scene paths and tap helpers that the investor tests share. ManagerUpgradeTests covers
 * managers paid in cash or angels, cash and angel upgrades, and the unlock panels that level-ups
 * bring up.
 */
using Common.Base;
using Common.Project;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The main screen's menu panels, reached as a player reaches them.
    /// </summary>
    public abstract class MenuPanelTest : GameTest
    {
        protected const string kRow1 = "MainCanvas/BusinessContainer/BusinessControl(Clone)/TBusinessPanel";
        protected const string kManagers = "MainCanvas/ManagerPanel/TMask/ManagerContainer";
        protected const string kUpgrades = "MainCanvas/UpgradePanel/Container";
        protected const string kInvest = "MainCanvas/InvestmentPanel";

        /// <summary>
        /// Each panel is reached as a player reaches it: open the game menu, then tap the panel's
        /// button.
        /// </summary>
        protected void Open(string menuButton)
        {
            Run("click MainCanvas/MenuButton");
            Run("click MainCanvas/GameMenu/" + menuButton);
        }

        protected void BuyManager(int row)
        {
            Run("click " + kManagers + "/ManagerItem(Clone)[" + row + "]/TBuyButton Buy");
        }

        protected void BuyUpgrade(int row)
        {
            Run("click " + kUpgrades + "/UpgradeItem(Clone)[" + row + "]/BuyButton OnBuy");
        }

        // A restart for investors with 10^15 earned: 549 more angels, here and on the server.
        protected void GainAngels()
        {
            // 1e15 cash is what yields the 549 angels.
            AllMoney.GetInstance().AddMoney(1e15);
            Open("InvestorButton");
            Run("click " + kInvest + "/TGainButton");
            Run("click MessageBox/OkButton");
            // The panel is closed so that the next Open starts from the main screen.
            Run("click " + kInvest + "/CloseButton");
        }

        protected static int Count(string path)
        {
            // Counts direct children only, so the number of items in a list.
            return Find(path).transform.childCount;
        }

        protected static double Cash()
        {
            return AllMoney.GetInstance().GetAllMoney();
        }

        protected static double Angels()
        {
            return AllMoney.GetInstance().GetAllAngel();
        }
    }

    public class ManagerUpgradeTests : MenuPanelTest
    {
        [Fact]
        public void ManagerListHoldsTheUnboughtAndACashRunManagerRunsItsBusiness()
        {
            StartGame();
            // Manager row 1 costs 100 of the 150, which leaves the 50 checked below.
            AllMoney.GetInstance().AddMoney(150);
            Open("ManagerButton");
            // The list starts with 17 unbought managers, and buying one removes its item.
            Assert.Equal(17, Count(kManagers));

            BuyManager(1);

            Assert.Equal(50, Cash());
            Assert.Equal(16, Count(kManagers));
            // The managed business earns without a tap, so cash grows within 3 s.
            WaitFor(() => Cash() > 50, 3);
            Run("click MainCanvas/ManagerPanel/CloseButton");
            Open("ManagerButton");
            Assert.Equal(16, Count(kManagers));
            Assert.Equal(Str("manager_1"), TextOf(kManagers + "/ManagerItem(Clone)/TName"));
        }

        [Fact]
        public void CheaperManagersLowerLevelUpCostsAndAngelManagersTakeTheServersBalance()
        {
            StartGame();
            AllMoney.GetInstance().AddMoney(1000500);
            // More angels here than the server knows of.
            AllMoney.GetInstance().AddAngel(100);
            Open("ManagerButton");
            // Each cheaper manager lowers business 1's level-up cost at once: 4, then 3, then 0.
            Assert.Equal("4", TextOf(kRow1 + "/TLevelUpCost"));
            BuyManager(11);
            Assert.Equal("3", TextOf(kRow1 + "/TLevelUpCost"));
            BuyManager(14);
            Assert.Equal("0", TextOf(kRow1 + "/TLevelUpCost"));

            // The server's own count lacks the 100 local angels, so it refuses this manager and
            // the manager stays not got.
            BuyManager(13);
            Assert.Equal(Str("angle_not_enough"), TextOf("MessageBox/MessageText"));
            Assert.False(ManagerDataManager.GetInstance().GetManagerById(13).got);
            Run("click MessageBox/OkButton");
            Run("click MainCanvas/ManagerPanel/CloseButton");

            // After the restart the server also knows of 549 angels. The manager takes 110 of the
            // local 649, leaving 539.
            GainAngels();
            Open("ManagerButton");
            BuyManager(14);
            Assert.True(ManagerDataManager.GetInstance().GetManagerById(13).got);
            Assert.Equal(539, Angels());
        }

        [Fact]
        public void CashUpgradeSpendsCashAndAngelUpgradesRaiseProfitLevelsAndAngelFactor()
        {
            StartGame();
            // 1000 cash pays exactly for upgrade row 1, leaving 0, and it trebles business 1's
            // profit from 1 to 3.
            AllMoney.GetInstance().AddMoney(1000);
            Open("UpgradeButton");
            Assert.Equal(17, Count(kUpgrades));

            BuyUpgrade(1);

            Assert.Equal(0, Cash());
            Assert.Equal("3", TextOf(kRow1 + "/TProfit"));
            Assert.Equal(16, Count(kUpgrades));

            Run("click MainCanvas/UpgradePanel/CloseButton");
            GainAngels();
            AllMoney.GetInstance().AddMoney(1000);
            // One tap of the switch makes a level-up add 10, so the two taps take business 1 from
            // 1 to 11 to 21.
            Run("click MainCanvas/SwitchLevelUp");
            Run("click " + kRow1 + "/TLevelUpButton UpLevel");
            Run("click " + kRow1 + "/TLevelUpButton UpLevel");
            Open("UpgradeButton");
            // +10 levels carry business 1 from 21 past its speed unlock at 25.
            BuyUpgrade(16);
            // The upgrade at row 16 cost 50 angels: 549 becomes 499.
            Assert.Equal(499, Angels());
            Assert.Equal("31", TextOf(kRow1 + "/TLevel"));
            // 500 ms is half of business 1's 1000 ms cycle.
            Assert.Equal(500, BusinessManager.GetInstance().GetBusinessById(1).GetCurrentDuration());
            Assert.Equal(Str("business_1") + ": " + Str("unlock_speed_x2"), TextOf("UnlockShowCanvas/UnlockText"));
            Run("click UnlockShowCanvas/CloseButton");
            // Business 2 gets the same 10 levels, going from 1 to 11.
            Assert.Equal(11, BusinessManager.GetInstance().GetBusinessById(2).GetCurrentLevel());
            BuyUpgrade(16);
            // This purchase takes 20 angels, down to 479, and the factor rises to 3% per angel
            // from the 2% the earlier tests show.
            Assert.Equal(1 + 479 * 0.03, AllMoney.GetInstance().GetAngelFactor(), 9);
            BuyUpgrade(15);
            // level 31 x 2 x (1 + 379 x 3%)
            Assert.Equal("766", TextOf(kRow1 + "/TProfit"));
            // Row 15 takes 100 angels, so 479 becomes 379.
            Assert.Equal(379, Angels());
        }

        [Fact]
        public void UnpaidUpgradesAreNotCounted()
        {
            StartGame();
            // No cash: the row refuses the tap, and a purchase anyway buys nothing.
            Open("UpgradeButton");
            Assert.False(Find(kUpgrades + "/UpgradeItem(Clone)/BuyButton").GetComponent<Button>().interactable);
            UpgradesManager.GetInstance().BuyUpgrade(1, CostType.Money);
            Assert.Equal(1, UpgradesManager.GetInstance().GetProfitFactor(1));

            // More angels here than the server knows of: it refuses all profits x2.
            AllMoney.GetInstance().AddAngel(100);
            BuyUpgrade(15);
            Assert.Equal(Str("angle_not_enough"), TextOf("MessageBox/MessageText"));
            // The 100 local angels at 2% give 1 x (1 + 2) = 3. A granted x2 would have shown 6.
            Assert.Equal(3, BusinessManager.GetInstance().GetBusinessById(1).GetCurrentProfit());
            // After the refusal, the list still holds all 17 upgrades and the angels stay at 100.
            Assert.Equal(17, Count(kUpgrades));
            Assert.Equal(100, Angels());
        }

        [Fact]
        public void LevelUpReachingAnUnlockShowsItAndTheListMarksIt()
        {
            StartGame();
            // After three taps of the switch, one level-up with 500 cash takes business 1 from 1
            // to 35. That passes the unlock at 25 but not the one at 50.
            AllMoney.GetInstance().AddMoney(500);
            for (int i = 0; i < 3; i++)
            {
                Run("click MainCanvas/SwitchLevelUp");
            }

            Run("click " + kRow1 + "/TLevelUpButton UpLevel");

            Assert.Equal("35", TextOf(kRow1 + "/TLevel"));
            Assert.Equal(Str("business_1") + ": " + Str("unlock_speed_x2"), TextOf("UnlockShowCanvas/UnlockText"));
            Assert.Equal(500, BusinessManager.GetInstance().GetBusinessById(1).GetCurrentDuration());
            Run("click UnlockShowCanvas/CloseButton");
            // Closing the only queued panel removes the canvas.
            Assert.Null(GameObject.Find("UnlockShowCanvas"));
            Open("UnlockButton");
            Transform rows = Find("MainCanvas/UnlockPanel/Container").transform;
            Assert.Equal(42, rows.childCount);
            Assert.True(rows.GetChild(2).Find("TReached").gameObject.activeSelf);
            Assert.False(rows.GetChild(3).Find("TReached").gameObject.activeSelf);
        }

        [Fact]
        public void UnlocksQueueOnePanelPerLevelUpAndMultiplySpeedAndProfit()
        {
            StartGame();
            // Two taps mean 100 levels per level-up, so business 1 goes from 1 to 101 to 201.
            AllMoney.GetInstance().AddMoney(1e8);
            Run("click MainCanvas/SwitchLevelUp");
            Run("click MainCanvas/SwitchLevelUp");
            Run("click " + kRow1 + "/TLevelUpButton UpLevel");
            Run("click " + kRow1 + "/TLevelUpButton UpLevel");

            string speed = Str("business_1") + ": " + Str("unlock_speed_x2");
            string profit = Str("business_1") + ": " + Str("unlock_profit_x3");
            // Each level-up queues one panel. The first lists three unlocks; closing it shows the
            // second, which holds only the profit one.
            Assert.Equal(speed + "\n" + speed + "\n" + profit, TextOf("UnlockShowCanvas/UnlockText"));
            Run("click UnlockShowCanvas/CloseButton");
            Assert.Equal(profit, TextOf("UnlockShowCanvas/UnlockText"));
            Run("click UnlockShowCanvas/CloseButton");
            Assert.Null(GameObject.Find("UnlockShowCanvas"));
            // Level 201: its own unlocks at 25 and 50 and all businesses' at 50 and 150 halve the
            // time; those at 100 and 200 treble the profit.
            Business b = BusinessManager.GetInstance().GetBusinessById(1);
            // Four halvings: 1000 ms / 16 = 62.5 ms.
            Assert.Equal(1000 / 16.0, b.GetCurrentDuration());
            // With no angels, profit is 201 x 3 x 3 = 1809, and the comma groups the thousands.
            Assert.Equal("1,809", TextOf(kRow1 + "/TProfit"));
        }
    }
}
