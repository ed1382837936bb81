/*
 * Serializes values into a byte list and writes it to a file under the persistent data path, with
 * every payload byte XORed by a keystream from BARandom2 and BARandom3. It also reads such files
 * back and checks them with an XOR check byte. A full save runs InitSave, then the Add methods,
 * then Save or SaveAsync. The file then starts with the two seeds and the check byte, and Load
 * rebuilds the generators from those seeds, decodes the rest and leaves the read position at the
 * payload, so the Get methods must run in the same order as the Adds. Append and the
 * three-argument Load keep the seeds and a running check byte outside the file instead, and encode
 * the file from its first byte. Static helpers write raw files and turn image files into textures
 * and sprites.
 */
using System;
using System.IO;
using System.Threading;
using System.Collections.Generic;
using UnityEngine;

public class BALoadSave
{
    /// <summary>
    /// Readers accept string and collection lengths from 1 to 9999; any other length reads as
    /// empty.
    /// </summary>
    private const int maxStringLength = 10000;
    private const int maxArrayLength = 10000;

    private string dataFileName;
    /// <summary>
    /// Decoded file contents; rbIndex is the next byte the Get methods read.
    /// </summary>
    private byte[] readBuffer;
    private List<byte> writeBuffer;
    private int rbIndex;
    /// <summary>
    /// Seeds of the current file: InitSave picks them, Load reads them from the header, and
    /// InitBuffer or the three-argument Load takes them from the caller.
    /// </summary>
    private int seed1;
    private int seed2;
    /// <summary>
    /// Start value of the XOR check byte: a decoded file is accepted only if the stored check byte
    /// XOR all decoded bytes gives this value back.
    /// </summary>
    private byte crcStartValue = 101;
    private BARandom2 rand2;
    private BARandom3 rand3;
    /// <summary>
    /// Guards file access and the handover of pending buffers; the Add and Get methods do not take
    /// it.
    /// </summary>
    private object lockObj = new object();
    /// <summary>
    /// Buffer and seeds handed to the background save. SaveAsync sets them and SavePending clears
    /// them once they are written.
    /// </summary>
    private List<byte> pendingBuffer;
    private int pendingSeed1;
    private int pendingSeed2;

    public BALoadSave(string fileName)
    {
        dataFileName = Path.Combine(Application.persistentDataPath, fileName);
    }

    /// <summary>
    /// Starts an empty buffer for Append and seeds both generators with offsets other than those
    /// Save and Load use, so this format runs its own keystreams.
    /// </summary>
    public void InitBuffer(int seed1, int seed2)
    {
        writeBuffer = new List<byte>();

        this.seed1 = seed1;
        this.seed2 = seed2;

        rand2 = new BARandom2(seed1 - 67854632);
        rand3 = new BARandom3(seed2 + 547967391);
    }

    public void InitSave()
    {
        // Builds the 9-byte header: seed1 in bytes 0-3, seed2 in bytes 4-7, and at byte 8 a
        // placeholder that Save replaces with the check byte.
        writeBuffer = new List<byte>();

        // A new System.Random per save gives each file new seeds and so a new keystream.
        System.Random rand = new System.Random();
        seed1 = rand.Next();
        seed2 = rand.Next();
        AddInt(seed1);
        AddInt(seed2);

        AddByte(crcStartValue);
    }

    public void Save()
    {
        Save(writeBuffer, seed1, seed2);
    }

    /// <summary>
    /// Requires the 9-byte header from InitSave. Each payload byte from index 9 on is folded into
    /// the check byte before it is encoded, so the check covers the plain data. The key byte is the
    /// low byte of rand2 XOR the low byte of rand3. The header stays unencoded so Load can read the
    /// seeds from it. The list is encoded in place and then cleared, so it cannot be written a
    /// second time.
    /// </summary>
    private void Save(List<byte> writeBuffer, int seed1, int seed2)
    {
        lock (lockObj)
        {
            rand2 = new BARandom2(seed1 + 461826821);
            rand3 = new BARandom3(seed2 - 15869158);

            // Example: start 101 with payload bytes 1 and 2 gives 101^1^2 = 102, which is stored
            // at byte 8.
            byte crc = crcStartValue;
            for (int i = 9; i < writeBuffer.Count; i++)
            {
                crc ^= (writeBuffer[i]);
                writeBuffer[i] ^= (byte)((rand2.Next() & 0xFF) ^ (rand3.Next() & 0xFF));
            }
            writeBuffer[8] = crc;

            // FileMode.Create replaces any existing file.
            FileStream file = File.Open(dataFileName, FileMode.Create);
            file.Write(writeBuffer.ToArray(), 0, writeBuffer.Count);
            file.Close();
            writeBuffer.Clear();
        }
    }

    public void SaveAsync()
    {
        // The thread writes the newest buffer handed over, with its seeds: the caller goes on with
        // a new buffer instead of this one, and an older save never lands after a newer one.
        lock (lockObj)
        {
            pendingBuffer = writeBuffer;
            pendingSeed1 = seed1;
            pendingSeed2 = seed2;
            writeBuffer = new List<byte>();
        }
        // Each call starts its own thread, and the lock in SavePending orders those threads
        // against Save, Load and Append.
        Thread t = new Thread(this.SavePending);
        t.Start();
    }

    private void SavePending()
    {
        lock (lockObj)
        {
            if (pendingBuffer != null)
            {
                // Save takes the same lock again, which a C# lock allows on the thread that
                // already holds it.
                Save(pendingBuffer, pendingSeed1, pendingSeed2);
                pendingBuffer = null;
            }
        }
    }

    public void Load()
    {
        lock (lockObj)
        {
            if (File.Exists(dataFileName))
            {
                FileStream file = File.Open(dataFileName, FileMode.Open);
                readBuffer = new byte[file.Length];
                file.Read(readBuffer, 0, readBuffer.Length);
                file.Close();

                rbIndex = 0;
                // GetInt reads bytes 0-7 as the two big-endian seeds, which leaves rbIndex at 8
                // for the check byte.
                seed1 = GetInt();
                seed2 = GetInt();

                // These are the offsets Save uses, so the generators repeat the keystream that
                // encoded the file.
                rand2 = new BARandom2(seed1 + 461826821);
                rand3 = new BARandom3(seed2 - 15869158);

                byte crc = GetByte();
                // GetByte moved rbIndex to 9, where decoding starts. After a good check rbIndex
                // stays at 9, so the first Get returns the first saved value.
                for (int i = 9; i < readBuffer.Length; i++)
                {
                    readBuffer[i] ^= (byte)((rand2.Next() & 0xFF) ^ (rand3.Next() & 0xFF));
                    // Save stored the start value XOR the payload, so an intact file gives
                    // crcStartValue again. Example: stored 102 with payload 1 and 2 gives 102^1^2
                    // = 101.
                    crc ^= (readBuffer[i]);
                }

                if (crc != crcStartValue)
                {
                    // A failed check deletes the file and empties the buffer, so callers get the
                    // same defaults as for a missing file.
                    readBuffer = new byte[0];
                    rbIndex = 0;
                    File.Delete(dataFileName);
                }
            }
            else
            {
                readBuffer = new byte[0];
            }
        }
    }

    /// <summary>
    /// Encodes the whole buffer from its first byte, using the generators from InitBuffer and
    /// continuing their streams from where the last Append stopped, then adds it to the end of the
    /// file. The given check byte is XORed with each plain byte and returned, so passing each
    /// result into the next call keeps one running check over the file.
    /// </summary>
    public byte Append(byte crc)
    {
        lock (lockObj)
        {
            for (int i = 0; i < writeBuffer.Count; i++)
            {
                crc ^= (writeBuffer[i]);
                writeBuffer[i] ^= (byte)((rand2.Next() & 0xFF) ^ (rand3.Next() & 0xFF));
            }

            FileStream file = File.Open(dataFileName, FileMode.Append, FileAccess.Write, FileShare.None);
            file.Write(writeBuffer.ToArray(), 0, writeBuffer.Count);
            file.Close();
            writeBuffer.Clear();
        }
        return crc;
    }

    /// <summary>
    /// Reads a file written by Append calls. InitBuffer restarts both generators from the given
    /// seeds, so decoding from byte 0 repeats the appends' keystream in order; it also replaces
    /// writeBuffer with an empty list. The check passes when crc XOR every decoded byte equals
    /// crcStartValue. This holds for the value the last Append returned if the first Append was
    /// given 101.
    /// </summary>
    public void Load(int seed1, int seed2, byte crc)
    {
        lock (lockObj)
        {
            if (File.Exists(dataFileName))
            {
                FileStream file = File.Open(dataFileName, FileMode.Open);
                readBuffer = new byte[file.Length];
                file.Read(readBuffer, 0, readBuffer.Length);
                file.Close();

                this.rbIndex = 0;
                this.seed1 = seed1;
                this.seed2 = seed2;

                InitBuffer(seed1, seed2);
                for (int i = 0; i < readBuffer.Length; i++)
                {
                    readBuffer[i] ^= (byte)((rand2.Next() & 0xFF) ^ (rand3.Next() & 0xFF));
                    crc ^= (readBuffer[i]);
                }

                if (crc != crcStartValue)
                {
                    readBuffer = new byte[0];
                    rbIndex = 0;
                    File.Delete(dataFileName);
                }
            }
            else
            {
                readBuffer = new byte[0];
            }
        }
    }

    /// <summary>
    /// BitConverter gives little-endian bytes on such machines, so they are reversed and numbers
    /// are always stored most significant byte first; GetBuffer reverses them back.
    /// </summary>
    private void AddBuffer(byte[] buf)
    {
        if (BitConverter.IsLittleEndian)
        {
            Array.Reverse(buf);
        }
        writeBuffer.AddRange(buf);
    }

    /// <summary>
    /// Copies size bytes starting at rbIndex and advances it. The numeric readers check the
    /// remaining length first. checkByteOrder false keeps the raw order, which strings and byte
    /// arrays use.
    /// </summary>
    private byte[] GetBuffer(int size, bool checkByteOrder = true)
    {
        byte[] buf = new byte[size];
        Array.Copy(readBuffer, rbIndex, buf, 0, size);
        if (checkByteOrder && BitConverter.IsLittleEndian)
        {
            Array.Reverse(buf);
        }
        rbIndex += size;
        return buf;
    }

    public void AddByte(byte b)
    {
        writeBuffer.Add(b);
    }

    public byte GetByte()
    {
        // Past the end it returns 0 without moving rbIndex.
        if (rbIndex < readBuffer.Length)
        {
            return readBuffer[rbIndex++];
        }
        return 0;
    }

    public void AddBool(bool b)
    {
        if (b)
        {
            writeBuffer.Add((byte)1);
        }
        else
        {
            writeBuffer.Add((byte)0);
        }
    }

    public bool GetBool()
    {
        if (rbIndex < readBuffer.Length)
        {
            // Only the byte 1 reads as true.
            return readBuffer[rbIndex++] == 1;
        }
        return false;
    }

    public void AddInt(int i)
    {
        AddBuffer(BitConverter.GetBytes(i));
    }

    public int GetInt()
    {
        // With fewer than 4 bytes left it returns 0 and leaves rbIndex unchanged. Example: an
        // 11-byte buffer at rbIndex 9 gives 0, and rbIndex stays 9.
        if (rbIndex + 4 <= readBuffer.Length)
        {
            return BitConverter.ToInt32(GetBuffer(4), 0);
        }
        return 0;
    }

    public void AddLong(long i)
    {
        AddBuffer(BitConverter.GetBytes(i));
    }

    public long GetLong()
    {
        if (rbIndex + 8 <= readBuffer.Length)
        {
            return BitConverter.ToInt64(GetBuffer(8), 0);
        }
        return 0;
    }

    public void AddFloat(float f)
    {
        AddBuffer(BitConverter.GetBytes(f));
    }

    public float GetFloat()
    {
        if (rbIndex + 4 <= readBuffer.Length)
        {
            return BitConverter.ToSingle(GetBuffer(4), 0);
        }
        return 0;
    }

    public void AddDouble(double d)
    {
        AddBuffer(BitConverter.GetBytes(d));
    }

    public double ReadDoubleFromBuffer()
    {
        if (rbIndex + 8 <= readBuffer.Length)
        {
            return BitConverter.ToDouble(GetBuffer(8), 0);
        }
        return 0;
    }

    public void AddString(string s)
    {
        // Null and empty are both stored as length 0 and read back as an empty string.
        if (string.IsNullOrEmpty(s))
        {
            AddInt(0);
        }
        else
        {
            byte[] buf = System.Text.Encoding.UTF8.GetBytes(s);
            // The prefix is the UTF-8 byte count, not the character count: "é" is stored with
            // length 2.
            AddInt(buf.Length);
            writeBuffer.AddRange(buf);
        }
    }

    public string GetString()
    {
        int length = GetInt();

        // Lengths of 10000 or more, or 0 and below, read as empty; the bytes of a longer string are
        // skipped, so the values after it are read from their own place.
        if (length > 0 && length < maxStringLength)
        {
            return System.Text.Encoding.UTF8.GetString(GetBuffer(length, false), 0, length);
        }
        if (length >= maxStringLength && length <= readBuffer.Length - rbIndex)
        {
            rbIndex += length;
        }

        return string.Empty;
    }

    public void AddByteArray(byte[] buf)
    {
        AddInt(buf.Length);
        // Written without byte reversal, matching GetBuffer(length, false) in GetByteArray.
        writeBuffer.AddRange(buf);
    }

    public byte[] GetByteArray()
    {
        int length = GetInt();

        // Outside 1 to 9999 only the 4-byte length is consumed.
        if (length > 0 && length < maxArrayLength)
        {
            return GetBuffer(length, false);
        }

        return new byte[0];
    }

    public void AddIntArray(int[] buf)
    {
        AddInt(buf.Length);

        for (int i = 0; i < buf.Length; i++)
        {
            AddInt(buf[i]);
        }
    }

    public int[] GetIntArray()
    {
        int length = GetInt();

        if (length > 0 && length < maxArrayLength)
        {
            int[] buf = new int[length];

            // Elements missing at the end of the data come back as 0, because GetInt returns 0
            // there.
            for (int i = 0; i < length; i++)
            {
                buf[i] = GetInt();
            }

            return buf;
        }

        return new int[0];
    }

    public void AddLongArray(long[] buf)
    {
        AddInt(buf.Length);

        for (int i = 0; i < buf.Length; i++)
        {
            AddLong(buf[i]);
        }
    }

    public long[] GetLongArray()
    {
        int length = GetInt();

        if (length > 0 && length < maxArrayLength)
        {
            long[] buf = new long[length];

            for (int i = 0; i < length; i++)
            {
                buf[i] = GetLong();
            }

            return buf;
        }

        return new long[0];
    }

    public void AddFloatArray(float[] buf)
    {
        AddInt(buf.Length);

        for (int i = 0; i < buf.Length; i++)
        {
            AddFloat(buf[i]);
        }
    }

    public float[] GetFloatArray()
    {
        int length = GetInt();

        if (length > 0 && length < maxArrayLength)
        {
            float[] buf = new float[length];

            for (int i = 0; i < length; i++)
            {
                buf[i] = GetFloat();
            }

            return buf;
        }

        return new float[0];
    }

    public void AddIntList(List<int> buf)
    {
        AddInt(buf.Count);

        for (int i = 0; i < buf.Count; i++)
        {
            AddInt(buf[i]);
        }
    }

    public List<int> GetIntList()
    {
        int length = GetInt();

        if (length > 0 && length < maxArrayLength)
        {
            List<int> buf = new List<int>(length);

            for (int i = 0; i < length; i++)
            {
                buf.Add(GetInt());
            }

            return buf;
        }

        return new List<int>();
    }


    public static void CreateDirectory(string path)
    {
        // The path is relative to the persistent data path, and an existing directory is left as
        // it is.
        Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, path));
    }

    public static void SaveFile(string fileName, byte[] buffer)
    {
        // A null or empty buffer deletes the file instead of writing an empty one.
        if (buffer == null || buffer.Length == 0)
        {
            System.IO.File.Delete(Path.Combine(Application.persistentDataPath, fileName));
        }
        else
        {
            System.IO.FileStream file = System.IO.File.Open(Path.Combine(Application.persistentDataPath, fileName), System.IO.FileMode.Create);
            file.Write(buffer, 0, buffer.Length);
            file.Close();
        }
    }

    /// <summary>
    /// Returns null for an empty name or a missing file; otherwise it decodes the whole file as an
    /// image.
    /// </summary>
    public Sprite LoadSprite(string fileName)
    {
        if (string.IsNullOrEmpty(fileName))
        {
            return null;
        }

        fileName = Path.Combine(Application.persistentDataPath, fileName);

        byte[] buffer;
        if (System.IO.File.Exists(fileName))
        {
            System.IO.FileStream file = System.IO.File.Open(fileName, System.IO.FileMode.Open);
            buffer = new byte[file.Length];
            file.Read(buffer, 0, buffer.Length);
            file.Close();
        }
        else
        {
            return null;
        }

        return BufferToSprite(buffer);
    }

    public static Sprite BufferToSprite(byte[] buffer)
    {
        if (buffer == null || buffer.Length == 0)
        {
            return null;
        }

        Texture2D texture = BufferToTexture(buffer);
        // The sprite covers the whole texture, with its pivot at the center and 100 pixels per
        // unit.
        return Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100f);
    }

    public static Texture2D BufferToTexture(byte[] buffer)
    {
        if (buffer == null || buffer.Length == 0)
        {
            return null;
        }

        // 1024x1024 is only the starting size; LoadImage resizes the texture to the decoded image.
        Texture2D texture = new Texture2D(1024, 1024);
        texture.filterMode = FilterMode.Trilinear;
        texture.LoadImage(buffer);
        return texture;
    }

    public static Texture2D LoadTexture(string fileName)
    {
        if (string.IsNullOrEmpty(fileName))
        {
            return null;
        }

        fileName = Path.Combine(Application.persistentDataPath, fileName);

        byte[] buffer;
        if (System.IO.File.Exists(fileName))
        {
            System.IO.FileStream file = System.IO.File.Open(fileName, System.IO.FileMode.Open);
            buffer = new byte[file.Length];
            file.Read(buffer, 0, buffer.Length);
            file.Close();
        }
        else
        {
            return null;
        }

        return BufferToTexture(buffer);
    }
}
