using System;
using System.Buffers.Binary;
using System.Collections.Generic;

/// <summary>
/// One game-server message. Frame = LEN_LEN-byte little-endian body length + body; the body starts
/// with the command (int), then the fields in the order they were added: AddInt writes 4 bytes,
/// AddBytes writes a 4-byte length and the bytes. Get* read the fields after the command in that order.
/// </summary>
public class Message
{
    public const int LEN_LEN = 4;
    /// <summary>Largest body the client accepts, and largest frame it sends.</summary>
    public const int MSG_LEN_MAX = 32 * 1024;

    private readonly List<byte> m_body = new List<byte>();
    private int m_readPos = 4;   // after the command

    public eCmd Cmd { get; }

    public Message(eCmd _cmd)
    {
        Cmd = _cmd;
        AddInt((int)_cmd);
    }

    /// <summary>
    /// From a received frame as SocketClient.Recv returns it: the length prefix and then the body.
    /// </summary>
    public Message(byte[] _frame)
    {
        if (_frame == null || _frame.Length < LEN_LEN * 2)
        {
            throw new ArgumentException("frame too short");
        }
        int bodyLen = BinaryPrimitives.ReadInt32LittleEndian(_frame);
        if (bodyLen != _frame.Length - LEN_LEN)
        {
            throw new ArgumentException("frame length " + bodyLen + " does not match " + (_frame.Length - LEN_LEN));
        }
        for (int i = LEN_LEN; i < _frame.Length; i++)
        {
            m_body.Add(_frame[i]);
        }
        Cmd = (eCmd)BinaryPrimitives.ReadInt32LittleEndian(_frame.AsSpan(LEN_LEN));
    }

    public void AddInt(int _value)
    {
        byte[] b = new byte[4];
        BinaryPrimitives.WriteInt32LittleEndian(b, _value);
        m_body.AddRange(b);
    }

    /// <summary>null is written as zero bytes.</summary>
    public void AddBytes(byte[] _bytes)
    {
        int len = _bytes == null ? 0 : _bytes.Length;
        AddInt(len);
        if (len > 0)
        {
            m_body.AddRange(_bytes);
        }
    }

    public int GetInt()
    {
        if (m_readPos + 4 > m_body.Count)
        {
            throw new InvalidOperationException("Message.GetInt past the end of " + Cmd);
        }
        int v = m_body[m_readPos] | (m_body[m_readPos + 1] << 8) | (m_body[m_readPos + 2] << 16) | (m_body[m_readPos + 3] << 24);
        m_readPos += 4;
        return v;
    }

    public byte[] GetBytes()
    {
        int len = GetInt();
        if (len < 0 || m_readPos + len > m_body.Count)
        {
            throw new InvalidOperationException("Message.GetBytes length " + len + " past the end of " + Cmd);
        }
        byte[] b = new byte[len];
        m_body.CopyTo(m_readPos, b, 0, len);
        m_readPos += len;
        return b;
    }

    /// <summary>The bytes on the wire: prefix and body.</summary>
    public byte[] ToFrame()
    {
        byte[] frame = new byte[LEN_LEN + m_body.Count];
        BinaryPrimitives.WriteInt32LittleEndian(frame, m_body.Count);
        m_body.CopyTo(0, frame, LEN_LEN, m_body.Count);
        return frame;
    }

    public void Send()
    {
        Game.Instance.GetNet().Send(this);
    }
}
