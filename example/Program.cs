// Starts the game as its players start it: the loader scene first, then one command a line from
// standard input (see Player).
//   dotnet run --project example -- [--server HOST:PORT] [--data DIR] [--seed N]
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static int Main(string[] args)
    {
        string server = "localhost:8080";
        string data = Path.Combine(Directory.GetCurrentDirectory(), "playerdata");
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            switch (args[i])
            {
                case "--server":
                    server = args[i + 1];
                    break;
                case "--data":
                    data = Path.GetFullPath(args[i + 1]);
                    break;
                case "--seed":
                    UnityEngine.Random.InitState(int.Parse(args[i + 1]));
                    break;
            }
        }
        Application.persistentDataPath = data;
        int colon = server.LastIndexOf(':');
        Scenes.Register(server.Substring(0, colon), int.Parse(server.Substring(colon + 1)));
        SceneManager.LoadScene(Scenes.Loader);
        Player.Wait(1);

        string line;
        while (!PlayerLoop.quitRequested && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            string shown = Player.Do(line);
            if (shown == null)
            {
                break;
            }
            Console.Write(shown.Length > 0 && !shown.EndsWith("\n") ? shown + "\n" : shown);
        }
        // The server's threads are not waited for.
        Environment.Exit(0);
        return 0;
    }
}
