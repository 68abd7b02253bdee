using System;
using System.Collections;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Common.Base;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The game's state is static: its tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// The game server stand-in as a process of its own, on free ports of 127.0.0.1.
    /// </summary>
    public sealed class ServerProcess : IDisposable
    {
        static ServerProcess sShared;

        public int Port;
        public int WebPort;
        Process mProcess;

        public ServerProcess(params string[] args)
        {
            Port = FreePort();
            WebPort = FreePort();
            ProcessStartInfo info = new ProcessStartInfo("dotnet");
            info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "GameServer.dll"));
            foreach (string arg in new[] { "--port", Port.ToString(), "--web-port", WebPort.ToString() }.Concat(args))
            {
                info.ArgumentList.Add(arg);
            }
            info.RedirectStandardOutput = true;
            info.WorkingDirectory = AppContext.BaseDirectory;
            mProcess = Process.Start(info);
            mProcess.OutputDataReceived += delegate { };
            mProcess.BeginOutputReadLine();
            Stopwatch clock = Stopwatch.StartNew();
            while (!Accepts(Port))
            {
                Assert.True(clock.Elapsed.TotalSeconds < 20, "the server stand-in did not start");
                System.Threading.Thread.Sleep(100);
            }
        }

        /// <summary>
        /// One server for the tests that need no special option; each test's new save folder is a
        /// new device and so a new player.
        /// </summary>
        public static ServerProcess Shared
        {
            get
            {
                if (sShared == null)
                {
                    sShared = new ServerProcess();
                    AppDomain.CurrentDomain.ProcessExit += delegate { sShared.Dispose(); };
                }
                return sShared;
            }
        }

        public void Dispose()
        {
            if (!mProcess.HasExited)
            {
                mProcess.Kill();
            }
        }

        /// <summary>
        /// One request to the server, framed as the game frames it, and its reply: a test playing
        /// another player, or the tested player's own session.
        /// </summary>
        public TReply Ask<TRequest, TReply>(int id, TRequest request)
        {
            NetPackage package = new NetPackage();
            package.SetProtoData(id, request, 1);
            using (TcpClient client = new TcpClient())
            {
                client.Connect(IPAddress.Loopback, Port);
                NetworkStream stream = client.GetStream();
                byte[] data = package.GetBytes();
                stream.Write(data, 0, data.Length);
                NetWorkBuffer buffer = new NetWorkBuffer();
                NetPackage reply = new NetPackage();
                while (reply.InitWithNetBytes(buffer) == 0)
                {
                    buffer.WriteData(stream.Read(buffer.receiveOnceBuff, 0, NetWorkBuffer.kBuffSize));
                }
                return reply.GetProtoData<TReply>();
            }
        }

        static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        static bool Accepts(int port)
        {
            try
            {
                using (TcpClient client = new TcpClient())
                {
                    client.Connect(IPAddress.Loopback, port);
                    return true;
                }
            }
            catch (SocketException)
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Each test starts from an empty scene, clean singletons and a new save folder.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        protected string mSave;
        protected Commands mCommands;

        protected GameTest()
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Clean();
            mSave = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(mSave);
            Host.SetDataPath(mSave);
        }

        public virtual void Dispose()
        {
            Clean();
            Directory.Delete(mSave, true);
        }

        /// <summary>
        /// Builds the scenes as the example does and runs frames until the login and the city are
        /// answered.
        /// </summary>
        protected void StartGame(ServerProcess server = null, string touch = "cw")
        {
            server = server ?? ServerProcess.Shared;
            Options options = new Options();
            options.Port = (uint)server.Port;
            options.Web = "http://127.0.0.1:" + server.WebPort;
            options.Save = mSave;
            options.Touch = touch;
            mCommands = new Commands(Scenes.Build(options));
            WaitFor(() => PlayerModel.GetInstance().IsLogin() && CWManager.GetInstance().GetFieldData() != null);
        }

        /// <summary>
        /// Leaves the game as `quit` does and starts it again on the same saves.
        /// </summary>
        protected void Restart(ServerProcess server = null)
        {
            Clean();
            Host.SetDataPath(mSave);
            StartGame(server);
        }

        protected void Run(string command)
        {
            mCommands.Run(command);
        }

        /// <summary>
        /// Runs frames at 30 a second of real time (businesses run on the clock) until the
        /// condition holds.
        /// </summary>
        protected static void WaitFor(Func<bool> condition, double seconds = 10)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(clock.Elapsed.TotalSeconds < seconds, "timed out waiting");
                Example.Program.Frame();
            }
        }

        protected static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Example.Program.Frame();
            }
        }

        protected static GameObject Find(string path)
        {
            GameObject go = GameObject.Find(path);
            Assert.True(go != null, "no active object " + path);
            return go;
        }

        protected static string Str(string key)
        {
            return Common.Project.LocalizationManager.GetInstance().GetString(key);
        }

        // A name no other test uses, of the 16 characters a nickname may have.
        protected static string Unique()
        {
            return "p" + Guid.NewGuid().ToString("N").Substring(0, 15);
        }

        // The n-th lot of the town on show.
        protected static Transform Lot(int n)
        {
            return Find("World/FieldRoot").transform.GetChild(n - 1);
        }

        protected static string TextOf(string path)
        {
            return Find(path).GetComponent<Text>().text;
        }

        /// <summary>
        /// Destroys the scene and clears every static of the game: singletons, the messenger's
        /// listeners, timers.
        /// </summary>
        static void Clean()
        {
            Host.Reset();
            foreach (Type type in typeof(PlayerModel).Assembly.GetTypes())
            {
                ClearStatics(type);
                for (Type b = type.BaseType; b != null; b = b.BaseType)
                {
                    if (b.IsGenericType && !b.ContainsGenericParameters && b.Assembly == type.Assembly)
                    {
                        ClearStatics(b);
                    }
                }
            }
        }

        static void ClearStatics(Type type)
        {
            if (type.ContainsGenericParameters)
            {
                return;
            }
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (field.IsLiteral)
                {
                    continue;
                }
                object value = field.GetValue(null);
                if (value is IDictionary dictionary)
                {
                    dictionary.Clear();
                }
                else if (value is IList list && !field.FieldType.IsArray)
                {
                    list.Clear();
                }
                else if (!field.IsInitOnly && (!field.FieldType.IsValueType || field.FieldType == typeof(bool)))
                {
                    field.SetValue(null, null);
                }
            }
        }
    }
}
