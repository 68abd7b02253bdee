/*
 * Tests the city mode end to end against a server process: the game is driven through its screen
 * with "click", "tap" and "set" commands, while rival players are made by sending login and
 * profile requests to the same server directly. Join sets mServer, so a test that uses Rival or
 * Restart(mServer) must call Join first. The asserts follow angel balances, lot locks, the store
 * chain kiosk, corner shop and supermarket, the profit factor, the ladder and the return to the
 * main screen. Several check that a refusal by the server leaves the local state as it was.
 */
using System;
using Common.Base;
using Common.Project;
using msg;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class CityTests : GameTest
    {
        const string kLots = "World/FieldRoot/field(Clone)";
        const string kUpgrade = "CWCanvas/UpgradeStorePanel/";

        ServerProcess mServer;

        // Logs in, then names the player: the profile's submit also hands the angels to the server.
        void Join(double angels, ServerProcess server = null)
        {
            // Without an explicit server the shared one is used; the ladder test passes its own,
            // so its ranking holds only the three players it makes.
            mServer = server ?? ServerProcess.Shared;
            StartGame(mServer);
            // Added before the profile is submitted, so the submit carries this balance to the
            // server.
            AllMoney.GetInstance().AddAngel(angels);
            Run("click MainCanvas/AvatarImage");
            Run("set MainCanvas/PlayerNamePanel/NicknameText " + Unique());
            Run("click MainCanvas/PlayerNamePanel/SubmitButton");
            Run("click MessageBox/OkButton");
            Run("click MainCanvas/PlayerNamePanel/CloseButton");
        }

        static string LotText(int n, string child)
        {
            Transform t = Lot(n).Find(child);
            // Gives null for an inactive child, so an assert on null means the label is hidden,
            // not that the lot is missing.
            return t.gameObject.activeSelf ? t.GetComponent<TextMesh>().text : null;
        }

        static double Factor()
        {
            // 1 with no working store, 1.3 with a kiosk and 1.9 with a corner shop, as the tests
            // below check.
            return CWManager.GetInstance().GetCWFactor();
        }

        // A second player played by the test: logged in on a device of its own, named, with angels.
        s2c_login Rival(double angels)
        {
            // A new device id on each call gives a new account; the other login fields are sent
            // empty.
            c2s_login login = new c2s_login { name = "", password = "", version = "", dataeye_id = "", device_type = "", device_id = Unique() };
            s2c_login rival = mServer.Ask<c2s_login, s2c_login>((int)ID.ID_c2s_login, login);
            // The angels go in the angle field, so the rival starts with that balance on the
            // server.
            c2s_update_player_info info = new c2s_update_player_info { player_id = rival.player_id, session = rival.session, nickname = Unique(), angle = angels };
            mServer.Ask<c2s_update_player_info, s2c_update_player_info>((int)ID.ID_c2s_update_player_info, info);
            return rival;
        }

        void BuildKiosk()
        {
            // Taps the first lot, buys the first store item, the kiosk, whose price is 10, and
            // confirms.
            Run("tap " + kLots);
            Run("click CWCanvas/StorePanel/StoreItemContainer/building_store_item(Clone) OnBuy");
            Run("click MessageBox/OkButton");
        }

        [Fact]
        public void EnterBuildsTheOwnTownPlaysTheGuideAndBlocksTheMainScreen()
        {
            Join(150);
            Run("click MainCanvas/CWButton");

            // The own town has 12 lots: lot 1 starts unlocked, lot 12 locked.
            Assert.Equal(12, Find("World/FieldRoot").transform.childCount);
            Assert.False(Lot(1).Find("LockSprite").gameObject.activeSelf);
            Assert.Equal("Lot 12", LotText(12, "FieldNameText"));
            Assert.True(Lot(12).Find("LockSprite").gameObject.activeSelf);
            Assert.Equal("150", TextOf("CWCanvas/AngleCount"));
            // The guide has five pages; each click on the panel shows the next, and after the
            // fifth the panel is gone.
            for (int i = 1; i <= 5; i++)
            {
                Assert.Equal(Str("cw_guide_" + i), TextOf("CWCanvas/SecretaryPanel/Words"));
                Run("click CWCanvas/SecretaryPanel");
            }
            Assert.Null(GameObject.Find("CWCanvas/SecretaryPanel"));
            // The main screen's menu does not open while the city is shown.
            Run("click MainCanvas/MenuButton");
            Assert.Null(GameObject.Find("MainCanvas/GameMenu"));
        }

        [Fact]
        public void EnterAsksForANicknameThenForInvestorsAndAFailedLoadKeepsTheMainScreen()
        {
            // No Join here, so the player has no nickname and the city asks for one first.
            StartGame();
            AllMoney.GetInstance().AddAngel(100);
            Run("click MainCanvas/CWButton");
            Assert.Equal(Str("need_name_before_cw"), TextOf("MessageBox/MessageText"));
            Run("click MessageBox/OkButton");
            Assert.True(Find("MainCanvas/PlayerNamePanel").activeSelf);

            // An expired session: the city stays closed and the main screen keeps its taps.
            PlayerModel.GetInstance().nickname = "named";
            PlayerModel.GetInstance().session = "expired";
            Run("click MainCanvas/CWButton");
            Assert.Null(GameObject.Find("World"));
            Run("click MainCanvas/MenuButton");
            Find("MainCanvas/GameMenu");

            // With 99 angels the main screen offers no city button, so OnCW is called directly;
            // its alert shows one frame later, formatted with 100.
            AllMoney.GetInstance().UseAngel(1);
            Assert.Null(GameObject.Find("MainCanvas/CWButton"));
            Find("MainCanvas").GetComponent<GameManager>().OnCW();
            Frames(1);
            Assert.Equal(string.Format(Str("first_enter_cw_alert"), 100), TextOf("MessageBox/MessageText"));
            Run("click MessageBox/OkButton");
            Find("MainCanvas/InvestmentPanel");
        }

        [Fact]
        public void UnlockingALotPaysItsCostAndTheServerKeepsIt()
        {
            Join(1000);
            Run("click MainCanvas/CWButton");
            // Lot 2 costs 100, so 1000 becomes 900 and the lot's name label is hidden once it is
            // open.
            Run("tap " + kLots + "[2]");
            Assert.Equal("Lot 2", TextOf("CWCanvas/UnlockFieldPanel/Name"));
            Assert.Equal("100", TextOf("CWCanvas/UnlockFieldPanel/Cost"));
            Run("click CWCanvas/UnlockFieldPanel/BuyButton");

            Assert.Null(GameObject.Find("CWCanvas/UnlockFieldPanel"));
            Assert.Equal("900", TextOf("CWCanvas/AngleCount"));
            Assert.Null(LotText(2, "FieldNameText"));

            // A later visit with property: the lot is still open and the guide stays away.
            Restart(mServer);
            Run("click MainCanvas/CWButton");
            Assert.Null(LotText(2, "FieldNameText"));
            Assert.Null(GameObject.Find("CWCanvas/SecretaryPanel"));
        }

        [Fact]
        public void UnlockIsRefusedWithTooFewAngelsHereOrOnTheServer()
        {
            Join(1000);
            Run("click MainCanvas/CWButton");
            // Lot 12 costs more than the 1000 angels held, so the game refuses before asking the
            // server.
            Run("tap " + kLots + "[12]");
            Run("click CWCanvas/UnlockFieldPanel/BuyButton");
            Assert.Equal(Str("angle_not_enough"), TextOf("MessageBox/MessageText"));
            Run("click MessageBox/OkButton");

            // Enough here but not on the server: its refusal is shown and nothing is spent.
            AllMoney.GetInstance().AddAngel(200);
            Run("click CWCanvas/UnlockFieldPanel/BuyButton");
            // The server's refusal text is followed by a newline and -3; the local 1200 and the
            // lot's lock stay as they were.
            Assert.Equal(Str("add_field_failed") + "\n-3", TextOf("MessageBox/MessageText"));
            Find("CWCanvas/UnlockFieldPanel");
            Assert.Equal("1200", TextOf("CWCanvas/AngleCount"));
            Assert.Equal("Lot 12", LotText(12, "FieldNameText"));
        }

        [Fact]
        public void BuildingAStoreTakesTheServersBalanceAndRaisesTheProfits()
        {
            Join(1000);
            Run("click MainCanvas/CWButton");
            Business business = BusinessManager.GetInstance().GetBusinesses()[1];
            double profit = business.GetCurrentProfit();
            // The balance shown here is off from the server's; the reply's is taken.
            AllMoney.GetInstance().AddAngel(5);
            Run("tap " + kLots);
            Assert.Equal(3, Find("CWCanvas/StorePanel/StoreItemContainer").transform.childCount);
            BuildKiosk();

            Assert.Null(GameObject.Find("CWCanvas/StorePanel"));
            // 990 is the server's 1000 less the kiosk's 10; the 5 added only here are dropped.
            Assert.Equal("990", TextOf("CWCanvas/AngleCount"));
            Assert.Equal("Kiosk", LotText(1, "BuildingNameText"));
            Assert.Equal(1.3, Factor(), 9);
            // With the kiosk's factor of 1.3 applied, the profit is at least the floored product.
            Assert.True(business.GetCurrentProfit() >= Math.Floor(profit * 1.3));
        }

        [Fact]
        public void UpgradingAndDestroyingAStoreGoThroughTheServer()
        {
            Join(1000);
            Run("click MainCanvas/CWButton");
            BuildKiosk();
            Run("tap " + kLots);
            Assert.Equal("Corner Shop", TextOf(kUpgrade + "NextName"));
            Assert.Equal("30", TextOf(kUpgrade + "Cost"));
            // The corner shop costs 30, so 990 falls to 960, and the factor rises to 1.9.
            Run("click " + kUpgrade + "UpgradeButton");
            Assert.Equal(Str("upgrade_store_success"), TextOf("MessageBox/MessageText"));
            Run("click MessageBox/OkButton");
            Assert.Equal("960", TextOf("CWCanvas/AngleCount"));
            Assert.Equal("Corner Shop", LotText(1, "BuildingNameText"));
            Assert.Equal(1.9, Factor(), 9);
            // The property is the current store's price: 30 here, 90 for the supermarket in the
            // next test.
            Assert.Equal(30, CWManager.GetInstance().GetAllProperty());

            Run("tap " + kLots);
            Run("click " + kUpgrade + "DestroyButton");
            // Destroying asks first; after OK the lot is empty, the factor is back to 1 and the
            // property 0, so a tap offers the store list again.
            Assert.Equal(Str("ensure_destory_store"), TextOf("MessageBox/MessageText"));
            Run("click MessageBox/OkButton");
            Assert.Equal(Str("destroy_store_success"), TextOf("MessageBox/MessageText"));
            Assert.Null(LotText(1, "BuildingNameText"));
            Assert.Equal(1, Factor(), 9);
            Assert.Equal(0, CWManager.GetInstance().GetAllProperty());
            Run("click MessageBox/OkButton");
            Run("tap " + kLots);
            Find("CWCanvas/StorePanel");
        }

        [Fact]
        public void AMaxStoreCannotGrowAndABankruptOneCanOnlyBeDestroyed()
        {
            Join(1000);
            Run("click MainCanvas/CWButton");
            BuildKiosk();
            // Two upgrades go kiosk, corner shop, supermarket; the supermarket is the last step,
            // so its upgrade button is disabled.
            for (int i = 0; i < 2; i++)
            {
                Run("tap " + kLots);
                Run("click " + kUpgrade + "UpgradeButton");
                Run("click MessageBox/OkButton");
            }
            Run("tap " + kLots);
            Assert.Equal(Str("already_max"), TextOf(kUpgrade + "NextName"));
            Assert.False(Find(kUpgrade + "UpgradeButton").GetComponent<Button>().interactable);
            Run("click " + kUpgrade + "CloseButton");

            // A rival shorts the store with a stake that all but surely wins.
            s2c_login rival = Rival(1e9);
            // A stake of 1e9 angels on field 1, the lot holding this player's supermarket.
            c2s_short attack = new c2s_short { player_id = rival.player_id, session = rival.session, to_player = PlayerModel.GetInstance().id, field_id = 1, use_angle = 1e9 };
            Assert.True(mServer.Ask<c2s_short, s2c_short>((int)ID.ID_c2s_short, attack).record.result);
            // Leaving and entering again reloads the city, now with the bankrupt store.
            Run("click CWCanvas/BackButton");
            Run("click MainCanvas/CWButton");
            // The property counts the bankrupt store, the factor does not.
            Assert.Equal(90, CWManager.GetInstance().GetAllProperty());
            Assert.Equal(1, Factor(), 9);
            Assert.Equal(Str("building_bankrupt"), LotText(1, "FieldNameText"));

            Run("tap " + kLots);
            // Upgrade stays disabled; a cancelled destroy keeps the supermarket, an accepted one
            // clears the lot, with the factor still 1.
            Assert.Equal(Str("bankrupt_have_to_destroy"), TextOf(kUpgrade + "TipText"));
            Assert.False(Find(kUpgrade + "UpgradeButton").GetComponent<Button>().interactable);
            Run("click " + kUpgrade + "DestroyButton");
            Run("click MessageBox/CancelButton");
            Assert.Equal("Supermarket", LotText(1, "BuildingNameText"));
            Run("click " + kUpgrade + "DestroyButton");
            Run("click MessageBox/OkButton");
            Assert.Null(LotText(1, "BuildingNameText"));
            Assert.Equal(1, Factor(), 9);
        }

        [Fact]
        public void LadderListsTopPlayersAndEnemiesAndViewsARivalsTown()
        {
            // A server of its own, disposed at the end of the block.
            using (ServerProcess server = new ServerProcess())
            {
                Join(1000, server);
                s2c_login rival = Rival(1000);
                // The rival builds build_id 7 on field 1, which shows later as a Boutique worth
                // 200 on the ladder.
                c2s_create_build build = new c2s_create_build { player_id = rival.player_id, session = rival.session, field_id = 1, build_id = 7 };
                mServer.Ask<c2s_create_build, s2c_create_build>((int)ID.ID_c2s_create_build, build);
                // This player names the rival an enemy, so the ladder lists it again after the
                // separator.
                c2s_add_enemy enemy = new c2s_add_enemy { player_id = PlayerModel.GetInstance().id, session = PlayerModel.GetInstance().session, enemy_id = rival.player_id };
                mServer.Ask<c2s_add_enemy, s2c_add_enemy>((int)ID.ID_c2s_add_enemy, enemy);
                Rival(0);
                Run("click MainCanvas/CWButton");
                Assert.Equal(rival.player_id, PlayerModel.GetInstance().enemy[0].id);
                Run("click CWCanvas/LadderButton");

                // The rival (value 200), this player, a third player, the separator, the enemy.
                Transform rows = Find("CWCanvas/LadderPanel/Container").transform;
                Assert.Equal("2", TextOf("CWCanvas/LadderPanel/Ranking"));
                Assert.Equal(5, rows.childCount);
                Assert.Equal("200", rows.GetChild(0).Find("Cost").GetComponent<Text>().text);
                Assert.False(rows.GetChild(1).Find("ViewButton").GetComponent<Button>().interactable);
                Assert.Equal("ladder_line(Clone)", rows.GetChild(3).name);
                Assert.Equal(rows.GetChild(0).Find("Name").GetComponent<Text>().text, rows.GetChild(4).Find("Name").GetComponent<Text>().text);

                // A player who is no enemy: the town is only looked at, a tap opens nothing.
                Run("click CWCanvas/LadderPanel/Container/ladder_item(Clone)[3]/ViewButton OnView");
                Assert.Equal(CWType.Top, ColorfulScene.GetInstance().cwType);
                Run("tap " + kLots);
                Assert.Null(GameObject.Find("CWCanvas/StorePanel"));

                Run("click CWCanvas/LadderButton");
                // The first row is the rival, an enemy: the ladder closes and the town shows the
                // rival's Boutique.
                Run("click CWCanvas/LadderPanel/Container/ladder_item(Clone)/ViewButton OnView");
                Assert.Null(GameObject.Find("CWCanvas/LadderPanel"));
                Assert.Equal(CWType.Enemy, ColorfulScene.GetInstance().cwType);
                Assert.Equal("Boutique", LotText(1, "BuildingNameText"));
            }
        }

        [Fact]
        public void StoreRequestsAreRefusedWithTooFewAngelsHereOrOnTheServer()
        {
            // With 100 angels the third store item is refused here; the kiosk is then bought.
            Join(100);
            Run("click MainCanvas/CWButton");
            Run("tap " + kLots);
            Run("click CWCanvas/StorePanel/StoreItemContainer/building_store_item(Clone)[3] OnBuy");
            Assert.Equal(Str("angle_not_enough"), TextOf("MessageBox/MessageText"));
            Run("click MessageBox/OkButton");
            Run("click CWCanvas/StorePanel/StoreItemContainer/building_store_item(Clone) OnBuy");
            Run("click MessageBox/OkButton");
            // 90 left: the property keeps the city button, and a new start loads the city.
            Run("click CWCanvas/BackButton");
            Find("MainCanvas/CWButton");
            Restart(mServer);
            Find("MainCanvas/CWButton");
            // After the restart the factors still count: (1 + 90 * 0.02) * 1.3 = 3.64, floored to
            // 3, is business 1's profit.
            Assert.Equal(Math.Floor((1 + 90 * 0.02) * 1.3), BusinessManager.GetInstance().GetBusinessById(1).GetCurrentProfit());
            Run("click MainCanvas/CWButton");
            Run("tap " + kLots);
            // The upgrade to the corner shop takes 30 of the 90, leaving 60.
            Run("click " + kUpgrade + "UpgradeButton");
            Run("click MessageBox/OkButton");

            // 60 left: the supermarket (90) is refused here, then, with more shown here, by the server.
            Run("tap " + kLots);
            Run("click " + kUpgrade + "UpgradeButton");
            Assert.Equal(Str("angle_not_enough"), TextOf("MessageBox/MessageText"));
            Run("click MessageBox/OkButton");
            // 160 shown here is enough for 90, but the server holds 60 and refuses; the corner
            // shop and its factor of 1.9 stay.
            AllMoney.GetInstance().AddAngel(100);
            Run("click " + kUpgrade + "UpgradeButton");
            Assert.Equal(Str("upgrade_store_failed"), TextOf("MessageBox/MessageText"));
            Assert.Equal("Corner Shop", LotText(1, "BuildingNameText"));
            Assert.Equal(1.9, Factor(), 9);
        }

        [Fact]
        public void BackReturnsToTheMainScreenAndItsTaps()
        {
            // Back removes World and CWCanvas, and the main screen's menu opens again.
            Join(1000);
            Run("click MainCanvas/CWButton");
            Run("click CWCanvas/BackButton");

            Assert.Null(GameObject.Find("World"));
            Assert.Null(GameObject.Find("CWCanvas"));
            Run("click MainCanvas/MenuButton");
            Find("MainCanvas/GameMenu");
        }
    }
}
