// Stand-in for the game server: plain, not the real server. A loopback TCP server that speaks the frames of the
// game's Message/SocketClient (a 4-byte little-endian body length, then the body, which starts with the command
// int): it echoes each GAME_CMD message to its sender, answers COMCMD_CHECK_ASK with COMCMD_CHECK_ANSWER, and sends
// its clients a COMCMD_CHECK_ASK every few seconds (the heartbeat the game answers).
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GameServer
{
    public sealed class Server : IDisposable
    {
        public const int COMCMD_CHECK_ASK = 0;
        public const int COMCMD_CHECK_ANSWER = 1;
        public const int GAME_CMD = 101;
        private const int BODY_MAX = 1 << 20;

        private readonly TcpListener m_listener;
        private readonly List<Socket> m_clients = new List<Socket>();
        private readonly Timer m_checkTimer;
        private int m_nextId;
        private volatile bool m_stopped;

        /// <summary>A client connected: its id.</summary>
        public event Action<int> Accepted;
        /// <summary>A whole frame from a client: its id and the body (command first).</summary>
        public event Action<int, byte[]> Received;
        /// <summary>A client closed its connection (or broke the frame format).</summary>
        public event Action<int> Closed;

        public int Port { get; }

        /// <summary>Listens on 127.0.0.1:port (0 picks a free port); checkSeconds 0 sends no heartbeat.</summary>
        public Server(int port, double checkSeconds)
        {
            m_listener = new TcpListener(IPAddress.Loopback, port);
            m_listener.Start();
            Port = ((IPEndPoint)m_listener.LocalEndpoint).Port;
            new Thread(AcceptLoop) { IsBackground = true, Name = "GameServer.Accept" }.Start();
            if (checkSeconds > 0)
            {
                TimeSpan period = TimeSpan.FromSeconds(checkSeconds);
                m_checkTimer = new Timer(_ => SendCheckAsk(), null, period, period);
            }
        }

        public static byte[] Body(int cmd, params int[] ints)
        {
            byte[] body = new byte[4 * (1 + ints.Length)];
            BinaryPrimitives.WriteInt32LittleEndian(body, cmd);
            for (int i = 0; i < ints.Length; i++)
            {
                BinaryPrimitives.WriteInt32LittleEndian(body.AsSpan(4 * (i + 1)), ints[i]);
            }
            return body;
        }

        public void SendCheckAsk()
        {
            Broadcast(Body(COMCMD_CHECK_ASK));
        }

        /// <summary>Sends one frame with this body to every connected client.</summary>
        public void Broadcast(byte[] body)
        {
            Socket[] clients;
            lock (m_clients)
            {
                clients = m_clients.ToArray();
            }
            foreach (Socket client in clients)
            {
                Send(client, body);
            }
        }

        public void Dispose()
        {
            m_stopped = true;
            m_checkTimer?.Dispose();
            m_listener.Stop();
            lock (m_clients)
            {
                foreach (Socket client in m_clients)
                {
                    client.Close();
                }
                m_clients.Clear();
            }
        }

        private void AcceptLoop()
        {
            while (!m_stopped)
            {
                Socket client;
                try
                {
                    client = m_listener.AcceptSocket();
                }
                catch (Exception)
                {
                    return;
                }
                int id = Interlocked.Increment(ref m_nextId);
                lock (m_clients)
                {
                    m_clients.Add(client);
                }
                Accepted?.Invoke(id);
                new Thread(() => ClientLoop(id, client)) { IsBackground = true, Name = "GameServer.Client" + id }.Start();
            }
        }

        private void ClientLoop(int id, Socket client)
        {
            byte[] prefix = new byte[4];
            try
            {
                while (ReadFull(client, prefix))
                {
                    int len = BinaryPrimitives.ReadInt32LittleEndian(prefix);
                    if (len < 4 || len > BODY_MAX)
                    {
                        break;
                    }
                    byte[] body = new byte[len];
                    if (!ReadFull(client, body))
                    {
                        break;
                    }
                    Received?.Invoke(id, body);
                    int cmd = BinaryPrimitives.ReadInt32LittleEndian(body);
                    if (cmd == GAME_CMD)
                    {
                        Send(client, body);
                    }
                    else if (cmd == COMCMD_CHECK_ASK)
                    {
                        Send(client, Body(COMCMD_CHECK_ANSWER));
                    }
                }
            }
            catch (Exception)
            {
                // A reset connection ends this client like a close.
            }
            lock (m_clients)
            {
                m_clients.Remove(client);
            }
            client.Close();
            if (!m_stopped)
            {
                Closed?.Invoke(id);
            }
        }

        private static bool ReadFull(Socket client, byte[] buf)
        {
            for (int got = 0; got < buf.Length;)
            {
                int n = client.Receive(buf, got, buf.Length - got, SocketFlags.None);
                if (n == 0)
                {
                    return false;
                }
                got += n;
            }
            return true;
        }

        private static void Send(Socket client, byte[] body)
        {
            byte[] frame = new byte[4 + body.Length];
            BinaryPrimitives.WriteInt32LittleEndian(frame, body.Length);
            body.CopyTo(frame, 4);
            lock (client)
            {
                try
                {
                    client.Send(frame);
                }
                catch (Exception)
                {
                    // The client is gone; its reader notices and ends it.
                }
            }
        }
    }

    public static class Program
    {
        /// <summary>Usage: GameServer [port] [checkSeconds]; the port defaults to GAME_SERVER_PORT, then 7000.</summary>
        public static int Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0])
                : int.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT"), out int envPort) ? envPort : 7000;
            double checkSeconds = args.Length > 1 ? double.Parse(args[1], System.Globalization.CultureInfo.InvariantCulture) : 5;
            using (Server server = new Server(port, checkSeconds))
            {
                server.Accepted += id => Console.WriteLine("client " + id + ": connected");
                server.Received += (id, body) => Console.WriteLine("client " + id + ": cmd " + BinaryPrimitives.ReadInt32LittleEndian(body) + ", " + body.Length + " bytes");
                server.Closed += id => Console.WriteLine("client " + id + ": closed");
                Console.WriteLine("GameServer: listening on 127.0.0.1:" + server.Port + ", check-ask every " + checkSeconds + " s");
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }
    }
}
