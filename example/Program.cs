using System;

// The host's part of Unity: builds each scene's objects, plays the user's input, runs frames and
// prints what the game shows.
public static class Program
{
    public static int Main(string[] args)
    {
        string mode = args.Length > 0 ? args[0] : "";
        if (mode == "dungeon")
        {
            return DungeonRun.Run();
        }
        if (mode == "timeattack")
        {
            return TimeAttackRun.Run();
        }
        Console.WriteLine("usage: dotnet run --project example -- dungeon|timeattack");
        return 1;
    }
}
