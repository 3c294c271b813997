/*
 * Base for the test classes: building one redirects Console output into a buffer, resets the
 * loopback HTTP server and starts the host. Helpers wrap host commands, the screen and log reads,
 * object lookup and level startup. Test parallelization is off for the assembly because
 * Console.Out, the route table, the http_proxy variable and the engine state are all shared across
 * the whole process.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using MadLevelManager;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example host as a player would and captures what it prints.</summary>
public abstract class Play : IDisposable
{
    /// <summary>
    /// Collects everything printed during one test; Printed reads it and Clear empties it.
    /// </summary>
    readonly StringWriter output = new StringWriter();
    /// <summary>
    /// The writer in place when the test began; Dispose puts it back so capture does not carry into
    /// the next test.
    /// </summary>
    readonly TextWriter original = Console.Out;

    protected Play()
    {
        // Console is redirected before the host starts, so startup output is captured too.
        Console.SetOut(output);
        // The server starts before the host, so the routes are empty and http_proxy is set before
        // the game can make a request.
        Server.Start();
        Host.Start();
    }

    public void Dispose() => Console.SetOut(original);

    protected static void Run(params string[] commands)
    {
        // Each command must be accepted by the host; the first rejected one fails the test, and
        // the remaining commands are not run.
        foreach (string command in commands) Assert.True(Host.Execute(command));
    }

    protected string Printed => output.ToString();
    protected void Clear() => output.GetStringBuilder().Clear();
    protected static string Screen => Host.Show();
    protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
    protected static GameObject Named(string name) => Engine.objects.First(o => o.name == name);

    /// <summary>Starts level n with the character of that index, as the level select screen does.</summary>
    protected static gameplay Level(int n, int character = 0)
    {
        inappurchase.count = character;
        MadLevel.LoadLevelByName("Level " + n);
        Run("wait 0.02");
        return Find<gameplay>();
    }

    /// <summary>
    /// Counts non-overlapping occurrences from the length lost when they are all removed: "abab"
    /// with "ab" gives (4 - 0) / 2 = 2.
    /// </summary>
    protected static int Count(string text, string part) => (text.Length - text.Replace(part, "").Length) / part.Length;
}

/// <summary>A server on 127.0.0.1 that http_proxy points the game's named servers at.</summary>
public static class Server
{
    /// <summary>
    /// Maps a full request URL, as the proxy request line carries it, to extra header lines and a
    /// body; a URL with no entry is answered with 404.
    /// </summary>
    public static readonly Dictionary<string, (string headers, byte[] body)> routes = new Dictionary<string, (string, byte[])>();
    /// <summary>
    /// Bodies of requests whose Content-Length was above zero, in arrival order.
    /// </summary>
    public static readonly List<string> posted = new List<string>();
    static TcpListener listener;

    public static void Start()
    {
        routes.Clear();
        posted.Clear();
        // The listener and its accept thread are created once per process, and later calls only
        // clear the two tables.
        if (listener != null) return;
        // Port 0 lets the OS pick a free port, which is then read back for the proxy variable.
        listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
        // A background thread does not keep the test process alive, and it answers connections one
        // at a time.
        new Thread(() => { while (true) Answer(listener.AcceptTcpClient()); }) { IsBackground = true }.Start();
    }

    static void Answer(TcpClient client)
    {
        using NetworkStream stream = client.GetStream();
        StreamReader reader = new StreamReader(stream, Encoding.ASCII);
        // Through a proxy, the request line carries the absolute URL as its second word, and that
        // URL is the key looked up in routes.
        string url = reader.ReadLine().Split(' ')[1];
        int length = 0;
        // Header lines are read up to the blank line, and only Content-Length is kept.
        for (string line; (line = reader.ReadLine()) != "";)
            if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase)) length = int.Parse(line.Substring(15));
        char[] body = new char[length];
        // Read can return fewer chars than asked, so it loops until the whole body has arrived.
        for (int read = 0; read < length;) read += reader.Read(body, read, length - read);
        if (length > 0) posted.Add(new string(body));
        bool found = routes.TryGetValue(url, out var answer);
        byte[] content = found ? answer.body : new byte[0];
        // Connection: close and the exact length tell the client where the body ends. Route
        // headers must end in CRLF themselves, because the blank line follows them directly.
        stream.Write(Encoding.ASCII.GetBytes((found ? "HTTP/1.1 200 OK" : "HTTP/1.1 404 Not Found") + "\r\nContent-Length: " + content.Length
            + "\r\nConnection: close\r\n" + (found ? answer.headers : "") + "\r\n"));
        stream.Write(content);
    }
}
