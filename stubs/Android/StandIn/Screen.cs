// Part of the Android stand-in: the phone's text screen. Render turns a view tree into lines, one for
// each visible view that has an id or shows something: the id's resource name (or the view's type),
// then what it shows - "text", [typed text], [x]/[ ] for check boxes, (x)/( ) for radio buttons,
// progress/max, the image, the tabs, the bottom navigation's items (* marks the selected one), a web
// page's text and numbered links - and "(disabled)"/"alpha=" where that applies. Children are
// indented under their parent's line. The finders do the typed commands' touches on the visible
// views; each returns null when done, else why it could not be done.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.Views;
using Android.Views.InputMethods;
using Android.Webkit;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.ViewPager.Widget;
using Com.Airbnb.Lottie;
using Google.Android.Material.Navigation;
using Google.Android.Material.Tabs;

namespace Android.StandIn
{
    public static class Screen
    {
        public static List<string> Render(View root)
        {
            var lines = new List<string>();
            Walk(root, 0, (view, depth) =>
            {
                var line = Describe(view);
                if (line == null)
                    return false;
                var indent = new string(' ', 2 * depth);
                lines.Add(indent + line);
                if (view is WebView web)
                {
                    lines.AddRange(web.Lines.Select(text => indent + "  " + text));
                    lines.AddRange(web.Links.Select((link, i) => indent + "  link " + (i + 1) + " \"" + link.text + "\" -> " + link.url));
                }
                return true;
            });
            return lines;
        }

        /// <summary>Visits the shown views in screen order; visit says whether the view took a line (children then go deeper).</summary>
        static void Walk(View view, int depth, Func<View, int, bool> visit)
        {
            if (view.Visibility != ViewStates.Visible || view.Alpha <= 0)
                return;
            if (visit(view, depth))
                depth++;
            if (view is ViewGroup group)
                for (var i = 0; i < group.ChildCount; i++)
                    if (!(group is ViewPager pager) || pager.IsShownPage(group.GetChildAt(i)))
                        Walk(group.GetChildAt(i), depth, visit);
        }

        static List<View> Shown(View root)
        {
            var views = new List<View>();
            Walk(root, 0, (view, depth) => { views.Add(view); return false; });
            return views;
        }

        /// <summary>The name of a view's id as the commands use it; null for none or for the phone's own ids.</summary>
        public static string Name(View view)
        {
            var entry = view.Id == View.NoId ? null : ResourceRegistry.Find(view.Id);
            return entry == null || entry.Assembly == typeof(Screen).Assembly ? null : entry.Name;
        }

        static string Describe(View view)
        {
            var name = Name(view);
            string details = null;
            switch (view)
            {
                case TabLayout.TabView tab:
                    return "tab " + (tab.Tab.Position + 1) + (tab.Tab.IsSelected ? "*" : "") + (tab.Tab.CustomView == null ? " " + Quote(tab.Tab.Text) : "");
                case NavigationBarView navigation:
                    var items = Enumerable.Range(0, navigation.Menu.Size()).Select(navigation.Menu.GetItem).Where(item => item.IsVisible);
                    details = string.Join(" | ", items.Select(item => ResourceRegistry.GetName(item.ItemId) + (item.IsChecked ? "*" : "") + " " + Quote(item.Title)));
                    break;
                case CompoundButton button:
                    details = (button is RadioButton ? (button.Checked ? "(x)" : "( )") : (button.Checked ? "[x]" : "[ ]")) + " " + Quote(button.Text);
                    break;
                case EditText edit:
                    details = "[" + edit.Text + "]" + (edit.Text.Length == 0 && !string.IsNullOrEmpty(edit.Hint) ? " (" + edit.Hint + ")" : "");
                    break;
                case TextView text:
                    var lines = text.Text.Split('\n');
                    details = text.Text.Length == 0 ? null : Quote(string.Join("\n", lines.Take(text.MaxLines)) + (lines.Length > text.MaxLines ? " ..." : ""));
                    break;
                case SeekBar seekBar:
                    details = seekBar.Progress + "/" + seekBar.Max;
                    break;
                case LottieAnimationView lottie:
                    details = lottie.AnimationName == null ? null : "animation=" + lottie.AnimationName + (lottie.IsAnimating ? " playing" : "");
                    break;
                case ImageView image:
                    details = image.ImageResource == 0 ? null : "image=" + ResourceRegistry.GetName(image.ImageResource);
                    break;
                case Toolbar toolbar:
                    details = toolbar.Title == null ? null : Quote(toolbar.Title);
                    break;
                case ViewPager pager:
                    details = pager.Adapter == null || pager.Adapter.Count == 0 ? null : "page " + (pager.CurrentItem + 1) + "/" + pager.Adapter.Count;
                    break;
                case WebView web:
                    details = web.Url;
                    break;
            }
            if (name == null && details == null)
                return null;
            var line = name ?? view.GetType().Name;
            if (details != null)
                line += " " + details;
            if (!view.Enabled)
                line += " (disabled)";
            if (view.Alpha < 1)
                line += " alpha=" + view.Alpha.ToString("0.##", CultureInfo.InvariantCulture);
            return line;
        }

        static string Quote(string text) => "\"" + (text ?? "").Replace("\n", " | ") + "\"";

        /// <summary>The n-th (from 1) shown view whose id has the name, in screen order.</summary>
        public static View Find(View root, string name, int n = 1) =>
            Shown(root).Where(view => Name(view) == name).Skip(n - 1).FirstOrDefault();

        static string NotFound(string name, int n) => "Nicht auf dem Bildschirm: " + name + (n > 1 ? " " + n : "");

        /// <summary>
        /// Taps a view: the view, or the nearest of its parents that takes clicks, is clicked;
        /// "link" taps the n-th link of the shown web pages.
        /// </summary>
        public static string Tap(View root, string name, int n = 1)
        {
            if (name == "link")
            {
                var link = Shown(root).OfType<WebView>().SelectMany(web => web.Links.Select((_, i) => (web, i))).Skip(n - 1).FirstOrDefault();
                if (link.web == null)
                    return NotFound(name, n);
                link.web.TapLink(link.i + 1);
                return null;
            }
            for (var view = Find(root, name, n); view != null; view = view.Parent as View)
            {
                if (!view.Enabled)
                    return name + " ist deaktiviert";
                if (view.PerformClick())
                    return null;
            }
            return Find(root, name, n) == null ? NotFound(name, n) : name + " nimmt kein Tippen an";
        }

        /// <summary>Types a text into an edit text, in place of what it held.</summary>
        public static string Type(View root, string name, string text, int n = 1)
        {
            if (!(Find(root, name, n) is EditText edit))
                return NotFound(name, n);
            if (!edit.Enabled)
                return name + " ist deaktiviert";
            edit.Text = text;
            return null;
        }

        /// <summary>Presses the keyboard's Done key in an edit text.</summary>
        public static string Done(View root, string name, int n = 1)
        {
            if (!(Find(root, name, n) is TextView text))
                return NotFound(name, n);
            text.OnEditorAction(ImeAction.Done);
            return null;
        }

        /// <summary>Drags a seek bar to a value and lets go.</summary>
        public static string Seek(View root, string name, int value, int n = 1)
        {
            if (!(Find(root, name, n) is SeekBar seekBar))
                return NotFound(name, n);
            if (!seekBar.Enabled)
                return name + " ist deaktiviert";
            seekBar.Seek(value);
            return null;
        }

        /// <summary>Taps an item of the shown bottom navigation by its id's name.</summary>
        public static string Navigate(View root, string item)
        {
            foreach (var navigation in Shown(root).OfType<NavigationBarView>())
                for (var i = 0; i < navigation.Menu.Size(); i++)
                    if (navigation.Menu.GetItem(i) is IMenuItem menuItem && menuItem.IsVisible && ResourceRegistry.GetName(menuItem.ItemId) == item)
                    {
                        navigation.Select(menuItem);
                        return null;
                    }
            return NotFound(item, 1);
        }

        /// <summary>Taps the n-th (from 1) tab of the first shown tab layout.</summary>
        public static string SelectTab(View root, int n)
        {
            var tab = Shown(root).OfType<TabLayout>().FirstOrDefault()?.GetTabAt(n - 1);
            if (tab == null)
                return NotFound("tab", n);
            tab.Select();
            return null;
        }

        /// <summary>Swipes the first shown view pager to its n-th (from 1) page.</summary>
        public static string Page(View root, int n)
        {
            var pager = Shown(root).OfType<ViewPager>().FirstOrDefault();
            if (pager?.Adapter == null || n < 1 || n > pager.Adapter.Count)
                return NotFound("page", n);
            pager.SetCurrentItem(n - 1, true);
            return null;
        }
    }
}
