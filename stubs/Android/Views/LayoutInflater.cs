// Part of the Android stand-in: the layout inflater.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.StandIn;
using Android.Util;

namespace Android.Views
{
    public class LayoutInflater : Java.Lang.Object
    {
        // Hears of each view the inflater makes, once its children are in it.
        public interface IViewCreatedListener
        {
            void OnViewCreated(View view, IAttributeSet attrs);
        }

        // The hook of the binding engine: it reads MvxBind and the like from the attributes.
        public static IViewCreatedListener ViewCreatedListener { get; set; }

        static readonly Dictionary<string, Type> _viewTypes = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
        static int _scannedAssemblies;
        readonly Context _context;

        public LayoutInflater(Context context) { _context = context; }

        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var context = _context ?? root?.Context ?? Application.Context;
            var (assembly, element) = ResourceRegistry.LoadXml(resource);
            // A merge root is inflated into root here even when attachToRoot is false, and a null
            // root is not checked first; Android throws an InflateException in both cases.
            if (element.Name.LocalName == "merge")
            {
                InflateChildren(element, root, context, assembly);
                return root;
            }
            var attrs = new LayoutAttributes(element, assembly);
            var view = CreateView(element, attrs, context, assembly);
            if (root != null)
            {
                var layoutParams = root.GenerateLayoutParams(attrs);
                if (attachToRoot)
                {
                    root.AddView(view, layoutParams);
                    return root;
                }
                view.LayoutParameters = layoutParams;
            }
            return view;
        }

        View CreateView(XElement element, LayoutAttributes attrs, Context context, Assembly assembly)
        {
            // An unknown tag becomes a FrameLayout, or a plain View if it has no children, in this
            // stub; Android throws an InflateException for a view class it cannot find.
            var type = FindViewType(element.Name.LocalName) ?? (element.HasElements ? typeof(Widget.FrameLayout) : typeof(View));
            // The (Context, IAttributeSet) constructor, or one with more (style) arguments given 0.
            var constructor = type.GetConstructors().Select(c => (c, p: c.GetParameters()))
                .Where(c => c.p.Length >= 2 && c.p[0].ParameterType == typeof(Context) && c.p[1].ParameterType == typeof(IAttributeSet) && c.p.Skip(2).All(p => p.ParameterType == typeof(int)))
                .OrderBy(c => c.p.Length).First();
            View view;
            try
            {
                view = (View)constructor.c.Invoke(new object[] { context, attrs }.Concat(constructor.p.Skip(2).Select(p => (object)0)).ToArray());
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
            if (view is ViewGroup group)
                InflateChildren(element, group, context, assembly);
            ViewCreatedListener?.OnViewCreated(view, attrs);
            return view;
        }

        void InflateChildren(XElement element, ViewGroup parent, Context context, Assembly assembly)
        {
            foreach (var child in element.Elements())
            {
                var attrs = new LayoutAttributes(child, assembly);
                switch (child.Name.LocalName)
                {
                    // The tag is skipped here, so no view takes focus; Android requests focus for
                    // the parent view.
                    case "requestFocus":
                        break;
                    case "include":
                        var layout = attrs.GetAttributeResourceValue(null, "layout", 0);
                        var included = ResourceRegistry.LoadXml(layout);
                        if (included.element.Name.LocalName == "merge")
                        {
                            InflateChildren(included.element, parent, context, included.assembly);
                            break;
                        }
                        // Only the include's id and layout attributes are applied to the included
                        // view in this stub; Android also applies an android:visibility set on the
                        // include.
                        var includedAttrs = new LayoutAttributes(included.element, included.assembly);
                        var includedView = CreateView(included.element, includedAttrs, context, included.assembly);
                        if (attrs.Get("id") != null)
                            includedView.Id = attrs.Id("id");
                        parent.AddView(includedView, parent.GenerateLayoutParams(attrs.Get("layout_width") != null ? attrs : includedAttrs));
                        break;
                    default:
                        var view = CreateView(child, attrs, context, assembly);
                        parent.AddView(view, parent.GenerateLayoutParams(attrs));
                        break;
                }
            }
        }

        // "TextView" is Android.Widget.TextView; "androidx.recyclerview.widget.RecyclerView" and
        // "com.google.android.material.tabs.TabLayout" are found by their full .NET name in any case,
        // an app's view by its [Register] name or full class name; an unknown tag is a frame.
        static Type FindViewType(string tag)
        {
            lock (_viewTypes)
            {
                var names = tag.Contains('.')
                    ? new[] { tag, tag.StartsWith("com.") ? tag.Substring(4) : tag }
                    : new[] { "Android.Widget." + tag, "Android.Views." + tag, "Android.Webkit." + tag };
                foreach (var pass in new[] { 0, 1 })
                {
                    foreach (var name in names)
                        if (_viewTypes.TryGetValue(name, out var type))
                            return type;
                    var assemblies = AppDomain.CurrentDomain.GetAssemblies();
                    if (assemblies.Length == _scannedAssemblies)
                        return null;
                    _scannedAssemblies = assemblies.Length;
                    foreach (var assembly in assemblies)
                    {
                        Type[] types;
                        try { types = assembly.GetTypes(); }
                        catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                        foreach (var type in types.Where(t => typeof(View).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition))
                        {
                            _viewTypes[type.FullName] = type;
                            if (type.GetCustomAttribute<Runtime.RegisterAttribute>(false) is Runtime.RegisterAttribute register)
                                _viewTypes[register.Name.Replace('/', '.')] = type;
                        }
                    }
                }
                return null;
            }
        }
    }
}
