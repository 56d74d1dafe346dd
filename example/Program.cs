using System;

public static class Program
{
    public static int Main(string[] args)
    {
        Console.WriteLine("usage: dotnet run --project example -- dungeon|timeattack");
        return 1;
    }
}
