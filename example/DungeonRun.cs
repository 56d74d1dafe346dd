using System;

public static class DungeonRun
{
    public static int Run()
    {
        Console.WriteLine("dungeon: not built yet");
        return 1;
    }
}
