using System;

public static class TimeAttackRun
{
    public static int Run()
    {
        Console.WriteLine("timeattack: not built yet");
        return 1;
    }
}
