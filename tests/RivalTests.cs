/*
 * Tests the city-war screens against a server process: viewing and deleting rivals, shorting a
 * rival's store, the stake limits, the short records, and the map's pan and zoom. Remote plays
 * other players, and the tested player itself, by sending requests straight to the server with
 * ServerProcess.Ask and asserting that each reply's state is 1. Enter links the two sides. The
 * tested player sets a nickname through the UI, the setup callback then acts on the server, and
 * only then is the city opened, so the screen loads what the setup made. Tests started with seed
 * 52 get fixed short outcomes; the others use the shared server.
 */
using System;
using Common.Base;
using msg;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class RivalTests : GameTest
    {
        /// <summary>
        /// Another player of the server, played with its own requests over a socket as the game
        /// sends them; or the tested player's own session.
        /// </summary>
        class Remote
        {
            public int Id;
            public string Session;
            /// <summary>
            /// The name is r plus 12 hex digits, 13 characters in all, which is within the
            /// 16-character nickname limit. It also serves as the device id.
            /// </summary>
            public string Name = "r" + Guid.NewGuid().ToString("N").Substring(0, 12);
            ServerProcess mServer;

            // A new device: a new player.
            public Remote(ServerProcess server)
            {
                mServer = server;
                // Logging in with no name or password and a fresh device id gives a new player.
                // Its id and session are kept and sent with every later request.
                s2c_login login = Send<c2s_login, s2c_login>(1001,
                    new c2s_login { name = "", password = "", device_id = Name });
                Id = login.player_id;
                Session = login.session;
            }

            public Remote(ServerProcess server, PlayerModel player)
            {
                mServer = server;
                // There is no login here: the requests reuse the tested player's id and session
                // from PlayerModel, so they act as that player.
                Id = player.id;
                Session = player.session;
            }

            public void Nickname(double angels)
            {
                // Sets this player's nickname on the server, together with the angel count it
                // sends as angle.
                Check(Send<c2s_update_player_info, s2c_update_player_info>(1040,
                    new c2s_update_player_info { player_id = Id, session = Session, nickname = Name, angle = angels }).state);
            }

            public void Field(int field)
            {
                Check(Send<c2s_add_field, s2c_add_field>(1070,
                    new c2s_add_field { player_id = Id, session = Session, field_id = field }).state);
            }

            public void Build(int field, int store)
            {
                Check(Send<c2s_create_build, s2c_create_build>(1080,
                    new c2s_create_build { player_id = Id, session = Session, field_id = field, build_id = store }).state);
            }

            public void Upgrade(int field, int from, int to)
            {
                Check(Send<c2s_upgrade_build, s2c_upgrade_build>(1082,
                    new c2s_upgrade_build { player_id = Id, session = Session, field_id = field, from_build_id = from, to_build_id = to }).state);
            }

            public void AddEnemy(int enemy)
            {
                Check(Send<c2s_add_enemy, s2c_add_enemy>(1123,
                    new c2s_add_enemy { player_id = Id, session = Session, enemy_id = enemy }).state);
            }

            public bool Short(int player, int field, double stake)
            {
                // Shorts the given player's store on a field with the given stake. The result is
                // true when the short succeeded.
                s2c_short reply = Send<c2s_short, s2c_short>(1060,
                    new c2s_short { player_id = Id, session = Session, to_player = player, field_id = field, use_angle = stake });
                Check(reply.state);
                return reply.record.result;
            }

            static void Check(int state)
            {
                // Every request must answer state 1, so a refusal fails the test at the call that
                // made it.
                Assert.Equal(1, state);
            }

            TReply Send<TRequest, TReply>(int id, TRequest request)
            {
                return mServer.Ask<TRequest, TReply>(id, request);
            }
        }

        const string kEnemy = "CWCanvas/EnemyPanel/Container/enemy_item(Clone)";
        const string kShort = "CWCanvas/ShortPanel/";
        const string kRecords = "CWCanvas/ShortRecordPanel/Container";
        const string kMessage = "MessageBox/MessageText";

        // The tested player takes a nickname in the profile (the server takes the angels with it),
        // the server is set up as the player, then the player enters the city.
        Remote Enter(ServerProcess server, double angels, Action<Remote> setup)
        {
            AllMoney.GetInstance().AddAngel(angels);
            Run("click MainCanvas/AvatarImage");
            Run("set MainCanvas/PlayerNamePanel/NicknameText " + Unique());
            Run("click MainCanvas/PlayerNamePanel/SubmitButton");
            Run("click MessageBox/OkButton");
            Remote me = new Remote(server, PlayerModel.GetInstance());
            setup(me);
            // Because setup finished before this click, the records test sees its record marker as
            // soon as the city opens.
            Run("click MainCanvas/CWButton");
            return me;
        }

        static Remote NewRival(ServerProcess server)
        {
            Remote rival = new Remote(server);
            // Rivals get 100000 angels on the server, which covers the stakes they use.
            rival.Nickname(100000);
            return rival;
        }

        static string FieldName(int id)
        {
            // Each lot shows its status in FieldNameText, such as the protection countdown or
            // Bankrupt.
            return Lot(id).Find("FieldNameText").GetComponent<TextMesh>().text;
        }

        static Transform Row(int index)
        {
            // Index 0 is the top row, which the records test expects to be the newest short.
            return Find(kRecords).transform.GetChild(index);
        }

        static string RowText(int index, string name)
        {
            return Row(index).Find(name).GetComponent<Text>().text;
        }

        static bool Shown(string path)
        {
            return GameObject.Find(path) != null;
        }

        void ViewEnemy()
        {
            Run("click CWCanvas/EnemyButton");
            // Opens the rival list and views the first rival's town.
            Run("click " + kEnemy + "/ViewButton OnView");
        }

        [Fact]
        public void EnemyListViewsARivalsTownAndDeletesAfterConfirming()
        {
            StartGame();
            Remote rival = NewRival(ServerProcess.Shared);
            rival.Build(1, 1);
            Enter(ServerProcess.Shared, 150, me => me.AddEnemy(rival.Id));

            ViewEnemy();
            // Viewing closes the list and switches the scene to the enemy's town, where lot 1
            // shows the rival's store 1 as Kiosk.
            Assert.False(Shown("CWCanvas/EnemyPanel"));
            Assert.Equal(CWType.Enemy, MonoSceneSingleton<ColorfulScene>.GetInstance().cwType);
            Assert.Equal("Kiosk", Lot(1).Find("BuildingNameText").GetComponent<TextMesh>().text);

            Run("click CWCanvas/EnemyButton");
            Assert.Equal(rival.Name, TextOf(kEnemy + "/Name"));
            // Deleting asks first. Cancel keeps the row; OK removes it from both the screen and
            // PlayerModel.
            Run("click " + kEnemy + " OnDelete");
            Run("click MessageBox/CancelButton");
            Assert.True(Shown(kEnemy));
            Run("click " + kEnemy + " OnDelete");
            Run("click MessageBox/OkButton");
            Assert.False(Shown(kEnemy));
            Assert.Empty(PlayerModel.GetInstance().enemy);
        }

        // Seed 52: the server's first short fails and its second succeeds, whatever the stakes.
        [Fact]
        public void ShortOnARivalsStoreTakesTheServersOutcome()
        {
            using (ServerProcess server = new ServerProcess("--seed", "52"))
            {
                StartGame(server);
                Remote rival = NewRival(server);
                // The rival owns store 7 on field 1 and store 1 on field 2, a field it adds.
                rival.Build(1, 7);
                rival.Field(2);
                rival.Build(2, 1);
                // No enemy is added, so the rival list holds what the server fills in.
                Enter(server, 300, me => { });
                ViewEnemy();

                Run("tap World/FieldRoot/field(Clone)[1]");
                // For store 7 on field 1: cost 200, stakes between 40 and 1000, and 16.67 % at the
                // slider's starting value.
                Assert.Equal("200", TextOf(kShort + "AllCost"));
                Assert.Equal("40", TextOf(kShort + "MinAngle"));
                Assert.Equal("1,000", TextOf(kShort + "MaxAngle"));
                Assert.Equal("16.67 %", TextOf(kShort + "SuccessProbobility"));
                // A slider value of 100.6 is staked as 100, as the confirmation shows, and raises
                // the odds to 33.33 %.
                Run("set " + kShort + "SliderAngle 100.6");
                Assert.Equal("33.33 %", TextOf(kShort + "SuccessProbobility"));
                Run("click " + kShort + "ShortButton");
                Assert.Equal("Stake 100 investors on this short?", TextOf(kMessage));
                Run("click MessageBox/OkButton");
                // The seeded failure loses the stake, leaving 300 − 100 = 200 angels, and the
                // panel closes.
                Assert.Equal("Short failed!\nLost 100 investors", TextOf(kMessage));
                Assert.Equal("200", TextOf("CWCanvas/AngleCount"));
                Assert.False(Shown("CWCanvas/ShortPanel"));
                // After 1.1 seconds the lot counts down from one hour of protection, so it reads
                // 00:59:5 followed by a last digit.
                Run("wait 1.1");
                Assert.StartsWith("Protected 00:59:5", FieldName(1));

                // A protected store takes no short.
                Run("click MessageBox/OkButton");
                // After the failure message is dismissed, tapping the protected lot opens no
                // panel.
                Run("tap World/FieldRoot/field(Clone)[1]");
                Assert.False(Shown("CWCanvas/ShortPanel"));

                Run("tap World/FieldRoot/field(Clone)[2]");
                Run("set " + kShort + "SliderAngle 50");
                Run("click " + kShort + "ShortButton");
                Run("click MessageBox/OkButton");
                // The second short wins the stake, giving 200 + 50 = 250 angels. The store goes
                // bankrupt and both shorts appear in the records.
                Assert.Equal("Short succeeded!\nWon 50 investors", TextOf(kMessage));
                Assert.Equal(250, AllMoney.GetInstance().GetAllAngel());
                Assert.Equal("Bankrupt", FieldName(2));
                Assert.Equal(2, CWShortRecordManager.GetInstance().GetCWShortRecords().Count);
            }
        }

        [Fact]
        public void ShortNeedsTheMinimumStakeAndTheServerRefusesMoreThanTheAngels()
        {
            StartGame();
            Remote rival = NewRival(ServerProcess.Shared);
            rival.Build(1, 7);
            // Upgraded to store 8, field 1 needs at least 120 angels. With 100 the tip shows and
            // the button is disabled.
            rival.Upgrade(1, 7, 8);
            rival.Field(2);
            rival.Build(2, 7);
            Enter(ServerProcess.Shared, 100, me => me.AddEnemy(rival.Id));
            ViewEnemy();

            Run("tap World/FieldRoot/field(Clone)[1]");
            Assert.Equal("You need at least 120", TextOf(kShort + "Tip"));
            Assert.False(Find(kShort + "ShortButton").GetComponent<Button>().interactable);
            Run("click " + kShort + "CloseButton");

            // More angels here than the server knows of: the slider goes to 1000, the server refuses.
            AllMoney.GetInstance().AddAngel(900);
            // The local count is now 100 + 900 = 1000, but the server was told 100. Field 2 holds
            // store 7, whose minimum of 40 shows no tip.
            Run("tap World/FieldRoot/field(Clone)[2]");
            Assert.False(Shown(kShort + "Tip"));
            Run("set " + kShort + "SliderAngle 1000");
            Run("click " + kShort + "ShortButton");
            Run("click MessageBox/OkButton");
            // The server refuses with -3. The panel stays open and the local 1000 angels are
            // unchanged.
            Assert.Equal("Error: -3", TextOf(kMessage));
            Assert.True(Shown("CWCanvas/ShortPanel"));
            Assert.Equal(1000, AllMoney.GetInstance().GetAllAngel());
        }

        // Seed 52: the rival's first short fails (the player wins 10), the second succeeds (the
        // player loses 100).
        [Fact]
        public void RecordsFetchNewShortsNewestFirstAndAddTheirShorterAsEnemy()
        {
            using (ServerProcess server = new ServerProcess("--seed", "52"))
            {
                StartGame(server);
                Remote rival = NewRival(server);
                Enter(server, 500, me =>
                {
                    me.Build(1, 1);
                    me.Field(2);
                    me.Build(2, 1);
                    Assert.False(rival.Short(me.Id, 1, 10));
                    Assert.True(rival.Short(me.Id, 2, 100));
                });
                // The shorts made during setup are new records, so the record marker shows on
                // entry.
                Assert.True(Shown("CWCanvas/RecordPoint"));

                Run("click CWCanvas/RecordButton");
                // +10 − 100 = −90, shown as Lost 90 investors.
                Assert.Equal("2 new short records. Lost 90 investors", TextOf(kMessage));
                Assert.Equal("Success", RowText(0, "Result"));
                Assert.Equal("-100", RowText(0, "AngleChange"));
                // The newest row is the success, drawn with a red channel of 1; the failed short
                // below it is green.
                Assert.Equal(1f, Row(0).Find("Background").GetComponent<Image>().color.r);
                Assert.Equal("Failed", RowText(1, "Result"));
                Assert.Equal("+10", RowText(1, "AngleChange"));
                Assert.Equal(1f, Row(1).Find("Background").GetComponent<Image>().color.g);

                // The path without an index takes the first row's button. Adding the rival
                // disables the add button of the other row, which was made by the same rival.
                Run("click " + kRecords + "/short_record_item(Clone)/AddEnemyButton OnAddEnemey");
                Assert.Equal(rival.Id, PlayerModel.GetInstance().enemy[0].id);
                Assert.False(Row(1).Find("AddEnemyButton").GetComponent<Button>().interactable);

                // Deleting a row removes it from both the screen and the record manager.
                Run("click " + kRecords + "/short_record_item(Clone)[2] DeleteRecord");
                Assert.Equal(1, Find(kRecords).transform.childCount);
                Assert.Single(CWShortRecordManager.GetInstance().GetCWShortRecords());
            }
        }

        [Fact]
        public void RecordsStayAfterARestartAndAFullEnemyListTakesNoMore()
        {
            StartGame();
            Remote rival = NewRival(ServerProcess.Shared);
            Enter(ServerProcess.Shared, 300, me =>
            {
                me.Build(1, 1);
                rival.Short(me.Id, 1, 10);
                // The server fills the empty list with players that own a store.
                for (int i = 0; i < 20; i++)
                {
                    // Twenty more players with a store give the server enough to fill the list to
                    // its limit.
                    NewRival(ServerProcess.Shared).Build(1, 1);
                }
            });
            Run("click CWCanvas/RecordButton");
            // Closes the new-records message first.
            Run("click MessageBox/OkButton");
            Run("click " + kRecords + "/short_record_item(Clone)/AddEnemyButton OnAddEnemey");
            Assert.Equal("Your rival list is full", TextOf(kMessage));

            Restart();
            Run("click MainCanvas/CWButton");
            Run("click CWCanvas/RecordButton");
            // After the restart the saved record is listed, and no message appears because no new
            // record arrived.
            Assert.Equal(rival.Name, RowText(0, "FromName"));
            Assert.False(Shown("MessageBox"));
        }

        // The map starts at (-30.5, -16.7), scale 0.8; the camera shows 9.6 units on 720 pixels.
        // A pinch around the screen's centre keeps the world point there under it.
        [Theory]
        [InlineData("cw")]
        [InlineData("scene")]
        public void MapPansAndZoomsWithinItsBoundsAndTapsOpenFields(string touch)
        {
            // The touch argument picks the touch handling the game starts with. Every check is the
            // same for both values except the glide at the end.
            StartGame(null, touch);
            Enter(ServerProcess.Shared, 100, me => { });
            Transform world = Find("World").transform;
            Run("tap World/FieldRoot/field(Clone)[1]");
            Assert.True(Shown("CWCanvas/StorePanel"));
            Run("click CWCanvas/StorePanel/CloseButton");

            // A pinch from 400 to 300 px around the centre gives scale 0.8 × 300/400 = 0.6. The
            // position scales with it: −30.5 × 0.6/0.8 = −22.875 and −16.7 × 0.75 = −12.525.
            Run("pinch 640 360 400 300");
            AssertAt(world, 0.6f, -22.875f, -12.525f);
            // 400/100 would give 2.4, so the scale is held at the maximum of 1, and x is −30.5/0.8
            // = −38.125.
            Run("pinch 640 360 100 400");
            AssertAt(world, 1f, -38.125f, -20.875f);
            // 100/800 would give 0.125, so the scale is held at the minimum of 0.3, and x is −30.5
            // × 0.3/0.8 = −11.4375.
            Run("pinch 640 360 800 100");
            AssertAt(world, 0.3f, -11.4375f, -6.2625f);
            Run("tap World/FieldRoot/field(Clone)[1]");
            Assert.True(Shown("CWCanvas/StorePanel"));
            Run("click CWCanvas/StorePanel/CloseButton");

            // Both fingers lifted in one frame, then drags pan up to the bounds.
            Host.SetTouches(TouchPhase.Began, new Vector2(500, 300), new Vector2(700, 300));
            Frames(1);
            Host.SetTouches(TouchPhase.Ended);
            Frames(1);
            // Two full-screen drags push past the edge. The position stops at minus half the view:
            // 4.8 × 16/9 across and 4.8 up.
            Run("drag 0 0 1280 720");
            Run("drag 0 0 1280 720");
            Glide();
            AssertAt(world, 0.3f, -4.8f * 16 / 9, -4.8f);
            // The opposite drag stops at the other bound, −(map size × scale) plus half the view,
            // for a map of 76.8 by 46.08 units.
            Run("drag 1280 720 0 0");
            Glide();
            AssertAt(world, 0.3f, -76.8f * 0.3f + 4.8f * 16 / 9, -46.08f * 0.3f + 4.8f);
            if (touch == "scene")
            {
                // A finger moved 6 px (0.08 units) in one frame: 2.4 units a second, below the
                // cap of 5, glides 2.4 + 2.3 + ... + 0.1 frames' worth, 1 unit.
                float x = world.localPosition.x;
                Host.SetTouches(TouchPhase.Began, new Vector2(640, 360));
                Host.RunFrame(Example.Program.kFrameTime);
                Host.SetTouches(TouchPhase.Moved, new Vector2(646, 360));
                Host.RunFrame(Example.Program.kFrameTime);
                Host.SetTouches(TouchPhase.Ended);
                Glide();
                // The expected 1.08 is the 0.08 moved while the finger was down plus the 1 unit of
                // glide.
                Assert.Equal(x + 1.08f, world.localPosition.x, 0.02f);
            }

            Run("tap World/FieldRoot/field(Clone)[1]");
            Assert.True(Shown("CWCanvas/StorePanel"));
        }

        // The map glides on after a drag with CWTouchController, on game time.
        static void Glide()
        {
            // Sixty frames is more than the glide needs: starting at 2.4 units a second and
            // dropping 0.1 a frame, it stops after 24.
            for (int i = 0; i < 60; i++)
            {
                Host.RunFrame(Example.Program.kFrameTime);
            }
        }

        static void AssertAt(Transform world, float scale, float x, float y)
        {
            // Scale is checked to within 0.001 and position to within 0.01, leaving room for float
            // rounding.
            Assert.Equal(scale, world.localScale.x, 0.001f);
            Assert.Equal(x, world.localPosition.x, 0.01f);
            Assert.Equal(y, world.localPosition.y, 0.01f);
        }
    }
}
