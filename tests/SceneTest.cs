using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts on a fresh engine with the scene that the start loads; what the game logged is in Log.
public abstract class SceneTest
{
    protected List<string> Log = new List<string>();

    protected SceneTest()
    {
        // Reset comes first so the scene load below starts on a fresh engine. Tests run one at a
        // time because the engine, the statics and StatsServer are shared.
        PlayerLoop.Reset();
        // Invariant by default; culture tests set their own after this.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        StatsServer.Requests.Clear();
        Application.logMessageReceived += (message, stackTrace, type) => Log.Add(message);
        Game.LoadScene();
    }

    protected string WriteFile(string text)
    {
        string path = Path.GetTempFileName();
        File.WriteAllText(path, text);
        return "file://" + path;
    }
}

// Every HttpClient's proxy, on 127.0.0.1: it keeps the request line of each request and answers 200, so nothing leaves the machine.
public static class StatsServer
{
    public static List<string> Requests = new List<string>();

    static StatsServer()
    {
        // Port 0 lets the system pick a free port, and the proxy points at whichever was picked.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
        new Thread(() =>
        {
            while (true)
            {
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    StreamReader reader = new StreamReader(client.GetStream());
                    string requestLine = reader.ReadLine();
                    // Headers are read up to the blank line before answering; a request body is
                    // never read.
                    while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                    lock (Requests) Requests.Add(requestLine);
                    // Connection: close and the using block give each connection exactly one
                    // request.
                    client.GetStream().Write(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 2\r\nConnection: close\r\n\r\nok"));
                }
            }
        }) { IsBackground = true }.Start();
    }
}
