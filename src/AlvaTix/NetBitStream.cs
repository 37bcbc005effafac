/*
 * Encodes and decodes little-endian messages framed as payload length, then message id, then
 * payload. The Write methods append to a byte list, and ToFrame prepends the 4-byte header.
 * ReadFrom pulls one whole frame off a stream, and the Read methods then walk its payload with a
 * cursor that ResetRead rewinds.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// 网络消息: [ushort 内容长度][ushort 消息号][内容], 小端; 字符串为 ushort 字节数 + UTF-8
/// </summary>
public class NetBitStream
{
    List<byte> buffer = new List<byte>();
    /// <summary>
    /// Shared by all Read methods; each read moves it past the bytes it consumed.
    /// </summary>
    int readPos = 0;

    public int MsgId { get; private set; }

    public NetBitStream() { }

    public NetBitStream(int msgId, byte[] payload)
    {
        MsgId = msgId;
        buffer.AddRange(payload);
    }

    public void BeginWrite(ushort id)
    {
        MsgId = id;
        buffer.Clear();
        readPos = 0;
    }

    public void WriteByte(byte value) { buffer.Add(value); }

    public void WriteUShort(ushort value)
    {
        // Low byte first: 0x1234 is stored as 0x34, then 0x12.
        buffer.Add((byte)value);
        buffer.Add((byte)(value >> 8));
    }

    public void WriteUInt(uint value)
    {
        WriteUShort((ushort)value);
        WriteUShort((ushort)(value >> 16));
    }

    public void WriteString(string value)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(value ?? "");
        // The prefix counts UTF-8 bytes, not characters, and null is written as an empty string.
        WriteUShort((ushort)bytes.Length);
        buffer.AddRange(bytes);
    }

    public byte ReadByte() { return buffer[readPos++]; }

    /// <summary>
    /// Operands run left to right and &lt;&lt; binds tighter than |, so the first byte read is the
    /// low one.
    /// </summary>
    public ushort ReadUShort() { return (ushort)(ReadByte() | ReadByte() << 8); }

    public uint ReadUInt() { return ReadUShort() | (uint)ReadUShort() << 16; }

    public string ReadString()
    {
        int len = ReadUShort();
        string value = Encoding.UTF8.GetString(buffer.GetRange(readPos, len).ToArray());
        readPos += len;
        return value;
    }

    /// <summary>
    /// 每个监听者都从内容开头读
    /// </summary>
    public void ResetRead() { readPos = 0; }

    public byte[] Payload { get { return buffer.ToArray(); } }

    public byte[] ToFrame()
    {
        byte[] frame = new byte[4 + buffer.Count];
        frame[0] = (byte)buffer.Count;
        frame[1] = (byte)(buffer.Count >> 8);
        frame[2] = (byte)MsgId;
        frame[3] = (byte)(MsgId >> 8);
        buffer.CopyTo(frame, 4);
        return frame;
    }

    /// <summary>
    /// 从流里读一条完整消息, 流结束返回 null
    /// </summary>
    public static NetBitStream ReadFrom(Stream stream)
    {
        byte[] head = ReadFully(stream, 4);
        if (head == null) return null;
        // A zero length reads nothing and gives an empty payload.
        byte[] payload = ReadFully(stream, head[0] | head[1] << 8);
        if (payload == null) return null;
        return new NetBitStream(head[2] | head[3] << 8, payload);
    }

    static byte[] ReadFully(Stream stream, int count)
    {
        byte[] data = new byte[count];
        int got = 0;
        while (got < count)
        {
            int n = stream.Read(data, got, count - got);
            // A zero return means the stream ended, so a frame cut off partway yields null.
            if (n <= 0) return null;
            got += n;
        }
        return data;
    }
}
