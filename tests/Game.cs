using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is one static scene: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game through GameStart as the host does, and drives it the same way: frames,
/// clicks, input. Every test ends with no exception thrown by the scripts.
/// </summary>
public abstract class GameTest : IDisposable
{
    static readonly string DataDir = Path.Combine(Path.GetTempPath(), "shooter-tests-" + Environment.ProcessId);

    static GameTest()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
    }

    protected static void Start(int seed = 1, bool keepSave = false, bool android = false)
    {
        Engine.Reset();
        if (!keepSave && Directory.Exists(DataDir)) Directory.Delete(DataDir, true);
        UnityEngine.Random.InitState(seed);
        Application.platform = android ? RuntimePlatform.Android : RuntimePlatform.LinuxPlayer;
        GameStart.Load();
        Engine.Step();
    }

    public void Dispose()
    {
        Assert.Empty(Engine.errors);
    }

    protected static GameData Data { get { return GameDataManager.Instance.gameData; } }
    protected static LevelManager Level { get { return LevelManager.Instance; } }
    protected static Transform Ship { get { return PlayerManager.Instance.player.transform; } }

    protected static GameObject Find(string path)
    {
        GameObject go = Engine.Find(path);
        Assert.True(go != null, "no object " + path);
        return go;
    }

    protected static void Click(string path) { Assert.True(Engine.Click(Find(path)), "nothing took a click at " + path); }
    protected static string Text(string path) { return Find(path).GetComponent<Text>().text; }
    protected static bool Active(string path) { return Find(path).activeInHierarchy; }
    protected static void Wait(float seconds) { Engine.Run(seconds); }

    protected static bool WaitFor(Func<bool> done, float seconds)
    {
        for (float t = 0; t < seconds && !done(); t += Engine.FrameTime) Engine.Step();
        return done();
    }

    /// <summary> What the game and the stand-ins print while act runs. </summary>
    protected static string Printed(Action act)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try { act(); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }

    /// <summary>
    /// Starts the next level from the main menu, once the ship has flown in, past its tutorial page.
    /// </summary>
    protected static void EnterLevel()
    {
        Wait(1.2f);
        Click("UI/View_main/startObj");
        if (Active("UI/View_teach")) Click("UI/View_teach/bt");
    }

    /// <summary> A level with no spawning and no shooting, for enemies a test makes itself. </summary>
    protected static void QuietLevel()
    {
        EnterLevel();
        Level.StopAllCoroutines();
        PlayerManager.Instance.SetShot(false);
        // The first volley leaves the screen.
        Wait(1.5f);
    }

    protected static Enemy MakeEnemy(EnemyType type, Vector3 pos, int bigLv, BigNumber.BigInteger hp)
    {
        EnemyManager.Instance.Create(type, pos, bigLv, hp, Vector3.zero);
        Enemy made = null;
        foreach (GameObject root in Engine.roots)
        {
            Enemy e = root.GetComponent<Enemy>();
            if (e != null && e.type == type && root.transform.position == pos) made = e;
        }
        Assert.NotNull(made);
        return made;
    }

    /// <summary> Plays level 1 as it comes, to its result screen. </summary>
    protected static void PlayToResult()
    {
        EnterLevel();
        Assert.True(WaitFor(() => Active("UI/View_over"), 120), "no result screen");
        Engine.Step();
    }
}
