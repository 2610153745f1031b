// Part of the Android stand-in: the resource registry.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using NotFound = Android.Content.Res.Resources.NotFoundException;

namespace Android.StandIn
{
    public static class ResourceRegistry
    {
        public class Entry
        {
            public Assembly Assembly;
            public string Type, Name;
            public int Id;
        }

        static readonly List<Assembly> _assemblies = new List<Assembly>();
        static readonly Dictionary<int, Entry> _byId = new Dictionary<int, Entry>();
        static readonly Dictionary<string, List<Entry>> _byName = new Dictionary<string, List<Entry>>();
        static readonly Dictionary<Assembly, Dictionary<string, XElement>> _values = new Dictionary<Assembly, Dictionary<string, XElement>>();
        static readonly Dictionary<int, XElement> _xml = new Dictionary<int, XElement>();
        static readonly Assembly _android = typeof(ResourceRegistry).Assembly;
        static readonly object _lock = new object();

        static ResourceRegistry() => AddIds(_android, typeof(Android.Resource));

        static List<Assembly> Assemblies
        {
            get { lock (_lock) return _assemblies.ToList(); }
        }

        public static void Register(Assembly assembly)
        {
            lock (_lock)
            {
                if (_assemblies.Contains(assembly))
                    return;
                _assemblies.Add(assembly);
                var resource = assembly.GetTypes().FirstOrDefault(t => t.Name == "Resource" && !t.IsNested && t.GetNestedTypes().Length > 0);
                if (resource != null)
                    AddIds(assembly, resource);
                foreach (var name in assembly.GetReferencedAssemblies())
                {
                    Assembly referenced;
                    try { referenced = Assembly.Load(name); }
                    catch (IOException) { continue; }
                    if (referenced.GetManifestResourceNames().Any(n => n.StartsWith("Resources/") || n.StartsWith("Assets/")))
                        Register(referenced);
                }
            }
        }

        static void AddIds(Assembly assembly, Type resource)
        {
            foreach (var type in resource.GetNestedTypes())
                foreach (var field in type.GetFields().Where(f => f.IsLiteral && f.FieldType == typeof(int)))
                {
                    var entry = _byId[(int)field.GetRawConstantValue()] = new Entry { Assembly = assembly, Type = type.Name, Name = field.Name, Id = (int)field.GetRawConstantValue() };
                    var key = type.Name + "/" + field.Name;
                    if (!_byName.TryGetValue(key, out var entries))
                        _byName[key] = entries = new List<Entry>();
                    entries.Add(entry);
                }
        }

        public static Entry Find(int id)
        {
            lock (_lock)
                return _byId.TryGetValue(id, out var entry) ? entry : null;
        }

        public static string GetName(int id) => Find(id)?.Name;

        // The class name of a resource type of XML: "dimen" gives "Dimension", "id" gives "Id".
        static string TypeName(string type) => type == "dimen" ? "Dimension" : type == "anim" ? "Animation" : type == "string-array" ? "Array"
            : char.ToUpperInvariant(type[0]) + type.Substring(1);

        // The id of a resource by type and name; the package "android" looks in the phone's own
        // resources, any other in the registered assemblies, the preferred one first; 0 if none.
        public static int GetId(string type, string name, string package = null, Assembly preferred = null)
        {
            lock (_lock)
            {
                if (!_byName.TryGetValue(TypeName(type) + "/" + name.Replace('.', '_'), out var entries))
                    return 0;
                var found = entries.Where(e => (package == "android") == (e.Assembly == _android));
                return (found.FirstOrDefault(e => e.Assembly == preferred) ?? found.OrderBy(e => _assemblies.IndexOf(e.Assembly)).FirstOrDefault())?.Id ?? 0;
            }
        }

        // The id a reference like "@string/x", "@+id/x" or "@android:color/x" names; 0 if none.
        public static int GetId(string reference, Assembly preferred)
        {
            var match = Regex.Match(reference ?? "", @"^@\+?(?:(\w+):)?([\w-]+)/([\w.]+)$");
            return match.Success ? GetId(match.Groups[2].Value, match.Groups[3].Value, match.Groups[1].Value, preferred) : 0;
        }

        public static (Assembly assembly, XElement element) LoadXml(int id)
        {
            var entry = Find(id) ?? throw new NotFound("Resource ID #0x" + id.ToString("x"));
            lock (_lock)
            {
                if (!_xml.TryGetValue(id, out var element))
                {
                    // The shortest matching name wins, so an unqualified folder goes ahead of a
                    // qualified one such as a -land or -v21 folder; Android instead picks the
                    // folder that best fits the device's configuration.
                    var file = entry.Assembly.GetManifestResourceNames()
                        .Where(n => Regex.IsMatch(n, "^Resources/" + entry.Type.ToLowerInvariant() + "(-[^/]*)?/" + entry.Name + "\\.xml$"))
                        .OrderBy(n => n.Length).FirstOrDefault() ?? throw new NotFound("No file for " + entry.Type + "/" + entry.Name);
                    using (var stream = entry.Assembly.GetManifestResourceStream(file))
                        _xml[id] = element = XDocument.Load(stream).Root;
                }
                return (entry.Assembly, element);
            }
        }

        // The element of a value resource (string, color, dimen), from values-de before values.
        public static (Assembly assembly, XElement element) GetValue(int id)
        {
            var entry = Find(id) ?? throw new NotFound("Resource ID #0x" + id.ToString("x"));
            lock (_lock)
            {
                if (!_values.TryGetValue(entry.Assembly, out var values))
                    _values[entry.Assembly] = values = LoadValues(entry.Assembly);
                return values.TryGetValue(entry.Type + "/" + entry.Name, out var element) ? (entry.Assembly, element) : throw new NotFound(entry.Type + "/" + entry.Name);
            }
        }

        static Dictionary<string, XElement> LoadValues(Assembly assembly)
        {
            var values = new Dictionary<string, XElement>();
            // Qualifiers other than German and API levels are for other phones.
            var files = assembly.GetManifestResourceNames().Select(n => Regex.Match(n, "^Resources/values((-de|-rDE|-v\\d+)*)/[^/]+\\.xml$"))
                .Where(m => m.Success).OrderBy(m => m.Groups[1].Value.Contains("-de"));
            foreach (var file in files)
                using (var stream = assembly.GetManifestResourceStream(file.Value))
                    foreach (var element in XDocument.Load(stream).Root.Elements().Where(e => e.Attribute("name") != null))
                        values[TypeName(element.Name.LocalName == "item" ? (string)element.Attribute("type") ?? "item" : element.Name.LocalName)
                            + "/" + ((string)element.Attribute("name")).Replace('.', '_')] = element;
            return values;
        }

        // A string value as the app sees it: references followed, quotes and escapes undone.
        public static string GetString(int id)
        {
            var (assembly, element) = GetValue(id);
            return StringValue(element.Value, assembly);
        }

        internal static string StringValue(string text, Assembly assembly)
        {
            var reference = GetId(text.Trim(), assembly);
            if (reference != 0)
                return GetString(reference);
            // Quotes count only when they wrap the whole text, which is then kept as it is; aapt
            // also honours quoted stretches inside a text and keeps their spaces.
            text = text.Length > 1 && text[0] == '"' && text[text.Length - 1] == '"' ? text.Substring(1, text.Length - 2) : Regex.Replace(text.Trim(), "\\s+", " ");
            return Regex.Replace(text, @"\\(.)", m => m.Groups[1].Value == "n" ? "\n" : m.Groups[1].Value == "t" ? "\t" : m.Groups[1].Value);
        }

        // An embedded asset of a registered assembly, e.g. "web/info.html"; null if there is none.
        public static Stream OpenAsset(string path) =>
            Assemblies.Select(a => a.GetManifestResourceStream("Assets/" + path.TrimStart('/'))).FirstOrDefault(s => s != null);
    }

    public class LayoutAttributes : Java.Lang.Object, Util.IAttributeSet
    {
        readonly XElement _element;

        public LayoutAttributes(XElement element, Assembly assembly)
        {
            _element = element;
            Assembly = assembly;
        }

        // The assembly the layout came from; its resources come first.
        public Assembly Assembly { get; }

        // Attributes of the tools namespace are for the layout editor only.
        public string GetAttributeValue(string namespaceUri, string name) => _element.Attributes().FirstOrDefault(a => a.Name.LocalName == name
            && (namespaceUri == null ? a.Name.NamespaceName != "http://schemas.android.com/tools" : a.Name.NamespaceName == namespaceUri))?.Value;

        public int GetAttributeResourceValue(string namespaceUri, string attribute, int defaultValue)
        {
            var id = ResourceRegistry.GetId(GetAttributeValue(namespaceUri, attribute), Assembly);
            return id == 0 ? defaultValue : id;
        }

        public string Get(string name) => GetAttributeValue(null, name);

        // The id an attribute names; View.NoId if it names none.
        public int Id(string name) => GetAttributeResourceValue(null, name, -1);

        // A text attribute: "@string/x" read from the resources, any other text as it is.
        public string Text(string name) => Get(name) is string value ? ResourceRegistry.StringValue(value, Assembly) : null;

        // A size attribute in pixels: match_parent is -1, wrap_content (and a theme's size) -2.
        public int Size(string name)
        {
            var value = Get(name);
            // A theme attribute such as ?attr/x is not looked up in any theme: it gives -2, like
            // wrap_content, where Android would use the theme's value.
            if (value == null || value == "wrap_content" || value.StartsWith("?")) return -2;
            if (value == "match_parent" || value == "fill_parent") return -1;
            var resources = Content.Res.Resources.System;
            var id = ResourceRegistry.GetId(value, Assembly);
            return id != 0 ? resources.GetDimensionPixelSize(id) : (int)Math.Round(resources.ParseDimension(value));
        }

        public int Int(string name, int defaultValue) => int.TryParse(Get(name), out var value) ? value : defaultValue;
    }
}
