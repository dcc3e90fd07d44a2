using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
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
