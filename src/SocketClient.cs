/*
 * Wraps one TCP socket to an IPv4 endpoint and frames messages with a length header. Init must run
 * first: it parses the address, creates the socket and clears the three connection flags. Connect
 * blocks, while ConnectAsync finishes in OnConnectAsyncComleted, which sets the flags and then
 * either reports failure through InformMainThread or hands the event args to
 * Game.Instance.GetNet().OnConnected. Send writes a caller-framed buffer in a loop. Recv reads a
 * Message.LEN_LEN header and then the body, and returns both in one array. Close clears the flags
 * and disposes the socket, so Init is needed again before reconnecting.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using System.Net;
using System.Net.Sockets;
using UnityEngine;

public class SocketClient
{
    /// <summary>
    /// ip
    /// </summary>
    private IPAddress m_Ip;
    private IPEndPoint m_Ipe;
    private Socket m_sock;
    private SocketAsyncEventArgs m_asyncConnect;
    private int m_type;

    private bool m_isConStart;
    private bool m_isConEnd;
    private bool m_isConSuccess;

    /// <summary>
    /// isConStart is true from a connect call until the async completion. isConEnd is set by that
    /// completion. isConSuccess is true only if the completion reported SocketError.Success. Close
    /// clears all three.
    /// </summary>
    public bool isConStart { get { return m_isConStart; } }
    public bool isConEnd { get { return m_isConEnd; } }
    public bool isConSuccess { get { return m_isConSuccess; } }

    /// <summary>
    /// 协议头
    /// </summary>
    private byte[] m_StartFlag = new byte[2] { 0x02,0x02 };

    /// <summary>
    /// 协议尾
    /// </summary>
    private byte[] m_EndFlag = new byte[2] { 0x03, 0x03 };

    private const int BUF_MAX_SIZE = 1024 * 32;

    /// <param name="host"></param>
    /// <param name="port"></param>
    public void Init(string host, int port)
    {
        // IPAddress.Parse accepts only a literal address and throws FormatException otherwise. No
        // name lookup happens here.
        m_Ip = IPAddress.Parse(host);
        m_Ipe = new IPEndPoint(m_Ip, port);
        // The socket is always created for IPv4, so the endpoint has to be IPv4 as well.
        m_sock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

        m_isConStart = false;
        m_isConEnd = false;
        m_isConSuccess = false;

        m_type = 10000;
    }

    public bool IsConnect()
    {
        // Before Init the socket is null, so this returns false instead of throwing.
        if (null == m_sock)
        {
            return false;
        }
        return m_sock.Connected;
    }

    public void Connect()
    {
        m_isConStart = true;

        // Blocking connect that throws SocketException on failure. It only sets isConStart;
        // isConEnd, isConSuccess and OnConnected are handled only on the async path.
        m_sock.Connect(m_Ipe);
    }

    public void ConnectAsync()
    {
        m_isConStart = true;

        // A fresh SocketAsyncEventArgs is made on each call, with this class's handler attached.
        m_asyncConnect = new SocketAsyncEventArgs();
        m_asyncConnect.Completed += new EventHandler<SocketAsyncEventArgs>(OnConnectAsyncComleted);
        m_asyncConnect.RemoteEndPoint = m_Ipe;

        // ConnectAsync returns false when it finished synchronously, and then Completed is not
        // raised, so the completion is handled here.
        bool willRaiseEvent = m_sock.ConnectAsync(m_asyncConnect);
        if (!willRaiseEvent)
        {
            WaitConnectProcess(m_asyncConnect);
            OnConnectAsyncComleted(this, m_asyncConnect);
        }
    }

    /// <summary>
    /// When the socket raises Completed, this runs on an I/O thread rather than Unity's main
    /// thread. A failure is reported twice: as eInfomId.NetConnectFailed and as the Lua event
    /// "NetConnectFailed".
    /// </summary>
    public void OnConnectAsyncComleted(object _sender, SocketAsyncEventArgs _eArgs)
    {
        m_isConSuccess = _eArgs.SocketError == SocketError.Success;
        m_isConEnd = true;
        m_isConStart = false;

        if (!m_isConSuccess)
        {
            Debug.Log("connect failed. pls check network.");
            InformMainThread.Instance.Dispatch(eInfomId.NetConnectFailed);
            InformMainThread.Instance.DispatchLua("NetConnectFailed");
            return;
        }
        Game.Instance.GetNet().OnConnected(_eArgs);
    }

    /// <param name="_eArgs"></param>
    private void WaitConnectProcess(SocketAsyncEventArgs _eArgs)
    {
        Debug.Log("connecting...");
    }

    /// <param name="buf"></param>
    public void Send(byte[] buf)
    {
        // The caller passes the complete framed buffer. Anything longer than Message.MSG_LEN_MAX
        // is logged and dropped without being sent.
        // 检测
        if (buf.Length > Message.MSG_LEN_MAX)
        {
            Debug.LogError(string.Format("[Error] m_sock.Send, msgLen > {0}", Message.MSG_LEN_MAX));
            return;
        }
        // Socket.Send may accept fewer bytes than requested, so the offset advances by whatever
        // was sent. Example: for a 100-byte buffer where the first call returns 60, the index
        // becomes 60, 40 remain, and the next call sends those 40 from offset 60.
        int sendBufIdx = 0;
        int sendBufRemain = buf.Length;
        do
        {
            int sendLen = m_sock.Send(buf, sendBufIdx, sendBufRemain, SocketFlags.None);
            sendBufIdx += sendLen;
            sendBufRemain -= sendLen;
        } while (sendBufRemain > 0);

        // 检测
        if (sendBufRemain != 0)
        {
            Debug.LogError("[Error] m_sock.Send, totalSendLen != bufLen");
            return;
        }
    }

    public bool Recv(out byte[] recvBytes)
    {
        int recvLen = 0;
        // When this returns false, recvBytes is either this empty array or a partly filled frame,
        // so it carries no complete message.
        recvBytes = new byte[0];

        // header
        byte[] lenBytes = new byte[Message.LEN_LEN];
        // The header loop repeats until exactly Message.LEN_LEN bytes are read, because a Receive
        // call may return only part of them. A return of 0 means the peer closed the connection,
        // and the socket is then closed here.
        int remainleLen = Message.LEN_LEN;
        int totalRecvLen = 0;
        while (remainleLen > 0)
        {
            recvLen = m_sock.Receive(lenBytes, totalRecvLen, remainleLen, SocketFlags.None);
            if (recvLen == 0)
            {
                Debug.Log("[Log] m_sock.Receive.1. recvLen == 0. 断开链接.");
                Close();
                return false;
            }
            else if (recvLen < 0)
            {
                Debug.LogError("[Error] m_sock.Receive.1. recvLen < 0. recvLen:" + recvLen);
                return false;
            }
            // 尽全力
            remainleLen -= recvLen;
            totalRecvLen += recvLen;
        }

        // 计算msgLen
        int msgLen = BitConverter.ToInt32(lenBytes, 0);

        // 检测
        if (msgLen <= 0 || msgLen > Message.MSG_LEN_MAX)
        {
            Debug.LogError(string.Format("[Error] m_sock.Receive, msgLen{0}<=0 ||msgLen > {1}", msgLen, Message.MSG_LEN_MAX));
            return false;
        }
        // Example: a header value of 20 gives a 20 + LEN_LEN byte array. The header is copied to
        // the front and the body is read starting at offset LEN_LEN.
        msgLen += Message.LEN_LEN;

        recvBytes = new byte[msgLen];
        lenBytes.ToList().CopyTo(0, recvBytes, 0, lenBytes.Length);

        totalRecvLen = lenBytes.Length;
        remainleLen = msgLen - Message.LEN_LEN;

        // content
        while (remainleLen > 0)
        {
            recvLen = m_sock.Receive(recvBytes, totalRecvLen, remainleLen, SocketFlags.None);
            if (recvLen == 0)
            {
                Close();
                return false;
            }
            // Receiving exactly the remaining count ends the loop. A shorter read advances the
            // offset and reads again.
            if (recvLen == remainleLen)
            {
                remainleLen -= recvLen;
                totalRecvLen += recvLen;
                break;
            }
            else if (recvLen < remainleLen)
            {
                remainleLen -= recvLen;
                totalRecvLen += recvLen;
            }
            else
            {
                Debug.LogError("recv msg content, ret false. recvLen > msgLen");
                return false;
            }
        }

        // 接受完消息
        if (totalRecvLen != msgLen)
        {
            Debug.LogError(string.Format("[Error] m_sock.Receive finished, recvLenTotal{0} != msgLen{1}", totalRecvLen, msgLen));
            return false;
        }

        return true;
    }

    public void Close()
    {
        m_isConStart = false;
        m_isConEnd = false;
        m_isConSuccess = false;

        // Shutdown comes before Close so that both directions of the connection are ended before
        // the socket is disposed.
        m_sock.Shutdown(SocketShutdown.Both);
        m_sock.Close();
    }
}
