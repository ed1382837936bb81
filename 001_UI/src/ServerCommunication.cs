using System;
using System.Collections.Generic;
using System.Threading;
using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using UnityEngine;

using Protocol;
using Assets.scripts.utils;

/**
 * Client Server communication is based on messages. Server sends messages to client and client sends messages to server.
 * Message format is following:
 * 4 bytes: message length (32bit integer)
 * 4 bytes: random seed used for the encryption
 * n bytes: encrypted data
 * 1 byte: encrypted check value
 */
public class ServerCommunication : MonoBehaviour
{
    /// <summary>
    /// Sent as the protocol version in every command envelope.
    /// </summary>
    public static int VERSION = 1;
    public bool sslEnabled;

    /// <summary>
    /// Maps a reply's type name to its type. A reply whose name is missing here throws in OnSuccess
    /// and is reported as a connection error.
    /// </summary>
    public Dictionary<string, Type> MESSAGES = new Dictionary<string, Type>();

    private TcpClient tcpClient;
    private Stream __stream;

    private static ProtoModelSerializer m_serializer = new ProtoModelSerializer();

    private Command cmd;
    private Thread thread;
    private volatile Task task;
    private object message;
    private bool connectionError;
    private int progressState;

    public string host = "server.example";

    // Default SKI Jumping Game Server port
    public int port = 8080;
    /// <summary>
    /// connectionTimeout is in milliseconds, so a connect that takes over 100 ms fails.
    /// </summary>
    public int connectionTimeout = 100; // If first try to connect is unsuccessful try connection again
    public int sendTimeout = 100; // Timeout for sending a message
    /// <summary>
    /// Also in milliseconds: 10 seconds.
    /// </summary>
    public int readTimeout = 10000; // Timeout for reading a message
    private bool useIPv4 = true;

    public static ServerCommunication Instance { get; private set; }

    /// <summary>
    /// Start the server communication
    /// </summary>
    private void Start ()
    {
        // No task exists yet, so this first thread returns without doing anything.
        thread = new Thread (doSend);
        thread.Start ();
    }
    // Update is called once per frame
    private void Update()
    {
        if (progressState == (int)ProgressState.RESPONSE)
        {
            // Resetting before calling the listener lets the listener send the next command from
            // inside its callback.
            Interlocked.Exchange(ref progressState, (int)ProgressState.READY_TO_SEND);
            if (connectionError)
            {
                task.listener.OnConnectionError();
            }
            else
            {
                if (message.GetType() == typeof(ErrorMessage))
                {
                    task.listener.OnErrorMessage((ErrorMessage)message);
                }
                else
                {
                    task.listener.OnSuccess(message);
                }
            }
        }
    }

    /// <summary>
    /// Close the connection when the app is paused.
    /// </summary>
    /// <param name="paused">If set to <c>true</c> paused.</param>
    private void OnApplicationPause(bool paused)
    {
        // Closing here makes the next GetStream open a fresh connection.
        if (paused)
        {
            if (tcpClient != null)
            {
                // Close the connection
                tcpClient.Close();
            }
        }
    }

    /// <summary>
    /// Should only be called by singleton and Unity, don't need that yourself
    /// </summary>
    private void Awake()
    {
        // A second instance destroys itself before registering anything, so only the first one
        // receives callbacks.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;

        MESSAGES[typeof(Protocol.ChallengesMessage).Name] = typeof(Protocol.ChallengesMessage);
        MESSAGES[typeof(Protocol.HighScoreMessage).Name] = typeof(Protocol.HighScoreMessage);
        MESSAGES[typeof(Protocol.InitializeGameMessage).Name] = typeof(Protocol.InitializeGameMessage);
        MESSAGES[typeof(Protocol.LoginMessage).Name] = typeof(Protocol.LoginMessage);
        MESSAGES[typeof(Protocol.ResultMessage).Name] = typeof(Protocol.ResultMessage);
        MESSAGES[typeof(Protocol.SignUpMessage).Name] = typeof(Protocol.SignUpMessage);
        MESSAGES[typeof(Protocol.TextMessage).Name] = typeof(Protocol.TextMessage);
        MESSAGES[typeof(Protocol.ErrorMessage).Name] = typeof(Protocol.ErrorMessage);
    }

    // The following method is invoked by the RemoteCertificateValidationDelegate.
    public static bool ValidateServerCertificate(object sender, X509Certificate certifcate,
        X509Chain chain, SslPolicyErrors sslPolicyErrors)
    {
        // Accepts the certificate only when there are no policy errors.
        return sslPolicyErrors == SslPolicyErrors.None;
    }

    /// <summary>
    /// Sends a command to the server
    /// </summary>
    /// <param name="command">Command to be sent</param>
    /// <param name="listener">Receiver of the command</param>
    public void Send<T>(T command, ICommandListener listener)
    {
        Send(command, listener, readTimeout);
    }

    /// <summary>
    /// Sends a command to the server.
    /// If there is a communication in progress, does nothing.
    /// </summary>
    /// <param name="command">Command to send</param>
    /// <param name="listener">Listener of the command that was sent</param>
    /// <param name="readTimeout">Timeout when waiting for server response</param>
    public void Send<T>(T command, ICommandListener listener, int readTimeout)
    {
        // A command sent while another is pending is dropped without notice, and its listener is
        // never called.
        if (Interlocked.CompareExchange(ref progressState, (int)ProgressState.REQUEST,
            (int)ProgressState.READY_TO_SEND) == (int)ProgressState.READY_TO_SEND)
        {
            // Everything is set before the worker starts. task is volatile so the new thread sees
            // it.
            message = null;
            connectionError = false;
            cmd = createCommand(command);
            task = new Task(cmd, listener, readTimeout);
            thread = new Thread(doSend);
            thread.Start();
        }
        else
        {
            // Previous command didn't receive response yet.
        }
    }

    /// <summary>
    /// Perform a communication task
    /// </summary>
    private void doSend()
    {
        MemoryStream memoryStream;

        // If there is a task to be sent
        if (task != null && Interlocked.CompareExchange(ref progressState, (int)ProgressState.CONNECT,
            (int)ProgressState.REQUEST) == (int)ProgressState.REQUEST)
        {
            try
            {
                Stream stream = GetStream();
                // If we have some kind of connection
                if (stream == null)
                {
                    // If not fail
                    connectionError = true;
                    // Mark us ready
                    Interlocked.Exchange(ref progressState, (int)ProgressState.RESPONSE);
                }
                else
                {
                    // We have some stream, so let's set r & w timeout
                    stream.WriteTimeout = sendTimeout;
                    stream.ReadTimeout = task.readTimout;
                    memoryStream = new MemoryStream();

                    // Encode our command
                    m_serializer.Serialize(memoryStream, cmd);
                    memoryStream.Position = 0; // Revert to start
                    memoryStream = new CryptEncoder().Encode(memoryStream);

                    // Write the message
                    BinaryWriter bW = new BinaryWriter(stream);
                    // The length word counts seed, data and check byte. Example: a 20-byte command
                    // becomes 25 bytes after encoding, so 29 bytes go on the wire.
                    bW.Write(Convert.ToInt32(memoryStream.Length - memoryStream.Position));
                    memoryStream.WriteTo(stream);
                    stream.Flush();

                    // Wait for response and read it
                    Reader reader = new Reader(stream, OnSuccess, OnError);
                    // Blocks this worker thread until a reply or a failure. The Reader callbacks
                    // run here, not on the main thread.
                    reader.StartRead(task.readTimout);
                }
            }
            catch (Exception)
            {
                // Connection failed
                connectionError = true;
                Interlocked.Exchange(ref progressState, (int)ProgressState.RESPONSE);
            }
        }
    }

    /// <summary>
    /// Activates the SSL on this connection using a custom certificate validator.
    /// </summary>
    /// <param name="stream">Stream to use SSL</param>
    /// <returns>Authenticated stream with SSL</returns>
    private SslStream EnableSsl(Stream stream)
    {
        // Setup the SSL stream
        SslStream sslStream = new SslStream(stream, false, ValidateServerCertificate, null);
        // host is also the name the server certificate is checked against.
        sslStream.AuthenticateAsClient(host);

        return sslStream;
    }

    /// <summary>
    /// Create a new command to be sent to the server
    /// </summary>
    /// <typeparam name="T">Type of command to be sent to server</typeparam>
    /// <param name="command">Command data</param>
    /// <returns>Command holding send data</returns>
    private Command createCommand<T>(T command)
    {
        GameSettings gs = GameSettings.Instance;
        // Create a encapsulating command for the real command
        Command cmd = new Command(VERSION, Guid.NewGuid().ToString(), "1.0", command.GetType().Name, gs.ClientToken,
            Application.systemLanguage.ToString());
        // The user token is attached only after a login has stored one.
        if (!string.IsNullOrEmpty(gs.LoginToken))
        {
            cmd.userToken = gs.LoginToken;
        }

        // Serialize the command to a buffer
        MemoryStream buffer = new MemoryStream();
        m_serializer.Serialize(buffer, command);

        cmd.data = buffer.ToArray();
        return cmd;
    }

    /// <summary>
    /// Returns a client to communicate with server
    /// </summary>
    /// <returns>TcpClient with connection to server</returns>
    private Stream GetStream()
    {
        // An existing live connection is reused. The timeouts are in milliseconds.
        if (tcpClient == null || !tcpClient.Connected)
        {
            tcpClient = Connect();
            if (tcpClient == null)
            {
                return null;
            }
            tcpClient.ReceiveTimeout = readTimeout;
            tcpClient.SendTimeout = sendTimeout;

            __stream = tcpClient.GetStream();
            __stream.ReadTimeout = readTimeout;
            if (sslEnabled)
            {
                try
                {
                    __stream = EnableSsl(__stream);
                }
                catch
                {
                    // A failed handshake closes the connection, so no later command goes out on
                    // the unencrypted stream.
                    tcpClient.Close();
                    throw;
                }
            }
        }
        else
        {
            // A socket that is readable but peeks 0 bytes was closed by the server.
            if (tcpClient.Client.Poll(0, SelectMode.SelectRead))
            {
                byte[] buff = new byte[1];
                if (tcpClient.Client.Receive(buff, SocketFlags.Peek) == 0)
                {
                    // Server closed the connection
                    tcpClient.Close();
                    __stream.Close();
                    return GetStream(); // Try connecting again
                }
            }
        }

        if (tcpClient == null || !tcpClient.Connected)
        {
            return null;
        }
        return __stream;
    }

    /// <summary>
    /// Connect to SKI Jumping game server
    /// </summary>
    /// <returns>Connected client or null if can't connect</returns>
    private TcpClient Connect()
    {
        TcpClient newclient;

        // After a failed attempt the next connection switches between IPv4 and IPv6
        if (useIPv4)
        {
            newclient = new TcpClient();
        }
        else
        {
            newclient = new TcpClient(System.Net.Sockets.AddressFamily.InterNetworkV6);
        }

        IAsyncResult connectionResult = null;
        try
        {
            // A throw here sets the error state directly; doSend's null check then sets it again
            // to the same values.
            connectionResult = newclient.BeginConnect(host, port, null, null);
        }
        catch
        {
            // Something wrong with android while trying to connect
            connectionError = true;
            Interlocked.Exchange(ref progressState, (int)ProgressState.RESPONSE);
            return null;
        }

        WaitHandle connectionWait = connectionResult.AsyncWaitHandle;
        bool success = false;
        try
        {
            // connectionTimeout is in milliseconds.
            if (!connectionResult.AsyncWaitHandle.WaitOne(connectionTimeout, false))
            {
                newclient.Close();
                return null;
            }

            newclient.EndConnect(connectionResult);
            success = true;
        }
        catch (SocketException)
        {
            // Refused or unreachable: no client, as IsConnected and doSend expect.
            newclient.Close();
            return null;
        }
        finally
        {
            // The wait handle is left open: a connect that completes at once hands back the wait
            // handle of a task that others share, and closing it broke every later connect.
            if (!success)
            {
                // Toggle IPv4 - IPv6
                useIPv4 = !useIPv4;
            }
        }

        return newclient;
    }

    /// <summary>
    /// Disposes the client before unload
    /// </summary>
    private void OnDestroy()
    {
        // Stops the worker so it does not outlive this object.
        thread.Abort();
        if (tcpClient != null)
        {
            tcpClient.Close();
        }
    }

    /// <summary>
    /// Can open a connection as a side effect, since GetStream connects when needed.
    /// </summary>
    public bool IsConnected()
    {
        return GetStream() != null;
    }

    /// <summary>
    /// Callback when the response has been recieved from the server
    /// All messages will be returned as Protocol.Message, you can cast them to proper class then
    /// </summary>
    /// <param name="ms">Response from the server</param>
    public void OnSuccess(MemoryStream ms)
    {
        // The reply is read in two steps: first the Message envelope, then its data bytes as the
        // type registered under its name.
        Message message = m_serializer.Deserialize(ms, null, typeof(Message)) as Message;
        if (message != null)
        {
            ms = new MemoryStream(message.data);
            this.message = m_serializer.Deserialize(ms, null, MESSAGES[message.name]);
        }
        Interlocked.Exchange(ref progressState, (int)ProgressState.RESPONSE);
    }

    /// <summary>
    /// Callback when there was some sort of error
    /// </summary>
    /// <param name="e">What went wrong</param>
    public void OnError(Exception e)
    {
        // The exception itself is dropped; the listener only ever hears of a connection error.
        connectionError = true;
        // Mark we can send again
        Interlocked.Exchange(ref progressState, (int)ProgressState.RESPONSE);
    }
}

/// <summary>
/// Task class contains all variables needed for communication and response
/// </summary>
internal class Task
{
    public Command command;
    public ICommandListener listener;
    /// <summary>
    /// In milliseconds; passed as the read timeout for this one request.
    /// </summary>
    public int readTimout;
    public Task(Command command, ICommandListener listener, int readTimout)
    {
        this.command = command;
        this.listener = listener;
        this.readTimout = readTimout;
    }
}
