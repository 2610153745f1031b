// Part of the Android stand-in: the resource registry. It knows the assemblies whose resources the
// phone has (the app and the libraries it references), maps each id of their generated Resource
// classes to its type and name and back, and reads their embedded "Resources/..." files (values
// with the phone's German locale preferred, layouts, menus) and "Assets/..." files.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;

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
        static readonly Dictionary<string, List<int>> _byName = new Dictionary<string, List<int>>();
        static readonly Dictionary<Assembly, Dictionary<string, XElement>> _values = new Dictionary<Assembly, Dictionary<string, XElement>>();
        static readonly Dictionary<int, XElement> _xml = new Dictionary<int, XElement>();
        static readonly Assembly _android = typeof(ResourceRegistry).Assembly;
        static readonly object _lock = new object();

        // The type names of resource references ("@dimen/x") and of the Resource class's nested classes.
        static readonly Dictionary<string, string> _typeNames = new Dictionary<string, string>
        {
            { "anim", "Animation" }, { "dimen", "Dimension" }, { "bool", "Boolean" }, { "string-array", "Array" }, { "integer-array", "Array" }
        };

        static ResourceRegistry()
        {
            AddIds(_android, typeof(Android.Resource));
        }

        /// <summary>The registered assemblies, the app first.</summary>
        public static IReadOnlyList<Assembly> Assemblies
        {
            get { lock (_lock) return _assemblies.ToList(); }
        }

        /// <summary>Registers an assembly's resources and assets, and those of the assemblies it references.</summary>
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
                    if (referenced != _android && referenced.GetManifestResourceNames().Any(n => n.StartsWith("Resources/") || n.StartsWith("Assets/")))
                        Register(referenced);
                }
            }
        }

        static void AddIds(Assembly assembly, Type resource)
        {
            foreach (var type in resource.GetNestedTypes())
                foreach (var field in type.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.IsLiteral && f.FieldType == typeof(int)))
                {
                    var id = (int)field.GetRawConstantValue();
                    _byId[id] = new Entry { Assembly = assembly, Type = type.Name, Name = field.Name, Id = id };
                    var key = type.Name + "/" + field.Name;
                    if (!_byName.TryGetValue(key, out var ids))
                        _byName[key] = ids = new List<int>();
                    ids.Add(id);
                }
        }

        public static Entry Find(int id)
        {
            lock (_lock)
                return _byId.TryGetValue(id, out var entry) ? entry : null;
        }

        /// <summary>The name of a resource, e.g. "toolbar" for an id; null for an unknown id.</summary>
        public static string GetName(int id) => Find(id)?.Name;

        /// <summary>The class name for a resource type of XML: "dimen" gives "Dimension", "id" gives "Id".</summary>
        public static string TypeName(string type) => _typeNames.TryGetValue(type, out var name) ? name : char.ToUpperInvariant(type[0]) + type.Substring(1);

        /// <summary>
        /// The id of a resource by type ("string", "id", ...) and name; "android" as package looks in
        /// the phone's own resources, any other in the registered assemblies, the preferred one first.
        /// </summary>
        public static int GetId(string type, string name, string package = null, Assembly preferred = null)
        {
            lock (_lock)
            {
                if (!_byName.TryGetValue(TypeName(type) + "/" + name.Replace('.', '_'), out var ids))
                    return 0;
                var found = ids.Select(id => _byId[id]).Where(e => (package == "android") == (e.Assembly == _android)).ToList();
                var entry = found.FirstOrDefault(e => e.Assembly == preferred) ?? found.OrderBy(e => _assemblies.IndexOf(e.Assembly)).FirstOrDefault();
                return entry?.Id ?? 0;
            }
        }

        /// <summary>The id a reference like "@string/x", "@+id/x" or "@android:color/x" names; 0 if none.</summary>
        public static int GetId(string reference, Assembly preferred)
        {
            var match = Regex.Match(reference ?? "", @"^@\+?(?:(\w+):)?([\w-]+)/([\w.]+)$");
            return match.Success ? GetId(match.Groups[2].Value, match.Groups[3].Value, match.Groups[1].Value, preferred) : 0;
        }

        /// <summary>The root element of a layout, menu or other XML file resource, and the assembly it is in.</summary>
        public static (Assembly assembly, XElement element) LoadXml(int id)
        {
            var entry = Find(id) ?? throw new Content.Res.Resources.NotFoundException("Resource ID #0x" + id.ToString("x"));
            lock (_lock)
            {
                if (!_xml.TryGetValue(id, out var element))
                {
                    var folder = entry.Type == "Animation" ? "anim" : entry.Type.ToLowerInvariant();
                    var file = entry.Assembly.GetManifestResourceNames()
                        .Where(n => Regex.IsMatch(n, "^Resources/" + folder + "(-[^/]*)?/" + Regex.Escape(entry.Name) + "\\.xml$"))
                        .OrderBy(n => n.Length).FirstOrDefault()
                        ?? throw new Content.Res.Resources.NotFoundException("No file for " + entry.Type + "/" + entry.Name);
                    using (var stream = entry.Assembly.GetManifestResourceStream(file))
                        _xml[id] = element = XDocument.Load(stream).Root;
                }
                return (entry.Assembly, element);
            }
        }

        public static (Assembly assembly, XElement element) LoadLayout(int id) => LoadXml(id);

        /// <summary>The element of a value resource (string, color, dimen, ...), values-de before values.</summary>
        public static (Assembly assembly, XElement element) GetValue(int id)
        {
            var entry = Find(id) ?? throw new Content.Res.Resources.NotFoundException("Resource ID #0x" + id.ToString("x"));
            lock (_lock)
            {
                if (!_values.TryGetValue(entry.Assembly, out var values))
                    _values[entry.Assembly] = values = LoadValues(entry.Assembly);
                return values.TryGetValue(entry.Type + "/" + entry.Name, out var element)
                    ? (entry.Assembly, element)
                    : throw new Content.Res.Resources.NotFoundException(entry.Type + "/" + entry.Name);
            }
        }

        static Dictionary<string, XElement> LoadValues(Assembly assembly)
        {
            var values = new Dictionary<string, XElement>();
            var files = assembly.GetManifestResourceNames()
                .Select(n => (name: n, match: Regex.Match(n, "^Resources/values((?:-[^/]*)?)/[^/]+\\.xml$")))
                .Where(f => f.match.Success)
                .Select(f => (f.name, rank: Rank(f.match.Groups[1].Value)))
                .Where(f => f.rank > 0).OrderBy(f => f.rank);
            foreach (var (name, _) in files)
                using (var stream = assembly.GetManifestResourceStream(name))
                    foreach (var element in XDocument.Load(stream).Root.Elements())
                    {
                        var type = element.Name.LocalName == "item" ? (string)element.Attribute("type") : element.Name.LocalName;
                        if (type != null && element.Attribute("name") != null)
                            values[TypeName(type) + "/" + ((string)element.Attribute("name")).Replace('.', '_')] = element;
                    }
            return values;
        }

        // Which values folders the German phone reads: qualifiers other than German and API levels are
        // for other phones.
        static int Rank(string qualifiers)
        {
            var parts = qualifiers.Split('-', StringSplitOptions.RemoveEmptyEntries);
            if (parts.Any(p => p != "de" && p != "rDE" && !Regex.IsMatch(p, "^v\\d+$")))
                return 0;
            return parts.Contains("de") ? 2 : 1;
        }

        /// <summary>A string value as the app sees it: references followed, escapes undone.</summary>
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
            var quoted = text.Length > 1 && text[0] == '"' && text[text.Length - 1] == '"';
            if (quoted)
                text = text.Substring(1, text.Length - 2);
            else
                text = Regex.Replace(text.Trim(), "\\s+", " ");
            return Regex.Replace(text, @"\\(u[0-9a-fA-F]{4}|.)", m =>
            {
                var c = m.Groups[1].Value;
                return c.Length == 5 ? ((char)Convert.ToInt32(c.Substring(1), 16)).ToString() : c == "n" ? "\n" : c == "t" ? "\t" : c;
            });
        }

        /// <summary>Formats like Java's String.format: %s, %d, %1$s, %.1f, %%.</summary>
        public static string Format(string format, object[] args)
        {
            var next = 0;
            return Regex.Replace(format, @"%(?:(\d+)\$)?([-+ 0,#]*)(\d+)?(?:\.(\d+))?([sSdfxXcbn%])", m =>
            {
                var conversion = m.Groups[5].Value;
                if (conversion == "%") return "%";
                if (conversion == "n") return "\n";
                var arg = args[m.Groups[1].Success ? int.Parse(m.Groups[1].Value) - 1 : next++];
                var result = conversion == "f" ? Convert.ToDouble(arg).ToString("F" + (m.Groups[4].Success ? m.Groups[4].Value : "6"), CultureInfo.CurrentCulture)
                    : conversion == "x" || conversion == "X" ? Convert.ToInt64(arg).ToString(conversion)
                    : Convert.ToString(arg, CultureInfo.CurrentCulture);
                var width = m.Groups[3].Success ? int.Parse(m.Groups[3].Value) : 0;
                return m.Groups[2].Value.Contains('-') ? result.PadRight(width) : result.PadLeft(width, m.Groups[2].Value.Contains('0') ? '0' : ' ');
            });
        }

        /// <summary>An embedded asset of a registered assembly, e.g. "web/info.html"; null if there is none.</summary>
        public static Stream OpenAsset(string path)
        {
            var name = "Assets/" + path.TrimStart('/');
            foreach (var assembly in Assemblies)
                if (assembly.GetManifestResourceStream(name) is Stream stream)
                    return stream;
            return null;
        }

        /// <summary>The names of the assets and folders directly in an asset folder.</summary>
        public static string[] ListAssets(string path)
        {
            var prefix = ("Assets/" + path.Trim('/') + "/").Replace("//", "/");
            return Assemblies.SelectMany(a => a.GetManifestResourceNames())
                .Where(n => n.StartsWith(prefix)).Select(n => n.Substring(prefix.Length).Split('/')[0])
                .Distinct().OrderBy(n => n, StringComparer.Ordinal).ToArray();
        }
    }

    /// <summary>The attributes of one element of a layout file.</summary>
    public class LayoutAttributes : Java.Lang.Object, Util.IAttributeSet
    {
        readonly XAttribute[] _attributes;

        public LayoutAttributes(XElement element, Assembly assembly)
        {
            _attributes = element.Attributes().Where(a => !a.IsNamespaceDeclaration).ToArray();
            Assembly = assembly;
        }

        /// <summary>The assembly the layout came from; its resources come first.</summary>
        public Assembly Assembly { get; }

        public int AttributeCount => _attributes.Length;

        public string GetAttributeName(int index) => _attributes[index].Name.LocalName;

        public string GetAttributeValue(int index) => _attributes[index].Value;

        public string GetAttributeValue(string namespaceUri, string name) =>
            _attributes.FirstOrDefault(a => a.Name.LocalName == name && (namespaceUri == null || a.Name.NamespaceName == namespaceUri))?.Value;

        public int GetAttributeResourceValue(string namespaceUri, string attribute, int defaultValue)
        {
            var id = ResourceRegistry.GetId(GetAttributeValue(namespaceUri, attribute), Assembly);
            return id == 0 ? defaultValue : id;
        }

        public string Get(string name) => GetAttributeValue(null, name);

        /// <summary>The id an attribute names, View.NoId if it names none.</summary>
        public int Id(string name) => GetAttributeResourceValue(null, name, -1);

        /// <summary>A text attribute: "@string/x" read from the resources, any other text as it is.</summary>
        public string Text(string name)
        {
            var value = Get(name);
            return value == null ? null : ResourceRegistry.StringValue(value, Assembly);
        }

        /// <summary>A size attribute in pixels: match_parent is -1, wrap_content -2.</summary>
        public int Size(string name, int defaultValue = -2)
        {
            var value = Get(name);
            if (value == null) return defaultValue;
            if (value == "match_parent" || value == "fill_parent") return -1;
            if (value == "wrap_content") return -2;
            var id = ResourceRegistry.GetId(value, Assembly);
            if (id != 0) return Content.Res.Resources.System.GetDimensionPixelSize(id);
            return (int)Math.Round(Content.Res.Resources.System.ParseDimension(value));
        }

        public int Int(string name, int defaultValue) => int.TryParse(Get(name), out var value) ? value : defaultValue;
    }
}
