// Stand-in for the game's server, which can't be had here: it speaks the game's own wire format
// (Protocol classes, ProtoModelSerializer, CryptEncoder, LengthDecoder and CryptDecoder) and keeps
// all its state in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using Protocol;

/// <summary>
/// Listens on 127.0.0.1 and serves each connection on its own thread, one command after another.
/// </summary>
public class GameServer
{
    private const int MaxFrameLength = 16 * 1024 * 1024;

    private static readonly Dictionary<string, Type> COMMANDS = new Dictionary<string, Type>
    {
        { typeof(InitializeGameCommand).Name, typeof(InitializeGameCommand) },
        { typeof(SignUpCommand).Name, typeof(SignUpCommand) },
        { typeof(LoginCommand).Name, typeof(LoginCommand) },
        { typeof(ResetPasswordCommand).Name, typeof(ResetPasswordCommand) },
        { typeof(SetPasswordCommand).Name, typeof(SetPasswordCommand) },
        { typeof(RecordJumpCommand).Name, typeof(RecordJumpCommand) },
        { typeof(GetHighScoreCommand).Name, typeof(GetHighScoreCommand) }
    };

    private readonly ProtoModelSerializer serializer = new ProtoModelSerializer();
    private readonly ServerState state;
    private readonly List<TcpClient> clients = new List<TcpClient>();
    private TcpListener listener;
    private Thread acceptThread;
    private volatile bool running;

    public GameServer(string dataDir)
    {
        state = new ServerState(new DataFolder(dataDir));
    }

    /// <summary>
    /// Starts listening on 127.0.0.1.
    /// </summary>
    /// <param name="port">Port to listen on, 0 to let the OS pick one</param>
    /// <returns>The port bound</returns>
    public int Start(int port)
    {
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        running = true;
        acceptThread = new Thread(AcceptLoop);
        acceptThread.IsBackground = true;
        acceptThread.Start();
        return ((IPEndPoint)listener.LocalEndpoint).Port;
    }

    /// <summary>
    /// Stops listening and closes every open connection.
    /// </summary>
    public void Stop()
    {
        lock (clients)
        {
            running = false;
            if (listener != null)
            {
                listener.Stop();
            }
            foreach (TcpClient client in clients)
            {
                client.Close();
            }
            clients.Clear();
        }
        if (acceptThread != null)
        {
            acceptThread.Join(1000);
        }
    }

    private void AcceptLoop()
    {
        while (running)
        {
            TcpClient client;
            try
            {
                client = listener.AcceptTcpClient();
            }
            catch (Exception)
            {
                // Stop closed the listener
                break;
            }
            lock (clients)
            {
                if (!running)
                {
                    client.Close();
                    break;
                }
                clients.Add(client);
            }
            Thread thread = new Thread(() => Serve(client));
            thread.IsBackground = true;
            thread.Start();
        }
    }

    /// <summary>
    /// Reads frames from one connection and answers each one, until the client goes away.
    /// </summary>
    private void Serve(TcpClient client)
    {
        try
        {
            client.NoDelay = true;
            NetworkStream stream = client.GetStream();
            while (running)
            {
                MemoryStream frame = ReadFrame(stream);
                if (frame == null)
                {
                    break;
                }
                // The game's own decoders: length word, then seed, XORed data and check byte
                MemoryStream ms = new LengthDecoder().Decode(frame);
                ms = new CryptDecoder().Decode(ms);
                byte[] reply = Handle(ms);
                stream.Write(reply, 0, reply.Length);
                stream.Flush();
            }
        }
        catch (Exception)
        {
            // A broken frame or a lost connection ends this connection only
        }
        finally
        {
            lock (clients)
            {
                clients.Remove(client);
            }
            client.Close();
        }
    }

    /// <summary>
    /// Reads one whole frame (length word and payload), however the bytes come in.
    /// </summary>
    /// <returns>The frame, or null when the connection closed between frames</returns>
    private static MemoryStream ReadFrame(Stream stream)
    {
        byte[] header = new byte[4];
        if (!ReadFully(stream, header, 0, 4, true))
        {
            return null;
        }
        int length = BitConverter.ToInt32(header, 0);
        if (length < 5 || length > MaxFrameLength)
        {
            throw new IOException("Bad frame length " + length);
        }
        byte[] buffer = new byte[4 + length];
        Array.Copy(header, buffer, 4);
        ReadFully(stream, buffer, 4, length, false);
        return new MemoryStream(buffer, 0, buffer.Length, true, true);
    }

    private static bool ReadFully(Stream stream, byte[] buffer, int offset, int count, bool mayEnd)
    {
        int done = 0;
        while (done < count)
        {
            int read = stream.Read(buffer, offset + done, count - done);
            if (read < 1)
            {
                if (mayEnd && done == 0)
                {
                    return false;
                }
                throw new EndOfStreamException();
            }
            done += read;
        }
        return true;
    }

    /// <summary>
    /// Decodes one command, handles it and builds the encoded reply frame.
    /// </summary>
    private byte[] Handle(MemoryStream ms)
    {
        Command command = (Command)serializer.Deserialize(ms, RuntimeHelpers.GetUninitializedObject(typeof(Command)), typeof(Command));
        object reply;
        Type type;
        if (command.name == null || !COMMANDS.TryGetValue(command.name, out type))
        {
            reply = ServerState.Error("UNKNOWN_COMMAND", "Unknown command", "The server does not know the command " + command.name + ".");
        }
        else
        {
            object data = RuntimeHelpers.GetUninitializedObject(type);
            try
            {
                data = serializer.Deserialize(new MemoryStream(command.data ?? new byte[0]), data, type);
                reply = state.Handle(data, command.userToken);
            }
            catch (Exception e)
            {
                Console.WriteLine(command.name + " failed: " + e.Message);
                reply = ServerState.Error("COMMAND_FAILED", "Command failed", "The server could not handle " + command.name + ".");
            }
        }

        MemoryStream buffer = new MemoryStream();
        serializer.Serialize(buffer, reply);
        Message message = new Message();
        message.version = 1;
        message.id = command.id;
        message.name = reply.GetType().Name;
        message.data = buffer.ToArray();

        MemoryStream plain = new MemoryStream();
        serializer.Serialize(plain, message);
        plain.Position = 0;
        MemoryStream encoded = new CryptEncoder().Encode(plain);

        MemoryStream frame = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(frame);
        writer.Write(Convert.ToInt32(encoded.Length - encoded.Position));
        encoded.WriteTo(frame);
        writer.Flush();
        return frame.ToArray();
    }
}
