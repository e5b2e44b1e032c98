// Plays Unity's part: builds the scene with an object for each script of src/, runs the frames,
// and turns typed lines into the clicks and typing a player would do, printing what changed on screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Player
{
    public readonly Dictionary<string, MonoBehaviour> scripts = new Dictionary<string, MonoBehaviour>();
    // What the scene gives each serialized field, under "script.field".
    public readonly Dictionary<string, object> objects = new Dictionary<string, object>();
    public readonly Camera camera;

    public static void Main() => new Player().Run(Console.In);

    public Player()
    {
        Engine.Reset();
        foreach (var type in new[] { typeof(AccountSystem), typeof(animalinfo), typeof(avengerinfo), typeof(circusinfo),
            typeof(RC_Change_Color), typeof(colorme), typeof(SetOrthographicSize), typeof(back) })
        {
            var script = (MonoBehaviour)new GameObject(type.Name).AddComponent(type);
            scripts[type.Name] = script;
            foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (!field.IsPublic && !field.IsDefined(typeof(SerializeField))) continue;
                // Panels and boxes start hidden, as the scene holds them.
                object value = field.FieldType == typeof(GameObject) ? Hidden(new GameObject(field.Name))
                    : field.FieldType == typeof(Texture) ? new Texture { name = field.Name }
                    : field.FieldType.IsSubclassOf(typeof(Component)) ? new GameObject(field.Name).AddComponent(field.FieldType)
                    : null;
                if (value == null) continue;
                field.SetValue(script, value);
                objects[type.Name + "." + field.Name] = value;
            }
        }
        scripts["RC_Change_Color"].gameObject.AddComponent<MeshRenderer>();
        scripts["colorme"].gameObject.AddComponent<MeshRenderer>();
        camera = scripts["SetOrthographicSize"].gameObject.AddComponent<Camera>();
        camera.transform.parent = new GameObject("camera parent").transform;

        // Scene settings: the activation addresses point at the server stand-in that http_proxy names.
        // The login scene is not part of this code; the account starts as one that bought no pack.
        var account = (AccountSystem)scripts["AccountSystem"];
        var server = Environment.GetEnvironmentVariable("http_proxy")?.TrimEnd('/');
        foreach (var pack in new[] { "avenger", "circus", "deepsea", "dino", "safari", "vehicle", "summer" })
        {
            typeof(AccountSystem).GetField(pack + "url").SetValue(account, server + "/activate/" + pack);
            PlayerPrefs.SetString(pack, "0");
        }
        account.securePassword = "example";
        // The account screen starts closed, over the menu.
        ((Canvas)objects["AccountSystem.AccountCanvas"]).enabled = false;
        Engine.Frame();
    }

    static GameObject Hidden(GameObject gameObject)
    {
        gameObject.SetActive(false);
        return gameObject;
    }

    public void Run(TextReader input)
    {
        bool quit = false;
        Action onQuit = () => quit = true;
        Application.quitting += onQuit;
        var before = new Dictionary<string, string>();
        // The first pass, on an empty line, prints the whole screen.
        for (string line = ""; line != null && !quit; line = input.ReadLine())
        {
            try
            {
                Do(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("cannot do that: " + (e.InnerException ?? e).Message);
            }
            var now = Screen();
            foreach (var (key, shown) in now.Where(entry => !before.TryGetValue(entry.Key, out var old) || old != entry.Value))
                Console.WriteLine(key + ": " + shown);
            before = now;
        }
        Application.quitting -= onQuit;
    }

    /// <summary>One typed line: a button click, typing into an input field, a new camera scale or a wait.</summary>
    public void Do(string line)
    {
        var words = line.Split(' ', 3);
        var argument = words.Length > 2 ? words[2] : "";
        switch (words[0])
        {
            case "":
                return;
            case "wait":
                Engine.Wait(double.Parse(words[1], CultureInfo.InvariantCulture));
                return;
            case "scale":
                camera.transform.parent.localScale = camera.transform.parent.localScale with { z = float.Parse(words[1], CultureInfo.InvariantCulture) };
                break;
            case "type":
                objects.Values.OfType<InputField>().First(field => field.name == words[1]).text = argument;
                break;
            default:
                var script = scripts[words[0]];
                var method = script.GetType().GetMethod(words[1]) ?? throw new MissingMethodException(words[0], words[1]);
                method.Invoke(script, method.GetParameters().Length == 0 ? null : new object[] { argument });
                break;
        }
        Engine.Frame();
    }

    Dictionary<string, string> Screen()
    {
        var screen = new Dictionary<string, string>();
        foreach (var (key, value) in objects)
        {
            var shown = value switch
            {
                GameObject gameObject => gameObject.activeSelf ? "shown" : "hidden",
                Text text => text.text,
                InputField field => field.text,
                Canvas canvas => canvas.enabled ? "on" : "off",
                _ => null
            };
            if (shown != null) screen[key] = shown;
            if (value == Button.selected) screen["selected button"] = key;
        }
        foreach (var script in scripts.Values)
        {
            if (script.GetComponent<Renderer>() is Renderer renderer)
                screen[script.name + " material"] = renderer.material.color + ", texture " + renderer.material.mainTexture?.name;
        }
        screen["camera size"] = camera.orthographicSize.ToString(CultureInfo.InvariantCulture);
        screen["scene"] = SceneManager.loadedScene;
        return screen;
    }
}
