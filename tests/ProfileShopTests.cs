/*
 * Drives the game's main screen through text commands to test the profile panel, account binding,
 * redeem codes, the store and paid gold packs, checking both what the screen shows and what the
 * singletons hold. MainScreenTest gives each test the panel paths and helpers that read or answer
 * the message box, capture console output and fill in the redeem and nickname forms. Each form
 * helper ends with Answer, so the message box is closed before the next step. Saved state is
 * checked by calling Restart and reading it back. NewDevice moves the save folder, so the same
 * server sees a second player.
 */
using System;
using System.IO;
using Common.Base;
using Common.Project;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Helpers of the profile, shop, tutorial and version tests.
    /// </summary>
    public abstract class MainScreenTest : GameTest
    {
        /// <summary>
        /// Scene paths of the profile, store and redeem panels; helpers and tests build button and
        /// field paths by appending names to them.
        /// </summary>
        protected const string kProfile = "MainCanvas/PlayerNamePanel";
        protected const string kStore = "MainCanvas/StorePanel";
        protected const string kRedeem = "MainCanvas/RedeemPanel";
        /// <summary>
        /// The save folder as it was when the test was built. It is kept because NewDevice changes
        /// mSave, and Dispose must remove the whole tree.
        /// </summary>
        string mRoot;

        protected MainScreenTest()
        {
            mRoot = mSave;
        }

        public override void Dispose()
        {
            base.Dispose();
            // This runs after the base cleanup. The recursive delete also takes the nested folders
            // that NewDevice created under this root.
            if (Directory.Exists(mRoot))
            {
                Directory.Delete(mRoot, true);
            }
        }

        // Starts as the example does without waiting for a login.
        protected void StartAt(int port, string web)
        {
            Options options = new Options();
            // The port is an int for callers and is converted here to the option's unsigned type.
            options.Port = (uint)port;
            options.Web = web;
            options.Save = mSave;
            mCommands = new Commands(Scenes.Build(options));
            // Twenty frames give the built scenes time to start before the first command is run.
            Frames(20);
        }

        // The same game on another device: another player.
        protected void NewDevice()
        {
            // Each call nests a folder named next inside the current one. The new save starts
            // empty but stays under mRoot, so Dispose still removes it.
            mSave = Path.Combine(mSave, "next");
            Directory.CreateDirectory(mSave);
            // Restarting on the empty folder starts the game with no saved player, which is what
            // the nick_repeat check relies on.
            Restart();
        }

        protected static int Gold
        {
            get { return AllMoney.GetInstance().GetAllGold(); }
        }

        protected static string Shown()
        {
            // Waits until the message text object exists and holds text, so a box whose text is
            // still empty is not read.
            WaitFor(() => GameObject.Find("MessageBox/MessageText") != null && TextOf("MessageBox/MessageText") != "");
            return TextOf("MessageBox/MessageText");
        }

        // The shown message, answered with OK.
        protected string Answer()
        {
            string text = Shown();
            // Every caller gets the box closed, so the next step starts with no message showing.
            Run("click MessageBox/OkButton");
            return text;
        }

        // What the stand-ins printed (sounds, opened URLs, logs) while the action ran.
        protected static string Heard(Action action)
        {
            TextWriter console = Console.Out;
            StringWriter heard = new StringWriter();
            // Synchronized wraps the writer so writes from more than one thread go in one call at
            // a time. The inner StringWriter is the one read back afterwards.
            Console.SetOut(TextWriter.Synchronized(heard));
            try
            {
                action();
            }
            finally
            {
                // Restored in finally, so a failing action still puts the real console back for
                // later tests.
                Console.SetOut(console);
            }
            return heard.ToString();
        }

        protected string Redeem(string code)
        {
            // Waits for GameConfigManager to report valid before opening the menu.
            WaitFor(() => GameConfigManager.GetInstance().IsValid());
            Run("click MainCanvas/MenuButton");
            Run("click MainCanvas/GameMenu/RedeemButton");
            Run("set " + kRedeem + "/RedeemCodeInput " + code);
            Run("click " + kRedeem + "/RedeemButton");
            return Answer();
        }

        protected string SubmitNickname(string name)
        {
            Run("click MainCanvas/AvatarImage");
            Run("set " + kProfile + "/NicknameText " + name);
            Run("click " + kProfile + "/SubmitButton");
            return Answer();
        }
    }

    public class ProfileShopTests : MainScreenTest
    {
        const string kBinding = kProfile + "/BindingAccountPanel";
        const string kPay = kStore + "/AndroidPayPanel";

        [Fact]
        public void ProfileSavesNicknameAvatarAndSwitches()
        {
            StartGame();
            string name = Unique();
            Run("click MainCanvas/AvatarImage");
            // The profile offers eight avatars.
            Assert.Equal(8, Find(kProfile + "/AvatarContainer").transform.childCount);
            // Picks the item at index 3, which the check below expects to show as
            // Textures/avatar_3.
            Run("click " + kProfile + "/AvatarContainer/avatar_item(Clone)[3] OnClick");
            Assert.Equal(Str("set_player_info_success"), SubmitNickname(name));
            Assert.Equal(name, TextOf("MainCanvas/PlayerName"));
            Assert.Equal("Textures/avatar_3", Find("MainCanvas/AvatarImage").GetComponent<Image>().sprite.name);
            // Flips the music and sound switches. After the restart, a menu click plays no sound
            // and flipping music again starts the background music, so both settings were saved.
            Run("click " + kProfile + "/MusicSwitch");
            Run("click " + kProfile + "/AudioSwitch");

            Restart();
            Run("click MainCanvas/AvatarImage");
            // Once a nickname is set, the field can no longer be edited.
            Assert.False(Find(kProfile + "/NicknameText").GetComponent<InputField>().interactable);
            Assert.Equal(name, TextOf("MainCanvas/PlayerName"));
            Assert.DoesNotContain("[sound]", Heard(() => Run("click MainCanvas/MenuButton")));
            Assert.Contains("[sound] play Audio/bgm", Heard(() => Run("click " + kProfile + "/MusicSwitch")));
        }

        [Fact]
        public void NicknameNeeds1To16CharsAndAFreeName()
        {
            StartGame();
            string taken = Unique();
            // Unique() plus x is rejected for length while Unique() alone is accepted. The test
            // therefore relies on Unique returning exactly 16 characters, the upper bound.
            Assert.Equal(Str("nickname_1_16_char"), SubmitNickname(""));
            Assert.Equal(Str("nickname_1_16_char"), SubmitNickname(taken + "x"));
            Assert.Equal(Str("set_player_info_success"), SubmitNickname(taken));
            // A second player on the same server asks for the same name and is refused. The
            // refused name is not stored.
            NewDevice();
            Assert.Equal(Str("nick_repeat"), SubmitNickname(taken));
            Assert.Equal("", PlayerModel.GetInstance().nickname);
        }

        [Fact]
        public void BindingSavesTheAccountAndKeepsThePlayer()
        {
            StartGame();
            // Gold is redeemed before binding, so the restart can show that the same player kept
            // it.
            Redeem("GOLD50");
            Run("click MainCanvas/AvatarImage");
            Run("click " + kProfile + " OnBinding");
            Run("set " + kBinding + "/PlayerName me@mail.com");
            Run("set " + kBinding + "/Password1 abc123");
            Run("set " + kBinding + "/Password2 abc123");
            Run("click " + kBinding + "/SubmitButton");
            Restart();
            Assert.Equal("me@mail.com", PlayerModel.GetInstance().playerName);
            Assert.Equal("abc123", PlayerModel.GetInstance().password);
            Assert.Equal(50, Gold);
        }

        [Fact]
        public void BindingRulesShowTheirMessages()
        {
            StartGame();
            Run("click MainCanvas/AvatarImage");
            Run("click " + kProfile + " OnBinding");
            // Each row holds an account, a password, the repeated password and the expected
            // message key. Seven digits fail the account rule, while eight digits pass it and then
            // fail on the underscore. Passwords of 2 and 17 characters both fail the length rule,
            // while abc and abc123 pass.
            string[,] cases =
            {
                { "abc", "abc", "abc", "email_or_phone_only" },
                { "1234567", "abc", "abc", "email_or_phone_only" },
                { "12345678", "ab_c", "ab_c", "password_char_number_only" },
                { "a@b.cn", "ab", "ab", "password_more_than_3" },
                { "a@b.cn", "abcdefgh123456789", "abcdefgh123456789", "password_more_than_3" },
                { "a@b.cn", "abc", "abd", "password_not_match" },
            };
            for (int i = 0; i < cases.GetLength(0); i++)
            {
                // The fields are not cleared between rows, so the last row leaves Password1 as
                // abc.
                Run("set " + kBinding + "/PlayerName " + cases[i, 0]);
                Run("set " + kBinding + "/Password1 " + cases[i, 1]);
                Run("set " + kBinding + "/Password2 " + cases[i, 2]);
                Run("click " + kBinding + "/SubmitButton");
                Assert.Equal(Str(cases[i, 3]), Answer());
            }
            // None of the failing rows stored an account.
            Assert.Equal("", PlayerModel.GetInstance().playerName);
            // With Password1 still abc from the last row, setting Password2 to abc makes every
            // rule pass, and the eight-digit number is stored as the account.
            Run("set " + kBinding + "/PlayerName 12345678");
            Run("set " + kBinding + "/Password2 abc");
            Run("click " + kBinding + "/SubmitButton");
            Assert.Equal("12345678", PlayerModel.GetInstance().playerName);
        }

        [Fact]
        public void RedeemCodeGivesItsGoldOnce()
        {
            StartGame();
            // The code pays out once. A second use and an unknown code each get their own message,
            // and the restart shows the 50 gold was saved.
            Assert.Equal("You got 50 gold.", Redeem("GOLD50"));
            Assert.Equal(50, Gold);
            Assert.Equal("This code was already used.", Redeem("GOLD50"));
            Assert.Equal("Unknown code: NOPE", Redeem("NOPE"));
            Restart();
            Assert.Equal(50, Gold);
        }

        [Fact]
        public void MenuAsksForAnAdAndPlaysTheSoundAndStoreOpensFromBoth()
        {
            StartGame();
            // Opening the menu plays the button sound and creates an AdRewardManager object.
            Assert.Contains("[sound] play Audio/snd_button", Heard(() => Run("click MainCanvas/MenuButton")));
            Assert.NotNull(GameObject.Find("AdRewardManager"));
            Run("click MainCanvas/GameMenu/StoreButton");
            // Going to the store from the menu closes the menu, and the store's close button
            // removes the panel.
            Assert.Null(GameObject.Find("MainCanvas/GameMenu"));
            Run("click " + kStore + "/CloseButton");
            Assert.Null(GameObject.Find(kStore));
            Run("click MainCanvas/StoreButton");
            // The store also opens from the main screen's own button.
            Find(kStore);
        }

        [Fact]
        public void ShopJumpsPayManagedBusinessesAndSkipResetIsOffered()
        {
            StartGame();
            Redeem("BIGGIFT");
            // Adds exactly what manager 0 costs, so the first manager in the list can be bought;
            // the later checks expect business 1 to become managed.
            AllMoney.GetInstance().AddMoney(ManagerDataManager.GetInstance().GetManagerById(0).cost);
            Run("click MainCanvas/MenuButton");
            Run("click MainCanvas/GameMenu/ManagerButton");
            Run("click MainCanvas/ManagerPanel/TMask/ManagerContainer/ManagerItem(Clone)/TBuyButton Buy");
            Business one = BusinessManager.GetInstance().GetBusinessById(1);
            // Profit per hour of business 1 is the profit per cycle times the cycles in an hour,
            // 3,600,000 ms divided by the cycle duration in ms. For example, 10 per 1000 ms gives
            // 36,000.
            double hour = one.GetCurrentProfit() * 3600000 / one.GetCurrentDuration();
            string[] jumps = { "JumpOneHourButton", "JumpOneDayButton", "Jump7DayButton" };
            // The cash the one-hour, one-day and seven-day jumps are expected to pay.
            double[] pays = { hour, hour * 24, hour * 24 * 7 };
            Run("click MainCanvas/StoreButton");
            for (int i = 0; i < 3; i++)
            {
                double cash = AllMoney.GetInstance().GetAllMoney();
                Run("click " + kStore + "/" + jumps[i]);
                // The upper bound allows for two more cycles of profit completing during the
                // frames around the click.
                Assert.InRange(AllMoney.GetInstance().GetAllMoney() - cash, pays[i], pays[i] + 2 * one.GetCurrentProfit());
            }
            Run("click " + kStore + "/SkipResetButton");
            // The BIGGIFT gold of 200, less the one-hour (1), one-day (10) and seven-day (25)
            // jumps and the skip-reset (30), leaves 134. The restart then shows that value was
            // saved.
            Assert.Equal(200 - 1 - 10 - 25 - 30, Gold);

            Restart();
            Assert.Equal(134, Gold);
            // Gives enough cash for an investor gain; the panel then shows the one skip-reset that
            // was bought.
            AllMoney.GetInstance().AddMoney(1e15);
            Run("click MainCanvas/MenuButton");
            Run("click MainCanvas/GameMenu/InvestorButton");
            Assert.Contains("1/1", TextOf("MainCanvas/InvestmentPanel/TAngelGainNumber"));

            // The skip-reset is used: the angels come, the manager and the cash stay.
            Run("click MainCanvas/InvestmentPanel/TGainButton");
            Run("click MessageBox/OkButton");
            // The skip-reset is spent: its count drops to 0 and the 1/ counter leaves the panel.
            Assert.Equal(549, AllMoney.GetInstance().GetAllAngel());
            Assert.True(AllMoney.GetInstance().GetAllMoney() >= 1e15);
            Assert.True(BusinessManager.GetInstance().GetBusinessById(1).Managed);
            Assert.Equal(0, ShopManager.GetInstance().GetSkipResetCount());
            Assert.DoesNotContain("1/", TextOf("MainCanvas/InvestmentPanel/TAngelGainNumber"));

            // With cash still above 1e15, a second gain yields the same 549 angels again, 1098 in
            // all. With no skip-reset left, it clears the cash and the manager.
            Run("click MainCanvas/InvestmentPanel/TGainButton");
            Run("click MessageBox/OkButton");
            Assert.Equal(1098, AllMoney.GetInstance().GetAllAngel());
            Assert.Equal(0, AllMoney.GetInstance().GetAllMoney());
            Assert.False(BusinessManager.GetInstance().GetBusinessById(1).Managed);
        }

        [Fact]
        public void ShopRefusesWithoutGoldAndJumpsPayOnlyManagedBusinesses()
        {
            StartGame();
            ShopManager shop = ShopManager.GetInstance();
            // Each purchase fails with no gold. Because || stops at the first true, all four are
            // tried only as long as each one returns false.
            Assert.False(shop.BuySkipReset() || shop.BuyJumpOneHour() || shop.BuyJumpOneDay() || shop.BuyJump7Day());
            Assert.Equal(0, Gold);
            // With 30 gold the skip-reset is bought and leaves 0, so it costs 30.
            AllMoney.GetInstance().SetGold(30);
            Assert.True(shop.BuySkipReset());
            Assert.Equal(0, Gold);
            Assert.Equal(1, shop.GetSkipResetCount());
            // With 9 gold the one-day jump is refused and the one-hour jump costs 1. No business
            // is managed, so the jump pays no cash.
            AllMoney.GetInstance().SetGold(9);
            Assert.False(shop.BuyJumpOneDay());
            Assert.True(shop.BuyJumpOneHour());
            Assert.Equal(8, Gold);
            Assert.Equal(0, AllMoney.GetInstance().GetAllMoney());
        }

        [Fact]
        public void GoldPackArrivesOnlyWhenPaid()
        {
            StartGame();
            string key = Scenes.PayKeys()[2];
            // The pack size is the text after the last dot of the third pay key; a key ending in
            // .60 would give 60. The store button is named Buy followed by that number.
            int count = int.Parse(key.Substring(key.LastIndexOf('.') + 1));
            Run("click MainCanvas/StoreButton");
            Run("click " + kStore + "/Buy" + count);
            // Ten frames after the first payment no gold has arrived, since BillingAnswersPaid is
            // not yet set.
            Run("click " + kPay + "/WeixinPayButton");
            Frames(10);
            Assert.Equal(0, Gold);
            // From here the host's billing answers paid, so the second payment delivers the pack
            // and the restart shows it was saved.
            Host.BillingAnswersPaid = true;
            Run("click " + kPay + "/AliPayButton");
            WaitFor(() => Gold == count);
            Restart();
            Assert.Equal(count, Gold);
        }
    }
}
