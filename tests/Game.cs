using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;

namespace Tests
{
    /// <summary>
    /// One run of the start (example/) in its own load context, so every test begins with the
    /// fresh statics of a new process and its own save folder.
    /// </summary>
    public sealed class Game : IDisposable
    {
        private static readonly string[] Own = { "UnityEngine", "Assembly-CSharp", "PotionShop" };
        private readonly Context context = new Context();
        private readonly Func<string, string> run;
        public readonly string SaveDir = Path.Combine(Path.GetTempPath(), "potionshop-tests", Guid.NewGuid().ToString("N"));

        private sealed class Context : AssemblyLoadContext
        {
            public Context() : base(true) { }

            protected override Assembly Load(AssemblyName name)
            {
                return Own.Contains(name.Name) ? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll")) : null;
            }
        }

        /// <param name="save">save entries written before the start, e.g. "PLAYER_MONEY=500"</param>
        public Game(params string[] save)
        {
            Directory.CreateDirectory(SaveDir);
            if (save.Length > 0) File.WriteAllLines(Path.Combine(SaveDir, "SaveGame.txt"), save);
            Assembly example = context.LoadFromAssemblyName(new AssemblyName("PotionShop"));
            example.GetType("Example.Program").GetMethod("Start").Invoke(null, new object[] { SaveDir, 7, false });
            run = example.GetType("Example.Commands").GetMethod("Run").CreateDelegate<Func<string, string>>();
        }

        /// <summary>
        /// Runs the commands as the start reads them; returns what they print.
        /// </summary>
        public string Do(params string[] commands)
        {
            return string.Concat(commands.Select(run));
        }

        public string Do(params string[][] parts)
        {
            return Do(parts.SelectMany(p => p).ToArray());
        }

        public string Show(string path = "")
        {
            return run("show " + path);
        }

        /// <summary>
        /// The line of an object in `show`, e.g. Line("Lobby", "MoneyText").
        /// </summary>
        public string Line(string path, string name)
        {
            return Show(path).Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l == name || l.StartsWith(name + " ")) ?? "";
        }

        public Dictionary<string, string> Saved()
        {
            return File.ReadAllLines(Path.Combine(SaveDir, "SaveGame.txt")).Where(l => l.Contains('='))
                .ToDictionary(l => l.Substring(0, l.IndexOf('=')), l => l.Substring(l.IndexOf('=') + 1));
        }

        /// <summary>
        /// A static member of the game or the stand-ins in this run, by type and member name.
        /// </summary>
        public object Static(string type, string member, params object[] args)
        {
            Type t = context.Assemblies.Select(a => a.GetType(type)).First(x => x != null);
            MemberInfo m = t.GetMember(member, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static)[0];
            if (m is FieldInfo f) return f.GetValue(null);
            if (m is PropertyInfo p) return p.GetValue(null);
            return ((MethodInfo)m).Invoke(null, args);
        }

        /// <summary>
        /// The component of that type name on a live object of this run (an object of the run's
        /// UnityEngine.GameObject type).
        /// </summary>
        public static object Part(object go, string component)
        {
            Type any = go.GetType().Assembly.GetType("UnityEngine.Component");
            return ((Array)go.GetType().GetMethod("GetComponents", new[] { typeof(Type) }).Invoke(go, new object[] { any })).Cast<object>().First(x => x.GetType().Name == component);
        }

        public object Part(string path, string component)
        {
            return Part(Static("UnityEngine.EngineHost", "FindAny", path), component);
        }

        /// <summary>
        /// A field or property of a component of a live object, e.g. Get("Main Camera", "BloomOptimized", "intensity").
        /// </summary>
        public object Get(string path, string component, string member)
        {
            object c = Part(path, component);
            MemberInfo m = c.GetType().GetMember(member, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)[0];
            return m is FieldInfo f ? f.GetValue(c) : ((PropertyInfo)m).GetValue(c);
        }

        /// <summary>
        /// A new copy of one of the stage's item prefabs, by its index in the chest's ItemPrefabs.
        /// </summary>
        public object CloneItem(int index)
        {
            var prefabs = (Array)Get("Chest", "ChestController", "ItemPrefabs");
            Type obj = prefabs.GetValue(0).GetType().BaseType;
            return obj.GetMethod("Instantiate", new[] { obj }).Invoke(null, new[] { prefabs.GetValue(index) });
        }

        public string Scene()
        {
            object scene = Static("UnityEngine.SceneManagement.SceneManager", "GetActiveScene");
            return (string)scene.GetType().GetProperty("name").GetValue(scene);
        }

        public void SetStatic(string type, string field, object value)
        {
            context.Assemblies.Select(a => a.GetType(type)).First(x => x != null).GetField(field).SetValue(null, value);
        }

        public void Dispose()
        {
            context.Unload();
            try { Directory.Delete(SaveDir, true); } catch (IOException) { }
        }
    }
}
