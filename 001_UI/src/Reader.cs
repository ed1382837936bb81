using System;
using System.Text;
using System.IO;
using System.Threading;

/// <summary>
/// Reader class processing the client server messages
/// </summary>
class Reader
{
    private byte[] buffer;
    private int length;
    private Stream stream;
    private MemoryStream inStream = new MemoryStream();
    private AsyncCallback asyncCallback;
    private LengthDecoder lengthDecoder = new LengthDecoder();
    private CryptDecoder crpytDecoder = new CryptDecoder();
    private SuccessCallback<MemoryStream> successCallback;
    private FailureCallback failureCallback;
    private EventWaitHandle readEvent = new AutoResetEvent(false);
    private bool completed;

    public Reader(Stream stream, SuccessCallback<MemoryStream> successCallback, FailureCallback failureCallback)
    {
        this.stream = stream;
        this.successCallback = successCallback;
        this.failureCallback = failureCallback;
        length = 1024;
        buffer = new byte[length];
        asyncCallback = new AsyncCallback(doRead);
    }

    /// <summary>
    /// Start reading the response from the server
    /// </summary>
    /// <param name="readTimeout">Timeout for reading response</param>
    public void StartRead(int readTimeout)
    {
        // Blocks the calling thread. Each pass issues one read and waits both for the data and for
        // doRead to finish. The next read therefore never reuses the buffer while doRead is still
        // copying it, and completed is already set when the loop checks it.
        completed = false;

        while (!completed)
        {
            IAsyncResult asyncResult = stream.BeginRead(buffer, 0, length, asyncCallback, this);
            // readTimeout is in milliseconds. On expiry the stream is closed and a
            // TimeoutException is reported.
            if (!asyncResult.AsyncWaitHandle.WaitOne(readTimeout))
            {
                stream.Close();
                failureCallback(new TimeoutException());
                break;
            }

            readEvent.WaitOne();
        }
    }

    /// <summary>
    /// Read the content of data and send it to success callback
    /// </summary>
    /// <param name="ar">Content of the data</param>
    private void doRead(IAsyncResult ar)
    {
        try
        {
            int bytesRead = stream.EndRead(ar);
            // Zero bytes means the other side closed the stream.
            if (bytesRead < 1)
            {
                stream.Close();
                failureCallback(new IOException());
                completed = true;
                readEvent.Set();
                return;
            }

            // Bytes pile up in inStream across reads until LengthDecoder finds a whole frame.
            inStream.Write(buffer, 0, bytesRead);
            MemoryStream ms = lengthDecoder.Decode(inStream);
            if (ms != null)
            {
                ms = crpytDecoder.Decode(ms);
                // completed is set before the callback so the read loop ends even if the callback
                // throws. Any exception lands in the catch below.
                completed = true;
                successCallback(ms);
            }
            readEvent.Set(); // Wake up the reader thread
        }
        catch (Exception e)
        {
            failureCallback(e);
            stream.Close();
            completed = true;
            readEvent.Set();
        }
    }

    /// <summary>
    /// Appends bytes and returns the framed stream without decrypting it; null until the frame is
    /// complete.
    /// </summary>
    public MemoryStream AddBytes(byte[] buffer, int offset, int length)
    {
        inStream.Write(buffer, offset, length);
        return lengthDecoder.Decode(inStream);
    }
}

/// <summary>
/// Decoder for data length of the package
/// </summary>
class LengthDecoder
{
    public LengthDecoder()
    {
    }

    /// <summary>
    /// Packet starts with length word (32 bit integer), meaning length of the whole payload
    /// </summary>
    /// <param name="inStream">All received data so far</param>
    /// <returns>Stream with whole paylod or null if not enough data yet</returns>
    public MemoryStream Decode(MemoryStream inStream)
    {
        if (inStream.Length < 4)
        {
            return null; // Can't decide yet, missing bytes
        }

        // The stream is made publicly visible so CryptDecoder can call GetBuffer on it.
        MemoryStream ms = new MemoryStream(inStream.GetBuffer(), 0,
            Convert.ToInt32(inStream.Length), true, true);

        BinaryReader reader = new BinaryReader(ms);
        int length = reader.ReadInt32();

        if (ms.Length - ms.Position < length)
        {
            return null; // Not enough data yet
        }
        return ms;
    }
}

/// <summary>
/// Decoder of encrypted data
/// </summary>
class CryptDecoder
{
    public CryptDecoder()
    {
    }

    /// <summary>
    /// Packets are crypted using random seed that is first 32bit word of the packet.
    /// </summary>
    /// <param name="inStream">Encrypted data</param>
    /// <returns>Unencrypted data</returns>
    public MemoryStream Decode(MemoryStream inStream)
    {
        BinaryReader reader = new BinaryReader(inStream);
        int seed = reader.ReadInt32();
        BARandom1 brnd1 = new BARandom1(seed - 54692161, seed + 154621578);
        int dci = 104; // Data Check Initial Value (integrity check)
        // The decrypted check byte is XORed in too, so a frame that decrypts intact leaves dci at
        // zero.
        for (long i = inStream.Position; i < inStream.Length; i++)
        {
            // XOR with data by random
            inStream.GetBuffer()[i] ^= (byte)brnd1.Next(256);
            dci ^= inStream.GetBuffer()[i]; // Check if all went right
        }

        if (dci != 0)
        {
            // Failed due to unsuccessful decryption so the good response is lost
            throw new IOException();
        }

        // The result leaves out the trailing check byte.
        return new MemoryStream(inStream.GetBuffer(),
            Convert.ToInt32(inStream.Position), Convert.ToInt32(inStream.Length - inStream.Position - 1));
    }
}
