using System;
using System.IO;

/// <summary>
/// Handles the encryption of the data on the communication layer.
/// This encryption is pretty simple but enough.
/// Basically the data is XORed with random seed and random key.
/// Check also received packets from the server.
/// </summary>
class CryptEncoder
{
    private static Random RND = new Random();

    public CryptEncoder()
    {

    }

    /// <summary>
    /// Encrypt a message
    /// </summary>
    /// <param name="inStream">Unencrypted message</param>
    /// <returns>Encrypted message</returns>
    public MemoryStream Encode(MemoryStream inStream)
    {
        byte dci = 104; // Data Check Initial Value
        int seed = RND.Next();
        BARandom1 brnd1 = new BARandom1(seed - 54692161, seed + 154621578);
        for (long i = inStream.Position; i < inStream.Length; i++)
        {
            dci ^= inStream.GetBuffer()[i]; //Add some dt to check data integrity
            // XORing the data with the random number
            inStream.GetBuffer()[i] ^= (byte)brnd1.Next(256);
        }

        MemoryStream outStream = new MemoryStream();

        BinaryWriter writer = new BinaryWriter(outStream);
        // The seed goes out unencrypted ahead of the data so the receiver can rebuild the same
        // number sequence.
        writer.Write(Convert.ToInt32(seed));
        writer.Write(inStream.GetBuffer(), Convert.ToInt32(inStream.Position),
            Convert.ToInt32(inStream.Length - inStream.Position));

        // The check byte is 104 XORed with every plain byte, then masked with the next number; the
        // decoder's running XOR then ends at zero.
        dci ^= (byte)brnd1.Next(256); 
        writer.Write(dci);
        outStream.Position = 0;

        return outStream;
    }
}
