using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using Microsoft.AspNetCore.Builder;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One data-server stand-in and the launches of the game against it. Each launch is fresh: the
/// previous scene destroyed and the game's plain statics cleared, as a new process would have them.
/// </summary>
public sealed class GameSession : IDisposable
{
    public readonly string Folder = Directory.CreateTempSubdirectory("helix").FullName;
    public StringWriter Log = new StringWriter();
    public Host Host;
    private readonly WebApplication server;
    private readonly string proxy;
    private readonly TextWriter console = Console.Out;

    public GameSession()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        server = SaveServer.Start(port, Path.Combine(Folder, "server"));
        proxy = "http://127.0.0.1:" + port;
        Environment.SetEnvironmentVariable("http_proxy", proxy);
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Path.Combine(Folder, "prefs.json"));
    }

    /// <summary>Talks to the data server as the game does: with content it stores, without it answers.</summary>
    public string Post(string content = null)
    {
        Dictionary<string, string> form = new Dictionary<string, string> { { "gameId", "1" }, { "deviceCode", "device-0001" }, { "openId", "player-0001" } };
        if (content != null)
        {
            form["content"] = content;
        }
        using (HttpClient client = new HttpClient(new HttpClientHandler { Proxy = new WebProxy(proxy) }))
        {
            return client.PostAsync("http://www.welrarix.cn/loadData/change.login", new FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result;
        }
    }

    /// <summary>A player who has played before, with bonus 1 due.</summary>
    public void SeedPlayer(string extra = "")
    {
        string now = DateTime.Now.ToString();
        Post("user.firstLogin#1000,user.GameNum#3,user.StageMaxScore#120,user.EndlessScore#340,user._gem#150,user.UserLanguage#EN,user.PackageTime#" + now + ",user.loginTime#" + now + "," + extra);
    }

    public Host Launch()
    {
        Quit();
        Console.SetOut(Log);
        Host = new Host();
        Host.Build();
        return Host;
    }

    public void Quit()
    {
        Engine.DestroyScene();
        typeof(User).GetField("_manage", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        typeof(WindowManage).GetField("_manage", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
    }

    public string Run(params string[] commands)
    {
        StringWriter output = new StringWriter();
        foreach (string command in commands)
        {
            Host.Execute(command, output);
        }
        return output.ToString();
    }

    public string Screen
    {
        get { return Host.Show(); }
    }

    /// <summary>The text at a scene path, shown or not.</summary>
    public static string TextAt(string path)
    {
        int slash = path.IndexOf('/');
        return GameObject.Find(path.Substring(0, slash)).transform.Find(path.Substring(slash + 1)).GetComponent<Text>().text;
    }

    public void Dispose()
    {
        Quit();
        ZALNERIO.IAPCtrl.AnswerPaidForTest(false);
        Console.SetOut(console);
        server.StopAsync().Wait();
    }
}
