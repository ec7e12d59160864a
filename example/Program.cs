using System;
using System.Linq;

/// <summary>
/// The start: builds the scene (the lane bike with "lane", else the truck), then carries out the
/// commands read from standard input.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Scene.Build(args.Contains("lane"));
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                string output = Commands.Execute(line);
                if (output != null)
                {
                    Console.WriteLine(output);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }
    }
}
