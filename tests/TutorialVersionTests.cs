/*
 * Tests start-up, tutorial and version handling against real, stopped or silent servers. Each test
 * starts the game through the inherited StartGame, StartAt or Restart, often with a ServerProcess
 * set up by flag pairs. It then waits on scene objects, captured console text or config validity
 * before asserting. The tutorial test funds each step in turn, and Step waits for the guide's
 * cloned button before tapping it. The network tests check the error text shown and that the lock
 * mask is cleared.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Common.Base;
using Common.Project;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class TutorialVersionTests : MainScreenTest
    {
        /// <summary>
        /// Path of the guide panel: its TContext child holds the step text, and its absence means
        /// no guide is up.
        /// </summary>
        const string kGuide = "GuidCanvas/TGuidPlane";

        // Waits for the step's copy of a real button, checks the guide's text if any and taps it.
        void Step(string copy, string key)
        {
            WaitFor(() => GameObject.Find("GuidCanvas/" + copy + "(Clone)") != null);
            // A null key skips the text check, as the manager panel and buy steps pass.
            if (key != null)
            {
                Assert.Equal(Str(key), TextOf(kGuide + "/TContext"));
            }
            Run("click GuidCanvas/" + copy + "(Clone)");
        }

        [Fact]
        public void TutorialStepsShowOnceAsMoneyComes()
        {
            StartGame();
            // Cash for the next step while the first step's copy is still up: one step at a time.
            WaitFor(() => GameObject.Find("GuidCanvas/TStartButton(Clone)") != null);
            AllMoney money = AllMoney.GetInstance();
            money.AddMoney(BusinessManager.GetInstance().GetBusinessById(1).GetLevelUpCost(1));
            Assert.Null(GameObject.Find("GuidCanvas/TLevelUpButton(Clone)"));
            Step("TStartButton", "guide_1");
            // The guide panel is gone right after the tap, but the button copy is only checked
            // after one more frame.
            Assert.Null(GameObject.Find(kGuide));
            Frames(1);
            Assert.Null(GameObject.Find("GuidCanvas/TStartButton(Clone)"));
            // Adds nothing; the level-up cost was already added before the first step.
            money.AddMoney(0);
            Step("TLevelUpButton", "guide_2");
            money.AddMoney(BusinessManager.GetInstance().GetBusinessById(2).OpenCost);
            Step("TBusinessOpenButton", "guide_3");
            money.AddMoney(ManagerDataManager.GetInstance().GetManagerById(0).cost);
            Step("MenuButton", "guide_4");
            // Called only to require the menu to be present before the manager step.
            Find("MainCanvas/GameMenu");
            Step("ManagerButton", null);
            Find("MainCanvas/ManagerPanel");
            Step("TBuyButton", null);
            Assert.Null(GameObject.Find(kGuide));

            // With every step done, a restart plus a large sum over 60 frames must bring no guide
            // back.
            Restart();
            Frames(30);
            money.AddMoney(1e6);
            Frames(30);
            Assert.Null(GameObject.Find(kGuide));
        }

        [Fact]
        public void UpdateAnswerShowsTheMessageAndOkOpensTheUrl()
        {
            using (ServerProcess server = new ServerProcess("--min-version", "9.9.9.9", "--update-url", "http://127.0.0.1:1/update"))
            {
                StartGame(server);
                Assert.Equal("Please update to new version:9.9.9.9", Shown());
                // Heard captures output while the OK tap runs, so the opened URL is checked
                // through its log line.
                Assert.Contains("[OpenURL] http://127.0.0.1:1/update", Heard(() => Run("click MessageBox/OkButton")));
                Assert.False(GameConfigManager.GetInstance().IsValid());
            }
        }

        [Fact]
        public void VersionFallsBackToTheLocalFileThenConfigFlagsLoad()
        {
            LocalDataManager.SetString("client_version", "1.1.0.5");
            StringWriter heard = new StringWriter();
            Heard(() =>
            {
                // Redirected inside Heard so the test can poll the log while the game runs.
                // Synchronized guards writes that may come from other threads.
                Console.SetOut(TextWriter.Synchronized(heard));
                StartAt(ServerProcess.Shared.Port, "http://127.0.0.1:1");
                WaitFor(() => heard.ToString().Contains("No Asset Need To Update"));
            });
            // The web base at port 1 is unreachable, so the shown version comes from the stored
            // 1.1.0.5.
            Assert.Equal("v1.1.0.5", TextOf("VersionManager/VersionText"));
            Assert.Null(GameObject.Find("MessageBox"));
            Assert.False(GameConfigManager.GetInstance().IsValid());

            using (ServerProcess server = new ServerProcess("--idle", "off", "--redeem", "off"))
            {
                LocalDataManager.SetString("client_version", "1.0.9.9");
                Restart(server);
                WaitFor(() => GameConfigManager.GetInstance().IsValid());
                Assert.Equal("v1.1.0.0", TextOf("VersionManager/VersionText"));
                // The server's idle off and redeem off flags show up as a hidden idle button and
                // no redeem button in the menu.
                Assert.False(GameConfigManager.GetInstance().ShowIdleButton);
                Run("click MainCanvas/MenuButton");
                Assert.Null(GameObject.Find("MainCanvas/GameMenu/RedeemButton"));
            }
        }

        [Fact]
        public void AFailedBundleDownloadIsNotTakenForComplete()
        {
            // The version file lists one bundle at a path that does not exist, so its download
            // must fail.
            File.WriteAllText(Path.Combine(mSave, "version"),
                "{\"e\":0,\"ab\":[{\"name\":\"ui\",\"v\":1,\"url\":\"file:///no/such/bundle\",\"l\":0,\"s\":1}]}");
            File.WriteAllText(Path.Combine(mSave, "config"), "{\"redeem\":1,\"idle\":1}");
            StringWriter heard = new StringWriter();
            Heard(() =>
            {
                Console.SetOut(TextWriter.Synchronized(heard));
                StartAt(ServerProcess.Shared.Port, "file://" + mSave);
                WaitFor(() => heard.ToString().Contains("download ab error"));
                // Extra frames give the loader time to report completion after the error, so the
                // validity check that follows is meaningful.
                Frames(30);
            });
            Assert.False(GameConfigManager.GetInstance().IsValid());
        }

        [Fact]
        public void RequestWhileTheServerIsDownShowsTheErrorAndUnlocks()
        {
            // Creating then disposing a server yields ports that nothing listens on.
            ServerProcess server = new ServerProcess();
            server.Dispose();
            StartAt(server.Port, "http://127.0.0.1:" + server.WebPort);
            Assert.Contains("127.0.0.1:" + server.Port, Answer());
            Assert.Equal(Str("check_network_first"), SubmitNickname("x"));

            using (ServerProcess up = new ServerProcess())
            {
                Restart(up);
                WaitFor(() => GameConfigManager.GetInstance().IsValid());
                // Stopped after config loads, so the redeem request fails, gold stays 0 and the
                // lock mask must be removed.
                up.Dispose();
                Assert.Contains("127.0.0.1:" + up.Port, Redeem("GOLD50"));
                Assert.Null(GameObject.Find("LockCanvasManager/LockMask"));
                Assert.Equal(0, Gold);
            }
        }

        [Fact]
        public void AServerThatHangsUpWithoutAReplyShowsTheErrorAndUnlocks()
        {
            // Port 0 lets the system pick a free port, read back from LocalEndpoint below.
            TcpListener mute = new TcpListener(IPAddress.Loopback, 0);
            mute.Start();
            // It reads the login, then hangs up.
            Task.Run(() =>
            {
                using (TcpClient client = mute.AcceptTcpClient())
                {
                    // A single read of up to 256 bytes, then disposal closes the connection
                    // without sending anything.
                    client.GetStream().Read(new byte[256], 0, 256);
                }
            });
            StartAt(((IPEndPoint)mute.LocalEndpoint).Port, "http://127.0.0.1:1");
            Assert.Equal("connection closed before the reply", Answer());
            Assert.Null(GameObject.Find("LockCanvasManager/LockMask"));
            mute.Stop();
        }
    }
}
