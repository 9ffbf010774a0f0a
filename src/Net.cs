/*
 * Keeps one SocketClient at a time and moves frames between it and the main thread through two
 * concurrent queues. Outgoing frames are drained on the caller's thread. A background thread per
 * connected socket turns incoming frames into Messages, and NetWorkLoop dispatches them by
 * command. Reconnect swaps in a new SocketClient, and m_isDisposing stops the loop, sending,
 * reading and reconnecting once Dispose has run.
 */
using System;
using System.Collections.Concurrent;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

/// <summary>
/// The game-server connection. NetWorkLoop (main thread, every frame) starts the connect, sends what
/// is queued once connected, and hands on the messages that a reader thread received (Recv blocks).
/// </summary>
public class Net
{
    private SocketClient m_server;
    /// <summary>
    /// The socket that already has a reader thread. Comparing it with m_server gives each
    /// SocketClient at most one reader.
    /// </summary>
    private SocketClient m_readingServer;
    /// <summary>
    /// Guards that compare-and-set, because StartReader runs both from OnConnected on a socket
    /// thread and from NetWorkLoop.
    /// </summary>
    private readonly object m_lock = new object();
    private readonly ConcurrentQueue<Message> m_recvQueue = new ConcurrentQueue<Message>();
    /// <summary>
    /// Frames are stored rather than Messages, so the bytes are fixed when Send is called.
    /// </summary>
    private readonly ConcurrentQueue<byte[]> m_sendQueue = new ConcurrentQueue<byte[]>();
    private bool m_isLoop;
    /// <summary>
    /// Volatile because the reader thread polls it.
    /// </summary>
    public volatile bool m_isDisposing;

    public Net()
    {
        m_server = new SocketClient();
        m_server.Init(Define.ServerHost, Define.ServerPort);
    }

    public SocketClient GetServer()
    {
        return m_server;
    }

    /// <summary>True once the loop has started connecting (and until Dispose).</summary>
    public bool IsLoop()
    {
        return m_isLoop && !m_isDisposing;
    }

    public bool IsConnected()
    {
        return m_server != null && m_server.IsConnect();
    }

    public void NetWorkLoop()
    {
        if (m_isDisposing)
        {
            return;
        }
        if (!m_isLoop)
        {
            Connect();
        }
        // A connected socket without a reader gets one here, and what was queued is sent.
        if (IsConnected())
        {
            // StartReader returns at once when this socket already has a reader, so calling it
            // every frame is cheap.
            StartReader();
            FlushSend();
        }
        // Messages are handled here on the main thread, and one failing message is logged without
        // stopping the rest.
        while (m_recvQueue.TryDequeue(out Message msg))
        {
            try
            {
                Handle(msg);
            }
            catch (Exception e)
            {
                Debug.LogError("[Net] handling " + msg.Cmd + " failed: " + e);
            }
        }
    }

    /// <summary>Called by SocketClient on a socket thread after a successful connect.</summary>
    public void OnConnected(SocketAsyncEventArgs _eArgs)
    {
        Debug.Log("[Net] connected to " + _eArgs.RemoteEndPoint);
        StartReader();
    }

    public void Send(Message _msg)
    {
        if (m_isDisposing)
        {
            return;
        }
        // Queued first, so a Send before the connect completes is held until NetWorkLoop sees the
        // socket connected.
        m_sendQueue.Enqueue(_msg.ToFrame());
        if (IsConnected())
        {
            FlushSend();
        }
    }

    /// <summary>A choice tip whose yes reconnects.</summary>
    public void ShowReconnectTips()
    {
        Tips.Instance.ShowChoice("与服务器的连接已断开，是否重新连接？", Reconnect);
    }

    private void Reconnect()
    {
        if (m_isDisposing)
        {
            return;
        }
        // The old socket's reader ends once it is closed, and since m_readingServer no longer
        // matches, the new socket gets its own reader.
        CloseServer();
        m_server = new SocketClient();
        m_server.Init(Define.ServerHost, Define.ServerPort);
        Connect();
    }

    public void Dispose()
    {
        m_isDisposing = true;
        CloseServer();
    }

    private void Connect()
    {
        m_isLoop = true;
        Debug.Log("[Net] connecting " + Define.ServerHost + ":" + Define.ServerPort);
        m_server.ConnectAsync();
    }

    private void StartReader()
    {
        lock (m_lock)
        {
            if (m_isDisposing || m_readingServer == m_server || !m_server.IsConnect())
            {
                return;
            }
            m_readingServer = m_server;
            // The socket is passed in, so the thread keeps reading the one it started for even
            // after Reconnect replaces m_server.
            new Thread(ReadLoop) { IsBackground = true, Name = "Net.Reader" }.Start(m_server);
        }
    }

    private void ReadLoop(object _server)
    {
        SocketClient server = (SocketClient)_server;
        try
        {
            while (!m_isDisposing && server.IsConnect())
            {
                if (!server.Recv(out byte[] frame))
                {
                    break;
                }
                // The Message constructor throws on a short frame or a length mismatch, which
                // lands in the catch below.
                m_recvQueue.Enqueue(new Message(frame));
            }
        }
        catch (Exception e)
        {
            if (!m_isDisposing)
            {
                Debug.Log("[Net] receive stopped: " + e.Message);
            }
        }
        // A refused or broken frame leaves the stream out of step, so the connection ends here.
        if (server.IsConnect())
        {
            try { server.Close(); } catch (Exception) { }
        }
    }

    private void FlushSend()
    {
        while (m_sendQueue.TryDequeue(out byte[] frame))
        {
            try
            {
                m_server.Send(frame);
            }
            catch (Exception e)
            {
                Debug.LogWarning("[Net] send failed: " + e.Message);
                // The loop stops at the first failure; the frame that failed is not queued again,
                // and the rest wait for the next flush.
                return;
            }
        }
    }

    private void Handle(Message _msg)
    {
        switch (_msg.Cmd)
        {
            case eCmd.GAME_CMD:
                XLuaManager.Instance.OnG2CLuaMsg(_msg);
                break;
            case eCmd.COMCMD_CHECK_ASK:
                // A check request is answered with a message that carries only the command.
                new Message(eCmd.COMCMD_CHECK_ANSWER).Send();
                break;
            case eCmd.COMCMD_CHECK_ANSWER:
                break;
            default:
                Debug.LogWarning("[Net] unknown command " + (int)_msg.Cmd);
                break;
        }
    }

    private void CloseServer()
    {
        if (m_server != null && m_server.IsConnect())
        {
            try { m_server.Close(); } catch (Exception) { }
        }
    }
}
