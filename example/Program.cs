// The example host: starts the game and reads one command a line from standard input, or from
// the file named as argument. --remote loads the tables from the data host (isLoadLocal off).
using System;
using System.IO;
using System.Linq;

public static class Program
{
    public static void Main(string[] args)
    {
        var host = new Host(!args.Contains("--remote"));
        string file = args.FirstOrDefault(a => !a.StartsWith("--"));
        TextReader input = file == null ? Console.In : File.OpenText(file);
        string line;
        while ((line = input.ReadLine()) != null)
        {
            string output = host.Run(line);
            if (output == null) break;
            Console.Write(output);
        }
    }
}
