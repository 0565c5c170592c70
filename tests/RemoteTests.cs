using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

// Remote data: with isLoadLocal off, the tables come from the data host.
public class RemoteTests
{
    static int FreePort()
    {
        // Port 0 lets the system pick an unused port, which is released again for the data host.
        var socket = new TcpListener(IPAddress.Loopback, 0);
        socket.Start();
        int port = ((IPEndPoint)socket.LocalEndpoint).Port;
        socket.Stop();
        return port;
    }

    static string Load(string folder, out Play play)
    {
        int port = FreePort();
        WWW.BaseUrl = "http://127.0.0.1:" + port;
        using HttpListener server = folder == null ? null : DataHost.Serve(folder, port);
        play = new Play(isLoadLocal: false);
        string printed = play.Started;
        // The two downloads go one after the other; the loader logs each text or error when it ends.
        for (int frame = 0; frame < 500 && !printed.Contains("\"Stages\"") && printed.Split("WWW Error").Length < 3; frame++)
            printed += play.Run("wait 1");
        return printed;
    }

    [Fact]
    public void TheTablesFillFromTheDownloadedText()
    {
        string printed = Load(Path.Combine(AppContext.BaseDirectory, "Resources", "Data"), out Play play);
        using (play)
        {
            Assert.Equal(11, DataEnemys.listEnemys.Count);
            Assert.Equal(1, DataMap1.listInfoStages[0].id);
            Assert.Contains("\"Enemys\"", printed);
            Assert.Contains("\"Stages\"", printed);
        }
    }

    [Fact]
    public void AFailedDownloadLogsTheErrorAndLeavesTheTablesEmpty()
    {
        string printed = Load(null, out Play play);
        using (play)
        {
            Assert.Contains("WWW Error: ", printed);
            Assert.Empty(DataEnemys.listEnemys);
            Assert.Empty(DataMap1.listInfoStages);
        }
    }
}
