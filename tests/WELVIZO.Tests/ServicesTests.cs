/*
 * Drives the toolkit's runtime services through EngineHost: a splash screen that holds its next
 * scene, ad cooldowns and settings loading, analytics logged to a file only after consent, random
 * audio events, coroutine HTTP helpers, key-bound demo methods, timed destruction and animator
 * randomization. Each test builds objects or registers scenes, advances simulated time with Step
 * or Run, and asserts on what the components leave behind. Shared state is reset by reflection or
 * restored in finally blocks: the static initialization flags, the console writer and the current
 * culture.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;
using WELVIZO.Ads;
using WELVIZO.Analytics;
using WELVIZO.HTTP;
using WELVIZO.Variables;
using Xunit;
using static WELVIZO.Analytics.AnalyticsWrapper;
using AdType = WELVIZO.Ads.WELVIZOAdsWrapper.AdType;
using Object = UnityEngine.Object;

namespace WELVIZO.Tests;

/// <summary>
/// Logs each bound method it runs. The attributes bind a single key, a key pair, or a key plus the
/// arguments 3 and "x" that the controller passes.
/// </summary>
public class DemoTarget : MonoBehaviour
{
    public readonly List<string> calls = new();
    [DemoOverrideMethod(KeyCode.P)] public void Ping() => calls.Add("ping");
    [DemoOverrideMethod(KeyCode.LeftShift, KeyCode.K)] public void Combo() => calls.Add("combo");
    [DemoOverrideMethod(KeyCode.N, 3, "x")] public void Args(int n, string s) => calls.Add($"args {n} {s}");
}

public class CoroutineHost : MonoBehaviour { }

public class ServicesTests : EngineTest
{
    /// <summary>
    /// One frame at 60 fps, about 0.0167 s.
    /// </summary>
    const float F = 1f / 60f;

    /// <summary>
    /// Swaps Console.Out for a StringWriter while the action runs, so the warnings and errors the
    /// services print can be asserted. It restores the original writer in finally, even if the
    /// action throws.
    /// </summary>
    static string Captured(Action action)
    {
        var (console, log) = (Console.Out, new StringWriter());
        Console.SetOut(log);
        try { action(); } finally { Console.SetOut(console); }
        return log.ToString();
    }

    static bool Exists(string name) => Object.FindObjectsOfType<Transform>().Any(t => t.name == name);

    [Fact]
    public void SplashScreenHoldsNextSceneUntilLogoTimeAndOutroHavePassed()
    {
        Animator animator = null;
        EngineHost.RegisterScene("Logo", () =>
        {
            var go = new GameObject("Splash");
            animator = go.AddComponent<Animator>();
            var clips = new[] { new AnimationClip { length = 1 }, new AnimationClip { length = 1.5f } }; // [1] is the outro
            animator.runtimeAnimatorController = new RuntimeAnimatorController { animationClips = clips };
            var splash = go.AddComponent<SplashScreenController>();
            // SetField writes non-public fields by name, so these strings must match the
            // controller's field names exactly as spelled.
            EngineHost.SetField(splash, "minimumTimeToShowLogo", 2f);
            EngineHost.SetField(splash, "splashAnimiator", animator);
            EngineHost.SetField(splash, "nextSceneToLoad", "Menu");
        });
        EngineHost.RegisterScene("Menu", () => new GameObject("MenuRoot"));
        SceneManager.LoadSceneNow("Logo");

        // With a 2 s logo minimum and a 1.5 s outro, the intro still plays at 1.9 s and the outro
        // has begun at 2.1 s. At 3.4 s the scene switch is still held. Past 2 + 1.5 = 3.5 s, Menu
        // is active and the splash object is gone.
        EngineHost.Run(1.9f);
        Assert.Equal("introPlay", animator.playingState);
        EngineHost.Run(0.2f);
        Assert.Equal("outroPlay", animator.playingState);
        EngineHost.Run(1.3f); // 3.4 s: logo 2 s + outro 1.5 s not over, the loaded scene is held
        Assert.Equal("Logo", SceneManager.GetActiveScene().name);
        Assert.False(Exists("MenuRoot"));
        EngineHost.Run(0.2f);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.True(Exists("MenuRoot"));
        Assert.False(Exists("Splash"));
    }

    [Fact]
    public void AdsLoadSettingsKeepCooldownAndRetryWhenSettingsMissing()
    {
        // Statics outlive EngineHost.Reset; a program run starts with them unset.
        typeof(WELVIZOAdsWrapper).GetField("hasBeenInitilized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        // Hiding the settings file makes the first Initilize fail. The finally block moves the
        // file back so the retry and later tests can read it.
        string file = Path.Combine(AppContext.BaseDirectory, "Resources", "WELVIZO", "AdsSettings.json");
        File.Move(file, file + ".away");
        string log;
        try { log = Captured(WELVIZOAdsWrapper.Initilize); }
        finally { File.Move(file + ".away", file); }
        Assert.Contains("Error: Could not find Ads settings", log);
        Assert.Null(WELVIZOAdsWrapper.settings);
        // A failed load must not count as initialized, so this call reads the restored file, which
        // sets 30 s between ads.
        Assert.Contains("Ads Initlized", Captured(WELVIZOAdsWrapper.Initilize)); // tries again
        Assert.Equal(30f, WELVIZOAdsWrapper.settings.minimumTimeBetweenAds);

        EngineHost.Build(() => new GameObject("Ads").AddComponent<WELVIZOAdsWrapper>());
        EngineHost.Step(F);
        // For each type, the first request shows and a request 29 s later is refused. After 1.25 s
        // more, 30.25 s in all, requests pass again.
        foreach (AdType type in Enum.GetValues<AdType>())
        {
            Assert.True(WELVIZOAdsWrapper.ShowAds(type));
            EngineHost.Run(29, 0.25f);
            Assert.False(WELVIZOAdsWrapper.ShowAds(type)); // inside 30 s
            EngineHost.Run(1.25f, 0.25f);
        }

        Object.Destroy(Object.FindObjectOfType<WELVIZOAdsWrapper>().gameObject);
        EngineHost.Step(F);
        Assert.Null(Object.FindObjectOfType<WELVIZOAdsWrapper>());
        typeof(WELVIZOAdsWrapper).GetField("hasBeenInitilized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        WELVIZOAdsWrapper.settings = null; // as in a run whose first call is ShowAds
        Assert.True(WELVIZOAdsWrapper.ShowAds(AdType.Banner)); // creates one
        Assert.NotNull(Object.FindObjectOfType<WELVIZOAdsWrapper>());
        // Video is refused right after Banner, so the cooldown spans ad types.
        Assert.False(WELVIZOAdsWrapper.ShowAds(AdType.Video));
    }

    [Fact]
    public void AnalyticsWritesNothingBeforeConsentThenAppendsEventLines()
    {
        // Logs go to an Analytics folder beside the data path, and consent is saved under the
        // persistent path. Snapshotting the folder first lets the test find and delete only the
        // files it created.
        string folder = Path.GetFullPath(Application.dataPath + "/../Analytics/");
        string saved = Path.Combine(Application.persistentDataPath, "AnaltyicsSettings.json");
        string[] Files() => Directory.Exists(folder) ? Directory.GetFiles(folder) : new string[0];
        string[] before = Files();
        string[] NewFiles() => Files().Except(before).ToArray();
        hasBeenInitilized = false;
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE"); // a decimal comma
        try
        {
            AnalyticsWrapper.Initilize();
            Assert.False(SendProgressionUpdate(ProgressionType.Start, "World1"));
            Assert.False(SendLog("too early"));
            Assert.Empty(NewFiles());

            // Turning CanSend on through the loaded settings asset writes it to the saved JSON at
            // once.
            Resources.Load<AnalyticsSettings>(AnalyticsSettings.DATA_LOCATION).CanSend = true;
            Assert.Contains("\"canSend\":true", File.ReadAllText(saved));

            Assert.True(SendProgressionUpdate(ProgressionType.Start, "World1"));
            EngineHost.Run(5, 0.5f); // frames pass; the session, and its file, stay the same
            Assert.True(SendProgressionUpdate(ProgressionType.Complete, "World1", 250));
            Assert.True(SendResourceUpdate("gold", 2.5f, "weapon", "sword"));
            Assert.True(SendIAPIOS("USD", 99, "gem", "gems_10"));
            Assert.True(SendError("Save failed"));
            Assert.True(SendUpdate(AnalysisType.custom, new[] { 1, 2 }, "Hits"));
            Assert.True(SendUpdate(AnalysisType.performance, "Loaded"));
            Assert.True(SendDesignEventUpdate("Boss", "Defeated"));

            // Exactly one new file, so every event went to the same log, both before and after the
            // frames passed.
            string file = Assert.Single(NewFiles());
            Assert.Matches(@"^WELVIZO_WELVIZO__\d+-\d+-\d+__\d+-\d+-\d+\.log$", Path.GetFileName(file));
            // The regex strips each line's bracketed timestamp. What remains is the event type and
            // its comma-separated fields, with empty IAP fields kept and "no value data" for a
            // performance event without values.
            Assert.Equal(new[]
            {
                "progression, Progression, Start, World1",
                "progression, Progression, Complete, World1, 250",
                "resource, ResourceUpdate, gold, 2.5, weapon, sword",
                "IAP, IAP, USD, 99, gem, gems_10, BaseStore, , ",
                "error, Save failed",
                "custom, Hits, 1, 2",
                "performance, Loaded, no value data",
                "custom, Design Update, Boss, Defeated",
            }, File.ReadAllLines(file).Select(l => Regex.Replace(l, @"^\[\d+\.\d+\.\d+ :: \d+\.\d+\.\d+:\d+\] ", "")));
        }
        finally
        {
            // Restores the culture and the flag and deletes only the new logs and the saved
            // settings. Each folder is removed only if it is now empty, so content that was there
            // before survives.
            CultureInfo.CurrentCulture = culture;
            hasBeenInitilized = false;
            foreach (string f in NewFiles()) File.Delete(f);
            File.Delete(saved);
            foreach (string dir in new[] { folder, Application.persistentDataPath })
                if (Directory.Exists(dir) && !Directory.EnumerateFileSystemEntries(dir).Any()) Directory.Delete(dir);
        }
    }

    [Fact]
    public void SimpleAudioEventPicksAClipInRangeAndRespectsAPlayingSource()
    {
        AudioClip[] clips = "abc".Select(n => new AudioClip { name = n.ToString(), length = 2 }).ToArray();
        var hit = ScriptableObject.CreateInstance<SimpleAudioEvent>();
        hit.clips = clips;
        hit.volume = new FloatReference(0.4f);
        hit.pitch = new RangedFloat(0.8f, 1.2f);
        var source = new GameObject("Speaker").AddComponent<AudioSource>();
        var picked = new HashSet<AudioClip>();
        // Every pick must be one of the clips, with a pitch between 0.8 and 1.2. With a uniform
        // pick, the chance that all 30 plays land on one clip is (1/3)^29.
        for (int i = 0; i < 30; i++)
        {
            hit.Play(source);
            Assert.Contains(source.clip, clips);
            Assert.InRange(source.pitch, 0.8f, 1.2f);
            picked.Add(source.clip);
        }
        Assert.True(picked.Count > 1);
        Assert.Equal(0.4f, source.volume);
        Assert.True(source.isPlaying);

        // Volume and pitch of 1 act as markers: while the clip still plays, the non-interrupting
        // calls must leave them untouched.
        source.volume = source.pitch = 1;
        hit.Play(source, false);
        ((AudioEvent)hit).Play(source); // an AudioEvent call defaults to not interrupting
        Assert.Equal(1f, source.volume);
        Assert.Equal(1f, source.pitch);
        // 2.1 s passes the 2 s clip length, so the source has stopped and the same call now plays
        // again at volume 0.4.
        EngineHost.Run(2.1f);
        hit.Play(source, false);
        Assert.Equal(0.4f, source.volume);

        var silent = new GameObject("Quiet").AddComponent<AudioSource>();
        Assert.Contains("Warning: No Auto Clips", Captured(() => ScriptableObject.CreateInstance<SimpleAudioEvent>().Play(silent)));
        Assert.Null(silent.clip);
        Assert.False(silent.isPlaying);
    }

    [Fact]
    public void HttpToolsPostAndDeleteReachALocalServer()
    {
        // Binding to port 0 lets the system pick a free port. The listener is stopped at once,
        // leaving a URL that nothing serves until the HttpListener starts on it.
        static string Url() { var l = new TcpListener(IPAddress.Loopback, 0); l.Start(); int p = ((IPEndPoint)l.LocalEndpoint).Port; l.Stop(); return $"http://127.0.0.1:{p}/"; }
        string url = Url();
        var listener = new HttpListener { Prefixes = { url } };
        listener.Start();
        // Echoes the method, path, X-Token header and body length, and answers 404 only for
        // /missing. The loop ends when Close makes GetContext throw.
        Task.Run(() =>
        {
            try
            {
                while (true)
                {
                    var c = listener.GetContext();
                    var q = c.Request;
                    string answer = $"{q.HttpMethod} {q.Url.AbsolutePath} {q.Headers["X-Token"]} {new StreamReader(q.InputStream).ReadToEnd().Length}";
                    c.Response.StatusCode = q.Url.AbsolutePath == "/missing" ? 404 : 200;
                    c.Response.Close(System.Text.Encoding.UTF8.GetBytes(answer), false);
                }
            }
            catch (Exception e) when (e is HttpListenerException or ObjectDisposedException) { }
        });
        var host = new GameObject("Web").AddComponent<CoroutineHost>();
        var headers = new Dictionary<string, string> { ["X-Token"] = "ramen" };
        var results = new List<string>();
        void Post(string to) => host.StartCoroutine(HTTPTools.SentHttpPostRequest(to, headers, (body, error) => results.Add($"{body}|{error}")));
        void Delete(string to) => host.StartCoroutine(HTTPTools.SentHttpDeleteRequest(to, headers, (code, error) => results.Add($"{code}|{error}")));
        void Wait(int count)
        {
            var clock = Stopwatch.StartNew();
            // Coroutines advance only when frames are stepped, so Wait steps frames and sleeps to
            // let the server thread answer. It gives up after 10 s of real time and then asserts
            // the count.
            while (results.Count < count && clock.Elapsed.TotalSeconds < 10) { EngineHost.Step(F); Thread.Sleep(2); }
            Assert.Equal(count, results.Count);
        }
        try
        {
            Post(url + "scores");
            Wait(1);
            Delete(url + "scores/7");
            Wait(2);
            Delete(url + "missing");
            Wait(3);
        }
        finally { listener.Close(); }
        // The POST returns the echo, with a body length of 2 and no error. The DELETE gets 200,
        // and the 404 comes back as an error carrying the status line.
        Assert.Equal(new[] { "POST /scores ramen 2|", "200|", "404|HTTP/1.1 404 Not Found" }, results);

        // A free port with no server behind it, so both requests fail to connect.
        string refused = Url();
        Post(refused);
        Wait(4);
        Delete(refused);
        Wait(5);
        Assert.Matches(@"^\|.", results[3]); // no body, an error
        Assert.Matches(@"^0\|.", results[4]); // no status, an error
    }

    [Fact]
    public void DemoOverrideControllerCallsBoundMethodsOncePerPress()
    {
        DemoTarget first = null, second = null;
        EngineHost.RegisterScene("One", () =>
        {
            var controller = new GameObject("Demo").AddComponent<DemoOverrideController>();
            EngineHost.SetField(controller, "dontDestroyOnLoad", true);
            first = new GameObject("First").AddComponent<DemoTarget>();
        });
        EngineHost.RegisterScene("Two", () => second = new GameObject("Second").AddComponent<DemoTarget>());
        SceneManager.LoadSceneNow("One");
        EngineHost.Step(F);
        // Each key goes down on its own frame, and one extra held frame shows that holding does
        // not fire again. Then all keys are released.
        void Press(params KeyCode[] keys)
        {
            foreach (KeyCode k in keys) { Input.SetKey(k, true); EngineHost.Step(F); }
            EngineHost.Step(F); // held: no new press
            foreach (KeyCode k in keys) Input.SetKey(k, false);
            EngineHost.Step(F);
        }

        // P fires ping, while K alone and LeftShift alone fire nothing. LeftShift then K fires
        // combo, and N fires Args with 3 and "x".
        Press(KeyCode.P);
        Press(KeyCode.K);
        Press(KeyCode.LeftShift);
        Press(KeyCode.LeftShift, KeyCode.K);
        Press(KeyCode.N);
        Assert.Equal(new[] { "ping", "combo", "args 3 x" }, first.calls);

        // The controller, kept across loads, must find the new scene's target, while the first
        // target went with its scene.
        SceneManager.LoadScene("Two");
        EngineHost.Step(F);
        Press(KeyCode.P);
        Assert.Equal(new[] { "ping" }, second.calls);
        Assert.Equal(3, first.calls.Count); // the destroyed one is dropped
    }

    [Fact]
    public void DestroyAfterGivenTimeDestroysItsObjectAfterItsLifetime()
    {
        GameObject spark = null;
        // With a 0.5 s lifetime, the object is alive at 0.45 s and gone by 0.55 s.
        // Assert.True(spark) uses Unity's bool conversion, which is false once the object is
        // destroyed.
        EngineHost.Build(() => (spark = new GameObject("Spark")).AddComponent<DestroyAfterGivenTime>().lifetime = new FloatReference(0.5f));
        EngineHost.Run(0.45f);
        Assert.True(spark);
        EngineHost.Run(0.1f);
        Assert.False(Exists("Spark"));
    }

    [Fact]
    public void RandomizeAnimatorScalesSpeedInRangeAndSetsAStartTime()
    {
        var animators = new List<Animator>();
        EngineHost.Build(() =>
        {
            for (int i = 0; i < 10; i++)
            {
                var r = new GameObject("Fish" + i).AddComponent<RandomizeAnimator>();
                foreach (var (field, value) in new (string, object)[] { ("randomizeSpeed", true), ("randomizeStartTime", true), ("modifierMin", 0.5f), ("modifierMax", 0.75f) })
                    EngineHost.SetField(r, field, value);
                animators.Add(r.GetComponent<Animator>());
                // A starting speed of 2 times a modifier between 0.5 and 0.75 gives the asserted
                // range of 1 to 1.5.
                animators[i].speed = 2;
            }
        });
        EngineHost.Step(F);
        float[] speeds = animators.Select(a => a.speed).ToArray();
        Assert.All(speeds, s => Assert.InRange(s, 1f, 1.5f));
        Assert.True(speeds.Distinct().Count() > 1);
        Assert.All(animators, a => Assert.InRange(a.normalizedTime, 0f, 1f));
        Assert.True(animators.Select(a => a.normalizedTime).Distinct().Count() > 1);
        // The speeds are unchanged half a second later, so they are randomized once and not every
        // frame.
        EngineHost.Run(0.5f);
        Assert.Equal(speeds, animators.Select(a => a.speed));
    }
}
