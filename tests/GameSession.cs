using System;
using System.IO;
using System.Net;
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
    public readonly string proxy;
    private static string certificateFolder;
    private readonly TextWriter console = Console.Out;

    public GameSession()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        string serverFolder = Directory.CreateDirectory(Path.Combine(Folder, "server")).FullName;
        // Every server keeps the first one's certificate, the one that SSL_CERT_FILE names.
        if (certificateFolder == null)
        {
            certificateFolder = serverFolder;
            Environment.SetEnvironmentVariable("SSL_CERT_FILE", Path.Combine(serverFolder, "server.crt"));
        }
        else
        {
            File.Copy(Path.Combine(certificateFolder, "server.pfx"), Path.Combine(serverFolder, "server.pfx"));
        }
        server = SaveServer.Start(port, serverFolder);
        proxy = "http://127.0.0.1:" + port;
        Environment.SetEnvironmentVariable("http_proxy", proxy);
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Path.Combine(Folder, "prefs.json"));
        Environment.SetEnvironmentVariable("LC_ALL", "C.UTF-8");
    }

    /// <summary>Talks to the data server as the game does: with content it stores, without it answers.</summary>
    public string Post(string content = null)
    {
        WWWForm form = new WWWForm();
        form.AddField("gameId", 1);
        form.AddField("deviceCode", "device-0001");
        form.AddField("openId", "player-0001");
        if (content != null)
        {
            form.AddField("content", content);
        }
        WWW answer = new WWW("https://www.welrarix.cn/loadData/change.login", form);
        Assert.False(answer.keepWaiting);
        Assert.Null(answer.error);
        return answer.text;
    }

    public const string Bests = "user.StageMaxScore#120,user.EndlessScore#340,";

    /// <summary>Bonus claimed, every challenge done, the day's first death past.</summary>
    public const string Played = "user._dailyBonusId#8,user._taskId#8,user._firstDieForEveryDay#1000,";

    /// <summary>A player who has played before, with bonus 1 due.</summary>
    public void SeedPlayer(string extra = Bests)
    {
        string now = DateTime.Now.ToString();
        Post("user.firstLogin#1000,user.GameNum#3,user._gem#150,user.UserLanguage#EN,user._packageId#1,user.PackageTime#" + now + ",user.loginTime#" + now + "," + extra);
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

    public static GameState State
    {
        get { return GameManage.Interface.CurrentGameState; }
    }

    /// <summary>Runs frames until the condition holds, five seconds at most.</summary>
    public static void RunUntil(Func<bool> condition)
    {
        for (int i = 0; i < 300 && !condition(); i++)
        {
            Engine.RunFrames(1);
        }
        Assert.True(condition(), "state " + State + " ball " + GameObject.Find("Ball").transform.position + " floor " + ArenaManage.Manage.CurrentBuilding.transform.position + " tier " + ArenaManage.Manage.CurrentTier);
    }

    /// <summary>Turns the tower so that the ball is over a segment of the floor below it that fits; false where none does.</summary>
    public static bool TurnTo(Func<Terrace, bool> fits)
    {
        Transform tower = ArenaManage.Manage.AllBuilding;
        for (int i = 0; i < Building.SegmentCount; i++)
        {
            float angle = tower.localEulerAngles.y + Building.SegmentAngle;
            tower.localEulerAngles = new Vector3(0, angle, 0);
            if (fits(ArenaManage.Manage.CurrentBuilding.getTerrace(angle)))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>Drops the ball through the gaps of the next floors in one fall.</summary>
    public static void FallThrough(int floors)
    {
        for (int i = 0; i < floors; i++)
        {
            int tier = ArenaManage.Manage.CurrentTier;
            Assert.True(TurnTo(t => t == null));
            RunUntil(() => ArenaManage.Manage.CurrentTier > tier);
        }
    }

    /// <summary>How far one drag turns the tower, dragged while the ball is in the air; the turn is undone.</summary>
    public static float DragTurn(GameSession game, float dx)
    {
        Transform ball = GameObject.Find("Ball").transform;
        float floor = ArenaManage.Manage.CurrentBuilding.transform.position.y;
        RunUntil(() => ball.position.y > floor + 0.3f);
        Transform tower = ArenaManage.Manage.AllBuilding;
        float before = tower.localEulerAngles.y;
        game.Run("drag " + dx, "wait 0.2");
        float turned = Mathf.Repeat(before - tower.localEulerAngles.y, 360f);
        tower.localEulerAngles = new Vector3(0, before, 0);
        return turned;
    }

    /// <summary>Keeps an obstacle of the floor below under the ball, passing floors that have none, until the ball dies.</summary>
    public static void Die()
    {
        for (int i = 0; i < 3000 && State == GameState.InGame; i++)
        {
            if (TurnTo(t => t != null && t.terraceType == TerraceType.Obstacle))
            {
                Engine.RunFrames(1);
            }
            else
            {
                FallThrough(1);
            }
        }
        Assert.NotEqual(GameState.InGame, State);
    }

    public void Dispose()
    {
        Quit();
        ZALNERIO.IAPCtrl.AnswerPaidForTest(false);
        Console.SetOut(console);
        server.StopAsync().Wait();
    }
}
