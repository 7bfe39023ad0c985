// Stand-in for Android's resource table (Android.Content.Res.Resources, Android.Resource): it maps resource
// names <-> ids through the app's generated `Resource` class (found by reflection among the loaded assemblies)
// and the framework's Android.Resource, reads strings from Resources/values/*.xml and finds the file of a
// layout, menu, ... in Resources/<kind>/ beside the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Android
{
    public static partial class Resource
    {
        public static partial class Id
        {
            public const int Content = 16908290;
            public const int Home = 16908332;
        }
    }
}

namespace Android.Content.Res
{
    public partial class Resources : Java.Lang.Object
    {
        private static readonly object Gate = new object();
        private static int assemblyCount;
        // kind ("id", "layout", ...) -> name -> id, and id -> (kind, name).
        private static readonly Dictionary<string, Dictionary<string, int>> ByName = new Dictionary<string, Dictionary<string, int>>(StringComparer.OrdinalIgnoreCase);
        private static readonly Dictionary<int, (string Kind, string Name)> ById = new Dictionary<int, (string, string)>();
        private static Dictionary<string, string> strings;
        private static int nextId = 0x7E000000;

        public static string Folder => Path.Combine(AppContext.BaseDirectory, "Resources");

        public string GetString(int id) => GetStringByName(GetResourceEntryName(id));

        public string GetResourceEntryName(int id)
        {
            Scan();
            lock (Gate)
                return ById.TryGetValue(id, out var e) ? e.Name : throw new NotFoundException("Resource ID #0x" + id.ToString("x"));
        }

        internal static string GetStringByName(string name)
        {
            lock (Gate)
            {
                if (strings == null)
                {
                    strings = new Dictionary<string, string>();
                    var dir = Path.Combine(Folder, "values");
                    if (Directory.Exists(dir))
                        foreach (var file in Directory.GetFiles(dir, "*.xml"))
                            foreach (var e in XDocument.Load(file).Root.Elements("string"))
                                strings[(string)e.Attribute("name")] = Unescape(e.Value);
                }
                return strings.TryGetValue(name, out var s) ? s : throw new NotFoundException("String resource " + name);
            }
        }

        internal static string Unescape(string text) => text.Replace("\\n", "\n").Replace("\\'", "'").Replace("\\\"", "\"");

        // "@string/x" -> its text; "@android:string/x" -> x; other text as written.
        internal static string Text(string value) =>
            value != null && value.StartsWith("@string/") ? GetStringByName(value.Substring(8)) : value == null ? null : Unescape(value);

        // "@+id/x", "@id/x", "@android:id/x", "@layout/x" -> the id (made up when the generated class lacks it).
        internal static int Reference(string value)
        {
            var v = value.TrimStart('@', '+');
            bool framework = v.StartsWith("android:");
            if (framework)
                v = v.Substring(8);
            int slash = v.IndexOf('/');
            string kind = v.Substring(0, slash), name = v.Substring(slash + 1);
            // A name missing from the generated classes gets a new id here, while Android's build
            // fails on an unknown @id or @layout reference.
            return Find(kind, name, framework) ?? Add(kind, name);
        }

        internal static int? Find(string kind, string name, bool framework = false)
        {
            Scan();
            lock (Gate)
            {
                if (!framework && ByName.TryGetValue(kind, out var names) && names.TryGetValue(name, out var id))
                    return id;
                return ByName.TryGetValue("android:" + kind, out var fw) && fw.TryGetValue(name, out var fid) ? fid : (int?)null;
            }
        }

        // The file of a resource: Resources/<folder>/<name>.xml, the name matched regardless of case.
        internal static string FileOf(int id, string folder)
        {
            var name = new Resources().GetResourceEntryName(id);
            var dir = Path.Combine(Folder, folder);
            // File names match regardless of case here, while Android accepts only lowercase
            // resource file names.
            var file = Directory.Exists(dir) ? Directory.GetFiles(dir).FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase)) : null;
            return file ?? throw new NotFoundException("File res/" + folder + "/" + name + ".xml not found");
        }

        private static int Add(string kind, string name)
        {
            lock (Gate)
            {
                int id = nextId++;
                Put(kind, name, id);
                return id;
            }
        }

        private static void Put(string kind, string name, int id)
        {
            if (!ByName.TryGetValue(kind, out var names))
                ByName[kind] = names = new Dictionary<string, int>();
            if (!names.ContainsKey(name))
                names[name] = id;
            if (!ById.ContainsKey(id))
                ById[id] = (kind.Replace("android:", ""), name);
        }

        // Reads every class named Resource with nested kinds (Layout, Id, ...) of the loaded assemblies.
        private static void Scan()
        {
            var assemblies = AppDomain.CurrentDomain.GetAssemblies();
            lock (Gate)
            {
                if (assemblies.Length == assemblyCount)
                    return;
                assemblyCount = assemblies.Length;
                foreach (var type in assemblies.Where(a => !a.IsDynamic).SelectMany(Types).Where(t => t.Name == "Resource" && !t.IsNested))
                {
                    bool framework = type.FullName == "Android.Resource";
                    if (!framework && type.GetNestedType("Layout") == null)
                        continue;
                    foreach (var nested in type.GetNestedTypes())
                        foreach (var field in nested.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                            Put((framework ? "android:" : "") + Kind(nested.Name), field.Name, (int)field.GetValue(null));
                }
            }
        }

        private static string Kind(string nested) => nested == "Animation" ? "anim" : nested.ToLowerInvariant();

        private static IEnumerable<Type> Types(Assembly a)
        {
            try
            {
                return a.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }

        public partial class NotFoundException : Exception
        {
            public NotFoundException(string message) : base(message)
            {
            }
        }
    }
}
