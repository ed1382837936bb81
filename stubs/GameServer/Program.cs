// Stand-in for the game's server, which can't be had here: the console program that runs it.
using System;
using System.Threading;

internal static class Program
{
    /// <summary>
    /// GameServer PORT DATA_DIR: listens on 127.0.0.1:PORT until killed.
    /// </summary>
    private static int Main(string[] args)
    {
        int port;
        if (args.Length != 2 || !int.TryParse(args[0], out port))
        {
            Console.Error.WriteLine("Usage: GameServer PORT DATA_DIR");
            return 2;
        }
        GameServer server = new GameServer(args[1]);
        port = server.Start(port);
        Console.WriteLine("Game server stand-in listening on 127.0.0.1:" + port + ", data from " + System.IO.Path.GetFullPath(args[1]));
        Thread.Sleep(Timeout.Infinite);
        return 0;
    }
}
