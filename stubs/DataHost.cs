// Stand-in for the data host that the game downloads its tables from (GetDataFromDropbox's
// addresses), which can't be reached here: a plain static server on 127.0.0.1 that serves the
// bundled data files. A name with a number (InfoMap01.json) is served from the file without it
// (InfoMap.json) when no file has that name.
//   dotnet run --project stubs -- [port, 8000] [folder, src/Resources/Data]
using System;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

public static class DataHost
{
    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8000;
        string folder = args.Length > 1 ? args[1] : Path.Combine("src", "Resources", "Data");
        Serve(folder, port);
        Console.WriteLine($"serving {Path.GetFullPath(folder)} at http://127.0.0.1:{port}/ (Ctrl+C stops)");
        Task.Delay(-1).Wait();
    }

    public static HttpListener Serve(string folder, int port)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.Start();
        Task.Run(async () =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await listener.GetContextAsync(); }
                catch (Exception) { return; }
                string name = Path.GetFileName(context.Request.Url.AbsolutePath);
                string file = Path.Combine(folder, name);
                if (!File.Exists(file)) file = Path.Combine(folder, Regex.Replace(Path.GetFileNameWithoutExtension(name), @"\d+$", "") + Path.GetExtension(name));
                if (name != "" && File.Exists(file))
                {
                    byte[] body = File.ReadAllBytes(file);
                    context.Response.ContentType = "application/json";
                    context.Response.OutputStream.Write(body, 0, body.Length);
                }
                else context.Response.StatusCode = 404;
                context.Response.Close();
            }
        });
        return listener;
    }
}
