using System;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in and the game keep static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game started as its players start it: the example's scenes in the Unity stand-in, a data
/// folder of the test's own and, when a server data folder is given, the server stand-in on a
/// loopback port that the test picks.
/// </summary>
public sealed class TestGame : IDisposable
{
    public readonly string Data = Path.Combine(Path.GetTempPath(), "skijump-" + Guid.NewGuid().ToString("N"));
    public readonly global::GameServer Server;
    /// <summary>
    /// What the game and the server print: sounds, addresses opened, the server's PINs.
    /// </summary>
    public readonly StringWriter Output = new StringWriter();
    private readonly TextWriter console = Console.Out;

    public TestGame(string serverData = null, bool start = true)
    {
        Console.SetOut(TextWriter.Synchronized(Output));
        PlayerLoop.Reset();
        Directory.CreateDirectory(Data);
        Application.persistentDataPath = Data;
        UnityEngine.Random.InitState(1);
        int port = FreePort();
        if (serverData != null)
        {
            Server = new global::GameServer(serverData);
            port = Server.Start(0);
        }
        Scenes.Register("127.0.0.1", port);
        if (start)
        {
            Start();
        }
    }

    /// <summary>
    /// The loader scene, then scene_Start with the main menu.
    /// </summary>
    public void Start()
    {
        SceneManager.LoadScene(Scenes.Loader);
        Player.Wait(1);
    }

    /// <summary>
    /// Quits and starts again with the same data folder, once the saves have been written.
    /// </summary>
    public void Restart()
    {
        Thread.Sleep(1000);
        PlayerLoop.Reset();
        Start();
    }

    /// <summary>
    /// Runs the player's commands; returns what the last one shows.
    /// </summary>
    public string Do(params string[] commands)
    {
        string shown = string.Empty;
        foreach (string command in commands)
        {
            shown = Player.Do(command);
        }
        return shown;
    }

    public string Show()
    {
        return Player.Show();
    }

    public void Dispose()
    {
        PlayerLoop.Reset();
        Console.SetOut(console);
        if (Server != null)
        {
            Server.Stop();
        }
        Thread.Sleep(50);
        try
        {
            Directory.Delete(Data, true);
        }
        catch (IOException)
        {
        }
    }

    /// <summary>
    /// The top menu's type name.
    /// </summary>
    public string Top()
    {
        DralaLin.UI.Menu[] open = Player.OpenMenus();
        return open.Length == 0 ? null : open[open.Length - 1].GetType().Name;
    }

    public Jumper Jumper
    {
        get { return GameController.Instance.player.GetComponent<Jumper>(); }
    }

    /// <summary>
    /// Signs up through the main menu's login and register forms.
    /// </summary>
    public void Register(string email, string password, string nickname)
    {
        Do("press OnLoginPressed", "wait 0.5", "press OnRegisterPressed", "wait 0.5",
            "type nicknameInputField " + nickname, "type emailInputField " + email,
            "type passwordInputField " + password, "type passwordRepeatInputField " + password,
            "press OnLoginPressed", "wait 1");
    }

    public void TutorialOff()
    {
        Do("press OnSettingsPressed", "wait 0.5", "press OnTutorialPressed", "back", "wait 0.5");
    }

    /// <summary>
    /// One jump, as a player plays it: the start from the main menu (unless the game menu is open
    /// already), tap to the bar and off, swipe up on the table, tilt against the drift that the
    /// wind wheel shows (or hold the tilt given), swipe down just above the snow (unless told not
    /// to), tilt all the way in the out-run when told to fall there, then wait for the points
    /// screen. Returns the screen at the top of the flight.
    /// </summary>
    public string Jump(bool start = true, bool land = true, float? tilt = null, bool fallInTheOutRun = false)
    {
        Do(start ? "press OnStartPressed" : "wait 0", "wait 1", "tap", "tap");
        bool swiped = false;
        float top = 0;
        string flight = string.Empty;
        for (int frame = 0; frame < 60 * 40 && Top() != "PointsMenu"; frame++)
        {
            Jumper jumper = Jumper;
            if (!swiped && jumper.transform.position.x >= -2)
            {
                Do("swipe up");
                swiped = true;
            }
            if (jumper.IsFlying())
            {
                float angle = DralaLin.UI.Menu<GameMenu>.Instance.windWheelImage.transform.rotation.eulerAngles.z;
                float drift = (angle > 180 ? 360 - angle : -angle) / 45;
                Do(string.Format(System.Globalization.CultureInfo.InvariantCulture, "tilt {0:0.00}", tilt ?? Mathf.Clamp(-5 * drift, -1, 1)));
                if (land && jumper.height < 0.5f)
                {
                    Do("swipe down");
                }
                if (jumper.height > top + 1)
                {
                    top = jumper.height;
                    flight = Show();
                }
            }
            else if (fallInTheOutRun && GameController.Instance.state == GameState.landing)
            {
                Do("tilt 1");
            }
            Player.Frame();
        }
        Do("tilt 0", "wait 1.5");
        return flight;
    }

    /// <summary>
    /// A copy of the server stand-in's sample data folder with the files given, each as a path
    /// and its text.
    /// </summary>
    public static string ServerData(params string[] files)
    {
        string root = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(root, "SkiJump.sln")))
        {
            root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
        }
        string sample = Path.Combine(root, "stubs", "GameServer", "data");
        string copy = Path.Combine(Path.GetTempPath(), "skijump-server-" + Guid.NewGuid().ToString("N"));
        foreach (string file in Directory.GetFiles(sample, "*", SearchOption.AllDirectories))
        {
            string target = Path.Combine(copy, Path.GetRelativePath(sample, file));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(file, target);
        }
        for (int i = 0; i + 1 < files.Length; i += 2)
        {
            string target = Path.Combine(copy, files[i]);
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.WriteAllText(target, files[i + 1]);
        }
        return copy;
    }

    /// <summary>
    /// A loopback port that nothing listens on: the game finds no server there.
    /// </summary>
    private static int FreePort()
    {
        System.Net.Sockets.TcpListener listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        listener.Start();
        int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }
}
