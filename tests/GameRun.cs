using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using System.Text.RegularExpressions;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One start of the game as the host makes it, in a load context of its own (the game's statics start fresh),
// on a fresh data folder unless one is given (a second start of the same saves).
public class GameRun
{
    private readonly AssemblyLoadContext context;
    private readonly object game;
    private readonly MethodInfo command;
    public readonly string DataPath;

    public GameRun(string dataPath = null)
    {
        DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "hunt-test-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", DataPath);
        context = new Context();
        Type type = Type("Game");
        game = Activator.CreateInstance(type);
        command = type.GetMethod("Command");
        type.GetMethod("Boot").Invoke(game, null);
    }

    public Type Type(string name)
    {
        foreach (string assembly in new[] { "host", "Assembly-CSharp", "UnityEngine" })
        {
            Type type = context.LoadFromAssemblyName(new AssemblyName(assembly)).GetType(name);
            if (type != null)
            {
                return type;
            }
        }
        throw new ArgumentException(name);
    }

    // A start on the saves a former session left (PlayerPrefs lines "kind<TAB>key<TAB>value"; a later line wins).
    public static GameRun On(params string[] saves)
    {
        string path = Path.Combine(Path.GetTempPath(), "hunt-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(path);
        File.WriteAllLines(Path.Combine(path, "PlayerPrefs.txt"), saves);
        return new GameRun(path);
    }

    // A player past the tutorial who has had today's bonus and free spin, with more saves.
    public static GameRun Returning(params string[] more)
    {
        string today = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();
        string[] saves = { "i\tbase_guide_\t1", "i\tsecond_guide_\t1", "i\tBonusCount\t0", "s\tBonusTime\t" + today,
            "i\tlottery_free_times_\t0", "s\tFreeTime\t" + today };
        string[] all = new string[saves.Length + more.Length];
        saves.CopyTo(all, 0);
        more.CopyTo(all, saves.Length);
        return On(all);
    }

    // A value of the saves as the game last wrote them, null if none.
    public string Saved(string key)
    {
        Match m = Regex.Match(File.ReadAllText(Path.Combine(DataPath, "PlayerPrefs.txt")), "\t" + Regex.Escape(key) + "\t(.*)");
        return m.Success ? m.Groups[1].Value.Trim() : null;
    }

    public string Do(params string[] lines)
    {
        string screen = "";
        foreach (string line in lines)
        {
            screen = (string)command.Invoke(game, new object[] { line });
        }
        return screen;
    }

    public string Screen()
    {
        return Do("screen");
    }

    public object Call(string typeName, string method, params object[] args)
    {
        return Type(typeName).GetMethod(method).Invoke(null, args);
    }

    private class Context : AssemblyLoadContext
    {
        protected override Assembly Load(AssemblyName name)
        {
            string file = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
            return File.Exists(file) ? LoadFromAssemblyPath(file) : null;
        }
    }
}
