// Stand-in for the game's server: listens on 127.0.0.1 for the game's TCP requests (one framed
// protobuf request per connection, answered by one frame) and serves the two web endpoints.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Common.Base;

namespace GameServer
{
    public class Program
    {
        private const string kUsage = "options: --port 9898 --web-port 9899 --min-version <a.b.c.d> --update-url <url> "
            + "--redeem on|off --idle on|off --codes <file> --seed <n>";

        public static int Main(string[] args)
        {
            int port = 9898;
            int webPort = 9899;
            string minVersion = string.Empty;
            string updateUrl = "http://127.0.0.1/update";
            bool redeem = true;
            bool idle = true;
            string codesFile = Path.Combine(AppContext.BaseDirectory, "redeem_codes.txt");
            Random random = new Random();
            if (args.Length % 2 != 0)
            {
                Console.Error.WriteLine(kUsage);
                return 1;
            }
            for (int i = 0; i < args.Length; i += 2)
            {
                string value = args[i + 1];
                switch (args[i])
                {
                    case "--port": port = int.Parse(value); break;
                    case "--web-port": webPort = int.Parse(value); break;
                    case "--min-version": minVersion = value; break;
                    case "--update-url": updateUrl = value; break;
                    case "--redeem": redeem = value == "on"; break;
                    case "--idle": idle = value == "on"; break;
                    case "--codes": codesFile = value; break;
                    case "--seed": random = new Random(int.Parse(value)); break;
                    default:
                        Console.Error.WriteLine(kUsage);
                        return 1;
                }
            }

            GameState state = new GameState(LoadCodes(codesFile), redeem, idle, random);
            Web web = new Web(webPort, minVersion, updateUrl, redeem, idle);
            web.Start();
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("game server stand-in: tcp 127.0.0.1:{0}, web http://127.0.0.1:{1}/version and /config", port, webPort);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                Thread thread = new Thread(() => Serve(client, state));
                thread.IsBackground = true;
                thread.Start();
            }
        }

        // One request per connection: read a whole frame, answer it, close.
        private static void Serve(TcpClient client, GameState state)
        {
            using (client)
            {
                try
                {
                    client.ReceiveTimeout = 10000;
                    NetworkStream stream = client.GetStream();
                    NetWorkBuffer buffer = new NetWorkBuffer();
                    NetPackage request = new NetPackage();
                    while (request.InitWithNetBytes(buffer) == 0)
                    {
                        int size = stream.Read(buffer.receiveOnceBuff, 0, NetWorkBuffer.kBuffSize);
                        if (size <= 0)
                        {
                            return;
                        }
                        buffer.WriteData(size);
                    }
                    byte[] data = state.Handle(request).GetBytes();
                    stream.Write(data, 0, data.Length);
                }
                catch (Exception e)
                {
                    Console.WriteLine("connection error: " + e.Message);
                }
            }
        }

        // Each line: CODE gold-count message; blank lines and lines starting with # are skipped.
        private static Dictionary<string, RedeemCode> LoadCodes(string file)
        {
            Dictionary<string, RedeemCode> codes = new Dictionary<string, RedeemCode>();
            foreach (string line in File.ReadAllLines(file))
            {
                string text = line.Trim();
                if (text.Length == 0 || text.StartsWith("#"))
                {
                    continue;
                }
                string[] parts = text.Split(new char[] { ' ', '\t' }, 3, StringSplitOptions.RemoveEmptyEntries);
                RedeemCode code = new RedeemCode();
                code.code = parts[0];
                code.gold = int.Parse(parts[1]);
                code.message = parts.Length > 2 ? parts[2] : string.Empty;
                codes[code.code] = code;
            }
            return codes;
        }
    }
}
