/*
 * Checks game rules directly on the singletons, without driving the screen: business level-up
 * costs and affordable counts, profit with unlocks and angels, money formatting in two languages,
 * table parsing, and the network package reader. Business1 loads the business, managers, unlocks
 * and upgrades tables and returns business 1, so each business test starts from loaded data.
 */
using System;
using System.Globalization;
using Common.Base;
using Common.Project;
using Common.Table;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class RulesTests : GameTest
    {
        static Business Business1()
        {
            foreach (string table in new[] { "business", "managers", "unlocks", "upgrades" })
            {
                TableDataManager.GetInstance().LoadTable(table, "Tables/" + table);
            }
            return BusinessManager.GetInstance().GetBusinessById(1);
        }

        [Fact]
        public void LevelUpCostsAreFlooredGeometricSumsAndCountsFollowCash()
        {
            Business b = Business1();
            // floor(4 x 1.07^i) for i = 0..9: 4 4 4 4 5 5 6 6 6 7
            Assert.Equal(4, b.GetLevelUpCost(1));
            // Costs are sums: 4 for one level, 4 + 4 = 8 for two, and the ten terms above add up
            // to 51.
            Assert.Equal(8, b.GetLevelUpCost(2));
            Assert.Equal(51, b.GetLevelUpCost(10));

            AllMoney money = AllMoney.GetInstance();
            // With 50 cash, nine levels are affordable at 44 in all. One more unit of cash makes
            // 51, enough for ten levels.
            money.AddMoney(50);
            b.UpdateCanlevelUp();
            Assert.Equal(9, b.GetCanLevelUp());
            Assert.Equal(44, b.GetCanLevelUpCost());
            money.AddMoney(1);
            // The on-add-money update reaches the same count as the full update.
            b.UpdateCanLevelUpOnAddMoney();
            Assert.Equal(10, b.GetCanLevelUp());
            Assert.Equal(51, b.GetCanLevelUpCost());

            // Eleven levels cost more than the cash, so nothing is bought and the level stays 1.
            b.LevelUp(11);
            Assert.Equal(1, b.Level);
            // Nine levels from level 1 reach level 10 and cost 44, leaving 51 − 44 = 7. That is
            // also the next level's cost, floor(4 × 1.07^9).
            b.LevelUp(9);
            Assert.Equal(10, b.Level);
            Assert.Equal(7, money.GetAllMoney());
            Assert.Equal(7, b.GetLevelUpCost(1));

            // Both counts stop at 200 levels.
            money.AddMoney(1e300);
            b.UpdateCanlevelUp();
            Assert.Equal(200, b.GetCanLevelUp());
            b.UpdateCanLevelUpOnAddMoney();
            Assert.Equal(200, b.GetCanLevelUp());
        }

        [Fact]
        public void ProfitFollowsLevelsUnlocksAndAngels()
        {
            Business b = Business1();
            AllMoney.GetInstance().AddMoney(1e9);
            b.UpdateCanlevelUp();
            b.LevelUp(9);
            // At level 10 the profit is 10 per cycle of 1000 ms.
            Assert.Equal(10, b.GetCurrentProfit());
            Assert.Equal(1000, b.GetCurrentDuration());

            // Speed x2 at level 25, profit x3 at level 100.
            b.LevelUp(20);
            // Level 30 passes the level-25 unlock, so profit is 30 and the duration halves to 500
            // ms. Level 100 then gives 100 × 3 = 300.
            Assert.Equal(30, b.GetCurrentProfit());
            Assert.Equal(500, b.GetCurrentDuration());
            b.LevelUp(70);
            Assert.Equal(300, b.GetCurrentProfit());

            // Each angel adds 2%.
            AllMoney.GetInstance().AddAngel(50);
            // 50 angels at 2% each double it: 300 × 2 = 600.
            Assert.Equal(600, b.GetCurrentProfit());
        }

        [Fact]
        public void MoneyFormatInEnglishAndChinese()
        {
            Host.SetLanguage(SystemLanguage.English);
            MoneyFormat f = MoneyFormat.GetInstance();
            Assert.Equal("999", f.Format(999));
            // The fraction is dropped, not rounded, so 1234567.8 shows as 1,234,567. From a
            // billion upward, the English form switches to E notation.
            Assert.Equal("1,234,567", f.Format(1234567.8));
            Assert.Equal("1.5 E9", f.Format(1.5e9));
            Assert.Equal("1 E12", f.Format(1e12));

            LocalizationManager.GetInstance().language = SystemLanguage.ChineseSimplified;
            // Chinese uses no group separator and the units 亿 (1e8) and 兆 (1e12), so 2.5e9 becomes
            // 25亿. 1.5e16 falls back to E notation.
            Assert.Equal("1234", f.Format(1234));
            Assert.Equal("25亿", f.Format(2.5e9));
            Assert.Equal("1兆", f.Format(1e12));
            Assert.Equal("1.5 E16", f.Format(1.5e16));
        }

        [Fact]
        public void TableDataParsesEachColumnType()
        {
            // Decimals are read with a point wherever the machine uses a comma.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            TableData t = new TableData("rules_test", "Tables/rules_test");
            // A repeated id or column keeps the first; a cell that does not parse reads 0 or empty.
            Assert.Equal(new[] { 7, 3, 9 }, t.GetIDList());
            Assert.False(t.HasId(5));
            Assert.Equal(-3, t.GetInt(7, "count"));
            Assert.Equal("a,b\nc", t.GetString(7, "text"));
            Assert.Equal("plain", t.GetString(3, "text"));
            Assert.Equal(1e12, t.GetDouble(3, "rate"));
            Assert.Equal(0.25f, t.GetFloat(7, "scale"));
            Assert.Equal(new[] { 1, 2, 3 }, t.GetIntArray(7, "list"));
            Assert.Equal(new[] { 5 }, t.GetIntArray(3, "list"));
            Assert.Equal(9000000000, t.GetLong(7, "big"));
            Assert.Equal(new[] { "x", "y,z" }, t.GetStringArray(7, "words"));
            Assert.Equal(0, t.GetInt(9, "count"));
            Assert.Equal("nine", t.GetString(9, "text"));
            Assert.Equal(0, t.GetDouble(9, "rate"));
            Assert.Equal(1.5f, t.GetFloat(9, "scale"));
            Assert.Empty(t.GetIntArray(9, "list"));
            Assert.Equal(12, t.GetLong(9, "big"));
        }

        // The network thread reads each package from a ring buffer, wherever it wraps.
        [Fact]
        public void PackagesAreReadWhereverTheyCrossTheBuffersEnd()
        {
            // r covers every way the header can cross the end. The filler leaves r bytes before
            // the end, so the second header is split r to kHeadSize − r; with r = kHeadSize the
            // header fits whole and only the body wraps.
            for (int r = 1; r <= NetPackage.kHeadSize; r++)
            {
                NetWorkBuffer buffer = new NetWorkBuffer();
                byte[] first = new byte[NetWorkBuffer.kBuffSize - r];
                // Bytes 4 to 7 carry the body length, the filler's size less the header, so the
                // reader takes the filler as one whole package.
                BitConverter.GetBytes(first.Length - NetPackage.kHeadSize).CopyTo(first, 4);
                Receive(buffer, first);
                // InitWithNetBytes returns the number of bytes it consumed, here the filler's full
                // length.
                Assert.Equal(first.Length, new NetPackage().InitWithNetBytes(buffer));

                NetPackage sent = new NetPackage();
                sent.SetProtoData(1003, new msg.s2c_login { session = "s" + r }, 1002);
                Receive(buffer, sent.GetBytes());
                NetPackage read = new NetPackage();
                Assert.Equal(sent.GetBytes().Length, read.InitWithNetBytes(buffer));
                Assert.Equal(1003, read.Id);
                Assert.Equal(1002, read.MsgId);
                Assert.Equal("s" + r, read.GetProtoData<msg.s2c_login>().session);
            }
        }

        static void Receive(NetWorkBuffer buffer, byte[] data)
        {
            // Works like one socket read: the bytes land in receiveOnceBuff, then WriteData
            // appends that many to the ring.
            data.CopyTo(buffer.receiveOnceBuff, 0);
            buffer.WriteData(data.Length);
        }
    }
}
