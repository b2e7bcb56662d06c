using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using I2.Loc;
using UnityEngine;

/// <summary>
/// Each test starts from a clean engine, clean statics and empty PlayerPrefs. Game tests build the
/// host example's scene and run it through its host; the share server stand-in runs for the whole
/// test run, since share_control's threads need it answering.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected static readonly ShareServer.StandIn server;
    protected Scene scene;
    protected Host host;

    static GameTest()
    {
        int port = FreePort();
        server = new ShareServer.StandIn(port);
        server.Start();
        Environment.SetEnvironmentVariable("SHARE_SERVER_URL", "http://127.0.0.1:" + port);
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
    }

    protected GameTest()
    {
        EngineLoop.Reset();
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
        ResetStatics();
        UnityEngine.Random.InitState(7);
        AudioSource.Played.Clear();
        AndroidJavaObject.Calls.Clear();
    }

    protected static int FreePort()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    /// <summary>Runs frames until the condition holds, giving the game's threads time to answer.</summary>
    protected void FramesUntil(Func<bool> condition)
    {
        for (int i = 0; i < 300 && !condition(); i++)
        {
            System.Threading.Thread.Sleep(10);
            host.Frames(3);
        }
    }

    public void Dispose()
    {
        // let share_control's threads answer, so no late answer lands in the next test
        for (int i = 0; scene != null && i < 300 && !ShareAnswered(); i++) System.Threading.Thread.Sleep(10);
        EngineLoop.Reset();
    }

    protected static bool ShareAnswered()
    {
        return GetStatic(typeof(share_control), "_result") != null && GetStatic(typeof(share_control), "_redeemOnOffResult") != null;
    }

    static object GetStatic(Type type, string field)
    {
        return type.GetField(field, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null);
    }

    static void ResetStatics()
    {
        SetStatic(typeof(singletone), "instance", null);
        foreach (string f in new[] { "_result", "_redeemOnOffResult", "_redeemResult" }) SetStatic(typeof(share_control), f, null);
        ROPopoutController.pendingPopouts.Clear();
        ROPopoutController.isShowingPopout = false;
        ROPopoutController.popout1 = ROPopoutController.popout2 = ROPopoutController.popoutMessage = null;
        AdsManager.blockids = null;
        LocalizationManager.CurrentLanguage = "Chinese (Simplified)";
        Application.systemLanguage = SystemLanguage.English;
        Screen.width = 1080;
        Screen.height = 1920;
    }

    protected static void SetStatic(Type type, string field, object value)
    {
        type.GetField(field, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).SetValue(null, value);
    }

    /// <summary>Builds the scene, runs beforeStart, then runs Start and the world's load.</summary>
    protected void StartGame(Action beforeStart = null)
    {
        scene = SceneBuilder.Build();
        host = new Host(scene);
        beforeStart?.Invoke();
        host.Frames(2);
    }

    /// <summary>Quits, clears everything but what was saved, and starts again.</summary>
    protected void Restart(Action whileStopped = null, Action beforeStart = null)
    {
        Application.Quit();
        EngineLoop.Reset();
        whileStopped?.Invoke();
        ResetStatics();
        StartGame(beforeStart);
    }

    protected world_stats world => scene.game._world;
    protected GameScript game => scene.game;

    protected float PlayerX => scene.playerObject.transform.position.x;

    /// <summary>Walks to the side of the target that the player is on, then runs one hit.</summary>
    protected void HitAt(Component target)
    {
        float x = target.transform.position.x;
        if (Math.Abs(Math.Abs(x - PlayerX) - 1.2f) > 0.5f) WalkTo(x < PlayerX ? x + 1.2f : x - 1.2f);
        host.Press("btn_action");
        host.Release("btn_action");
        host.Frames(8);
    }

    /// <summary>Holds the joystick towards x until the player is near it, then lets go and lets it stop.</summary>
    protected void WalkTo(float x)
    {
        float dir = Math.Sign(x - PlayerX);
        host.Axis(dir);
        for (int i = 0; i < 3000 && (x - PlayerX) * dir > 0.3f; i++) host.Frames(1);
        host.Axis(0);
        host.Frames(20);
    }

    protected void Walk(float axis, int frames)
    {
        host.Axis(axis);
        host.Frames(frames);
        host.Axis(0);
        host.Frames(20);
    }
}
