/*
 * Drives the example's Player through each job of the scene as xUnit tests, checking scene
 * objects, materials, the loaded scene name and PlayerPrefs after typed lines. A python3 content
 * server is started once, on a free port, and http_proxy is pointed at it so that the activation
 * addresses built by each Player lead there. The server's stderr lines are collected so that a
 * test can check which address was requested. Each test gets a fresh instance, so PlayerPrefs is
 * emptied before every test and before that test builds its Player.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Each job through the example's scene. One class, so that the tests take the engine one at a time.
public class JobTests
{
    /// <summary>
    /// Filled from the process's background stderr reader, hence a concurrent queue; an entry can
    /// be null when the stream closes, which the activation test allows for.
    /// </summary>
    static readonly ConcurrentQueue<string> requests = new ConcurrentQueue<string>();
    // The folder that the content server stand-in serves, started once on a free port.
    static readonly string content = StartServer();

    /// <summary>
    /// Writes an empty PlayerPrefs.json, so the Player built next reads back no prefs when it
    /// resets the engine.
    /// </summary>
    public JobTests() => PlayerPrefs.DeleteAll();

    /// <summary>
    /// Runs as the static initializer, so http_proxy is set before any test constructs a Player.
    /// </summary>
    static string StartServer()
    {
        var folder = Directory.CreateTempSubdirectory().FullName;
        // Port 0 lets the OS pick a free port; the listener is stopped again so the server can
        // bind that port.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        // Stderr is redirected so that the server's output lines reach requests.
        var start = new ProcessStartInfo("python3") { RedirectStandardError = true };
        foreach (var argument in new[] { Path.Combine(AppContext.BaseDirectory, "content_server.py"), port.ToString(), folder })
            start.ArgumentList.Add(argument);
        var server = Process.Start(start);
        server.ErrorDataReceived += (_, line) => requests.Enqueue(line.Data);
        server.BeginErrorReadLine();
        // Kills the server when the test process exits.
        AppDomain.CurrentDomain.ProcessExit += (_, _) => server.Kill();
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
        // Returns the served folder only once a connection succeeds, retrying every 100 ms.
        while (true)
        {
            try
            {
                new TcpClient("127.0.0.1", port).Dispose();
                return folder;
            }
            catch (SocketException)
            {
                Thread.Sleep(100);
            }
        }
    }

    /// <summary>
    /// Throws KeyNotFoundException for a key the scene never set and InvalidCastException for the
    /// wrong type.
    /// </summary>
    static T Get<T>(Player player, string key) => (T)player.objects[key];

    /// <summary>
    /// Only RC_Change_Color and colorme get a Renderer in Player's constructor; for other scripts
    /// GetComponent returns null.
    /// </summary>
    static Material MaterialOf(Player player, string script) => player.scripts[script].GetComponent<Renderer>().material;

    [Fact]
    public void TintIsBlueAfterStartAndRedOrGreenOnClick()
    {
        var player = new Player();
        // The constructor's first frame has already run Start.
        Assert.Equal(new Color32(150, 150, 255, 255), MaterialOf(player, "RC_Change_Color").color);
        player.Do("RC_Change_Color ColorRed");
        Assert.Equal(new Color32(255, 150, 150, 255), MaterialOf(player, "RC_Change_Color").color);
        player.Do("RC_Change_Color ColorGreen");
        Assert.Equal(new Color32(150, 255, 150, 255), MaterialOf(player, "RC_Change_Color").color);

        // Added outside the scene, with no Renderer; the test passes if the three calls do not
        // throw.
        var withoutRenderer = new GameObject("no renderer").AddComponent<RC_Change_Color>();
        withoutRenderer.ColorBlue();
        withoutRenderer.ColorRed();
        withoutRenderer.ColorGreen();
    }

    [Fact]
    public void CameraSizeFollowsParentScale()
    {
        var player = new Player();
        // Sets the camera parent's z scale to 2; the test expects size 10 for it.
        player.Do("scale 2");
        Assert.Equal(10, player.camera.orthographicSize);

        var parent = player.camera.transform.parent;
        // Once detached, the camera keeps size 10 even though the old parent now has z = 3.
        player.camera.transform.parent = null;
        parent.localScale = new Vector3(1, 1, 3);
        Engine.Frame();
        Assert.Equal(10, player.camera.orthographicSize);
    }

    [Fact]
    public void ChangePutsTextureOnItsOwnMaterialOnly()
    {
        var player = new Player();
        player.Do("colorme change");
        Assert.Same(Get<Texture>(player, "colorme.tex"), MaterialOf(player, "colorme").mainTexture);
        Assert.Null(MaterialOf(player, "RC_Change_Color").mainTexture);
    }

    [Fact]
    public void CloseEndsThePlayerBeforeTheNextLine()
    {
        var player = new Player();
        // The quitting event sets quit during "back close", and the loop checks it before reading
        // the next line, so ColorRed never runs.
        player.Run(new StringReader("back close\nRC_Change_Color ColorRed\n"));
        Assert.Equal(new Color32(150, 150, 255, 255), MaterialOf(player, "RC_Change_Color").color);
    }

    [Theory]
    [InlineData("animalinfo", "safari.txt", "elephant hippo jaguar panda rihno")]
    [InlineData("avengerinfo", "avengers.txt", "thor hulk iron spider captain")]
    [InlineData("circusinfo", "circus.txt", "ele monkey goat rabbit bear horse")]
    public void PanelShowsTheEntriesOfTheContentServer(string script, string file, string keys)
    {
        var names = keys.Split(' ');
        var buttons = new[] { "one", "two", "three", "four", "five", "six" };
        // Seeded before the Player is built, so the first frame's Start shows the cached first
        // entry.
        PlayerPrefs.SetString(names[0], "cached");
        var player = new Player();
        var panel = Get<GameObject>(player, script + ".infopannel");
        var infobox = Get<Text>(player, script + ".infobox");
        Assert.False(panel.activeSelf);
        Assert.Equal("cached", infobox.text);

        // Entries joined by " + ", each with a literal backslash-n; e.g. "thor\nentry +
        // hulk\nentry" as written to the file.
        File.WriteAllText(Path.Combine(content, file), string.Join(" + ", names.Select(name => name + "\\nentry")));
        player.Do(script + " two");
        player.Do(script + " refresh");
        // Five seconds of game clock, forty frames of 0.125 s, with no real sleeping.
        player.Do("wait 5");
        // The infobox shows a real newline, while the prefs at 597 keep the literal backslash-n
        // and drop the spaces around "+".
        Assert.Equal(names[0] + "\nentry", infobox.text);
        Assert.Same(Get<Button>(player, script + ".ione"), Button.selected);
        for (int i = 0; i < names.Length; i++)
        {
            Assert.Equal(names[i] + "\\nentry", PlayerPrefs.GetString(names[i]));
            player.Do(script + " " + buttons[i]);
            Assert.Equal(names[i] + "\nentry", infobox.text);
            Assert.Same(Get<Button>(player, script + ".i" + buttons[i]), Button.selected);
        }
        player.Do(script + " showpanel");
        Assert.True(panel.activeSelf);
        player.Do(script + " hidepanel");
        Assert.False(panel.activeSelf);

        // One part short: the cache stays as it was.
        File.WriteAllText(Path.Combine(content, file), string.Join("+", names.Skip(1)));
        player.Do(script + " refresh");
        player.Do("wait 5");
        Assert.Equal(names[0] + "\\nentry", PlayerPrefs.GetString(names[0]));
    }

    [Fact]
    public void CachedTextsShowAtTheNextStart()
    {
        File.WriteAllText(Path.Combine(content, "safari.txt"), "Elephant+Hippo+Jaguar+Panda+Rhino");
        // The second Player resets the engine, which reloads PlayerPrefs.json, and its Start shows
        // what this refresh cached.
        new Player().Do("animalinfo refresh");
        Engine.Wait(5);
        Assert.Equal("Elephant", Get<Text>(new Player(), "animalinfo.infobox").text);
    }

    [Fact]
    public void LockedPackShowsOnlyItsBox()
    {
        var player = new Player();
        var boxes = new[] { "avenger", "circus", "deepsea", "dino", "safari", "vehicle", "summer" }
            .Select(pack => Get<GameObject>(player, "AccountSystem." + pack + "box")).ToArray();
        // "aavenger" is the argument; with the pack at "0" only its box shows and no scene loads.
        player.Do("AccountSystem savenger aavenger");
        Assert.Equal(new[] { true, false, false, false, false, false, false }, boxes.Select(box => box.activeSelf));
        Assert.Null(SceneManager.loadedScene);
        player.Do("AccountSystem boxclose");
        Assert.DoesNotContain(boxes, box => box.activeSelf);

        PlayerPrefs.SetString("circus", "1");
        // With the pack at "1", the scene named by the argument loads and its box stays hidden.
        player.Do("AccountSystem scircus acircus");
        Assert.Equal("acircus", SceneManager.loadedScene);
        Assert.False(boxes[1].activeSelf);
    }

    [Fact]
    public void ActivationCodeIsSentAndRefused()
    {
        var player = new Player();
        var sucess = Get<GameObject>(player, "AccountSystem.sucess");
        // Split(' ', 3) keeps "AB 12" whole; it is expected escaped as "AB+12" in the request.
        player.Do("type avengercode AB 12");
        player.Do("AccountSystem avengeractivate");
        // Waits up to 5000 ms of real time, since the server logs the request on its own.
        Assert.True(SpinWait.SpinUntil(() => requests.Any(line => line?.Contains("/activate/avenger?id=0&code=AB+12&secureid=example") == true), 5000));
        Assert.True(sucess.activeSelf);
        Assert.Equal("Please check your code or code already used", Get<Text>(player, "AccountSystem.WarningMSG").text);
        // Three seconds of game clock let the success box hide again.
        player.Do("wait 3");
        Assert.False(sucess.activeSelf);
        Assert.Equal("0", PlayerPrefs.GetString("avenger"));
    }

    [Fact]
    public void ProfileScreensSwitch()
    {
        var player = new Player();
        var account = Get<Canvas>(player, "AccountSystem.AccountCanvas");
        var menu = Get<Canvas>(player, "AccountSystem.menu");
        var editprofile = Get<GameObject>(player, "AccountSystem.editprofile");
        var changepassword = Get<GameObject>(player, "AccountSystem.changepassword");
        player.Do("AccountSystem profile");
        Assert.True(account.enabled && !menu.enabled);
        player.Do("AccountSystem awake");
        Assert.True(!account.enabled && menu.enabled);
        player.Do("AccountSystem profileedit");
        player.Do("AccountSystem changepass");
        Assert.True(editprofile.activeSelf && changepassword.activeSelf);
        player.Do("AccountSystem closeacc");
        Assert.False(editprofile.activeSelf || changepassword.activeSelf);
    }

    [Fact]
    public void LogoutLoadsTheAccountSceneAndEmptiesPlayerPrefs()
    {
        var player = new Player();
        player.Do("AccountSystem logout");
        Assert.Equal("GlobalAccountSystem", SceneManager.loadedScene);
        Assert.Equal("", PlayerPrefs.GetString("avenger"));
    }
}
