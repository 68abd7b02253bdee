/*
 * Drives the game through its screen with command strings such as "click <path> <handler>" and
 * checks the money, levels and business state behind them. Each test starts a game, sets the cash
 * it needs through AllMoney, acts on the top business panel or on the row marked [2], and compares
 * shown texts with the model. The last test restarts to check what is kept.
 */
using System.Diagnostics;
using System.Globalization;
using Common.Base;
using Xunit;

namespace Tests
{
    public class BusinessTests : GameTest
    {
        const string kRow = "MainCanvas/BusinessContainer/BusinessControl(Clone)";
        const string kPanel = kRow + "/TBusinessPanel";
        /// <summary>
        /// Business 2 is the one this button opens; it costs 50, so 60 in hand leaves 10.
        /// </summary>
        const string kOpen = "click " + kRow + "[2]/TBusinessOpenPanel/TBusinessOpenButton OpenBusiness";

        static double Cash()
        {
            return AllMoney.GetInstance().GetAllMoney();
        }

        static Business Business(int id)
        {
            return BusinessManager.GetInstance().GetBusinessById(id);
        }

        [Fact]
        public void StartedCyclePaysItsProfitAfterItsDuration()
        {
            StartGame();
            // Wall time from the start click: the first payout of 1 must not come before 1000 ms.
            Stopwatch clock = Stopwatch.StartNew();
            Run("click " + kPanel + "/TStartButton StartBusiness");
            Assert.Equal(0, Cash());

            WaitFor(() => Cash() > 0);
            Assert.True(clock.ElapsedMilliseconds >= 1000);
            Assert.Equal(1, Cash());
        }

        [Fact]
        public void LevelUpChargesTheShownCostOfEachSwitchPosition()
        {
            StartGame();
            AllMoney.GetInstance().AddMoney(10000);
            // x1, then x10, then x100 (not affordable) on to Max.
            int[] counts = new int[3];
            for (int i = 0; i < 3; i++)
            {
                for (int c = 0; c < i; c++)
                {
                    Run("click MainCanvas/SwitchLevelUp");
                }
                double cost = double.Parse(TextOf(kPanel + "/TLevelUpCost"), NumberStyles.AllowThousands, CultureInfo.InvariantCulture);
                // Skips the label's first two characters and reads the rest as how many levels one
                // click adds.
                counts[i] = int.Parse(TextOf(kPanel + "/TCanLevelUp").Substring(2));
                int level = int.Parse(TextOf(kPanel + "/TLevel"));
                double cash = Cash();

                Run("click " + kPanel + "/TLevelUpButton UpLevel");
                Assert.Equal(cash - cost, Cash());
                Assert.Equal(level + counts[i], int.Parse(TextOf(kPanel + "/TLevel")));
            }
            // With 10000 in hand the Max position buys 65 levels.
            Assert.Equal(new[] { 1, 10, 65 }, counts);
        }

        [Fact]
        public void OpeningChargesTheOpenCostOnceAffordable()
        {
            StartGame();
            Run(kOpen);
            Assert.False(Business(2).Opened);

            AllMoney.GetInstance().AddMoney(60);
            Run(kOpen);
            Assert.True(Business(2).Opened);
            Assert.Equal(10, Cash());
        }

        [Fact]
        public void ProgressAndSwitchAreKeptAfterRestart()
        {
            StartGame();
            AllMoney.GetInstance().AddMoney(1000);
            Run("click MainCanvas/SwitchLevelUp");
            Run("click " + kPanel + "/TLevelUpButton UpLevel");
            Run(kOpen);
            string shown = TextOf("MainCanvas/SwitchLevelUp");

            Restart();
            // 1000 less 51 for ten levels at x10 and 50 for opening business 2; the level goes
            // from 1 to 11.
            Assert.Equal(1000 - 51 - 50, Cash());
            Assert.Equal("11", TextOf(kPanel + "/TLevel"));
            Assert.True(Business(2).Opened);
            Assert.Equal(LevelUpType.Ten, MonoSceneSingleton<GameManager>.GetInstance().levelUpType);
            Assert.Equal(shown, TextOf("MainCanvas/SwitchLevelUp"));
        }
    }
}
