// The player's part in text: registers the scenes the game loads, plays typed touches and prints the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

public class Game
{
    private const string AssetServerUri = "http://127.0.0.1:8642/";
    private bool quit;

    public bool Quit
    {
        get { return quit || Engine.QuitRequested; }
    }

    public void Boot()
    {
        foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Scenes"), "*.txt"))
        {
            Engine.RegisterScene(Path.GetFileNameWithoutExtension(file), File.ReadAllText(file));
        }
        // the asset server: the setting GAME_ASSET_URI, else where the stand-in (stubs/AssetServer) listens by default
        string assetUri = Environment.GetEnvironmentVariable("GAME_ASSET_URI") ?? AssetServerUri;
        DownLoadManager.DownLoadUri = assetUri.EndsWith("/") ? assetUri : assetUri + "/";
        Engine.Start("Start");
        Engine.Run(1f);
    }

    public string Command(string line)
    {
        string[] words = line.Trim().Split(' ');
        string arg = line.Trim().Substring(words[0].Length).Trim();
        switch (words[0])
        {
            case "click":
            case "press":
            case "release":
                GameObject go = FindActive(arg);
                if (go == null)
                {
                    return "no " + arg + " on the screen\n";
                }
                if (words[0] != "release")
                {
                    UICamera.SimulatePress(go, true);
                }
                if (words[0] != "press")
                {
                    // the release on the object is NGUI's click too
                    UICamera.SimulatePress(go, false);
                }
                break;
            case "touch":
                Input.SetMouse(new Vector3(Number(words[1]), Number(words[2]), 0f), true);
                Engine.Frame();
                Input.SetMouse(Input.mousePosition, false);
                break;
            case "drag":
                Vector3 step = new Vector3(Number(words[1]), Number(words[2]), 0f) / 10f;
                Input.SetMouse(Input.mousePosition, true);
                for (int i = 0; i < 10; i++)
                {
                    Engine.Frame();
                    Input.SetMouse(Input.mousePosition + step, true);
                }
                Engine.Frame();
                Input.SetMouse(Input.mousePosition, false);
                break;
            case "key":
                KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), arg, true);
                Input.SetKey(key, true);
                Engine.Frame();
                Input.SetKey(key, false);
                break;
            case "wait":
                Engine.Run(Number(arg));
                return "";
            case "leave":
                // the player leaves the app (home key): no frames until the return
                Engine.SendApplicationFocus(false);
                Engine.SendApplicationPause(true);
                return "";
            case "return":
                Engine.SendApplicationPause(false);
                Engine.SendApplicationFocus(true);
                break;
            case "screen":
                return Screen();
            case "quit":
                quit = true;
                return "";
            default:
                return "commands: click NAME, press NAME, release NAME, touch X Y, drag DX DY, key NAME, wait SECONDS, leave, return, screen, quit\n";
        }
        Engine.Run(1f);
        return "";
    }

    private static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    // NAME, or ROW/NAME: the object so named under the object ROW (rows whose buttons share their names)
    private static GameObject FindActive(string name)
    {
        string[] path = name.Split('/');
        GameObject found = null;
        foreach (GameObject go in Engine.AllGameObjects())
        {
            Transform row = go.transform;
            while (path.Length > 1 && row != null && row.name != path[0])
            {
                row = row.parent;
            }
            if (go.activeInHierarchy && go.name == path[path.Length - 1] && row != null && (found == null || go.GetComponent<Collider>() != null))
            {
                found = go;
            }
        }
        return found;
    }

    public string Screen()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("scene ").Append(Application.loadedLevelName);
        if (Dorvotra.UI.UIManager.Instance != null)
        {
            sb.Append(", state ").Append(Dorvotra.UI.UIManager.Instance.currStateName);
        }
        sb.Append('\n');
        if (Adunion4Unity.Instance.VideoIconShown)
        {
            // the ad SDK draws its own video button over the game
            Vector2 icon = Adunion4Unity.VideoIconArea.center;
            sb.Append("sdk video icon: touch ").Append((int)icon.x).Append(' ').Append((int)icon.y).Append('\n');
        }
        foreach (GameObject go in Engine.AllGameObjects())
        {
            if (!go.activeInHierarchy)
            {
                continue;
            }
            if (go.GetComponent<Dialog>() != null)
            {
                sb.Append("dialog ").Append(go.name).Append('\n');
            }
            UILabel label = go.GetComponent<UILabel>();
            if (label != null && label.isVisible && !string.IsNullOrEmpty(label.text))
            {
                sb.Append("label ").Append(go.name).Append(": ").Append(label.text.Replace("\n", " ")).Append('\n');
            }
            UISprite sprite = go.GetComponent<UISprite>();
            if (sprite != null && sprite.isVisible && !string.IsNullOrEmpty(sprite.spriteName))
            {
                sb.Append("sprite ").Append(go.name).Append(": ").Append(sprite.spriteName).Append('\n');
            }
            if (go.GetComponent<Collider>() != null && (go.GetComponent<UIButtonMessage>() != null || go.GetComponent<UIButton>() != null || go.GetComponent<UIEvent>() != null))
            {
                sb.Append("button ").Append(go.name).Append('\n');
            }
        }
        if (SingletonUnity<PlayerCamera>.Exists)
        {
            // the hunt's world as the player sees it: the animals in view, where they are on the screen
            Camera view = SingletonUnity<PlayerCamera>.Instance.camera;
            if (SingletonUnity<ViewManager>.Exists && SingletonUnity<ViewManager>.Instance.CurrentViewMode == InfraredManager.ViewMode.Infrared)
            {
                // the thermal goggles on: the world in heat colours
                sb.Append("view thermal\n");
            }
            foreach (Animal animal in ListedUnity<Animal>.ALL)
            {
                Vector3 p = view.WorldToScreenPoint(animal.CenterPosition);
                if (animal.gameObject.activeInHierarchy && p.z > 0f && p.x >= 0f && p.x <= UnityEngine.Screen.width && p.y >= 0f && p.y <= UnityEngine.Screen.height)
                {
                    sb.Append("animal ").Append(animal.CurrentAnimalData.displayName).Append(animal.IsALive ? "" : " (dead)")
                        .Append(" at ").Append((int)p.x).Append(' ').Append((int)p.y).Append('\n');
                }
            }
        }
        return sb.ToString();
    }
}
