using System;

// The example host: dotnet run --project example -- SCENE [--hard] [--seed N] [--chapter N], then commands on standard input.
public static class Program
{
    public static void Main(string[] args)
    {
        if (args.Length == 0)
        {
            Console.WriteLine("usage: SCENE [--hard] [--seed N] [--chapter N]; scenes: " + string.Join(" ", Scenes.Names));
            return;
        }
        int seed = 0, chapter = 0;
        for (int i = 1; i < args.Length - 1; i++)
        {
            if (args[i] == "--seed") seed = int.Parse(args[i + 1]);
            if (args[i] == "--chapter") chapter = int.Parse(args[i + 1]);
        }
        Host.Start(args[0], Array.IndexOf(args, "--hard") > 0, seed, chapter);
        string line;
        while ((line = Console.ReadLine()) != null && Host.Command(line))
        {
        }
    }
}
