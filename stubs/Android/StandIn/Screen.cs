// Part of the Android stand-in: the phone's text screen and its touches.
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

        // Visits the shown views in screen order; visit says whether the view took a line.
        static void Walk(View view, int depth, Func<View, int, bool> visit)
        {
            // A view with alpha 0 is left out here, both from the screen and from taps. On Android
            // it keeps its space and still takes touches.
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

        // The name of a view's id as the commands use it; null for none or for the phone's own ids.
        static string Name(View view)
        {
            var entry = view.Id == View.NoId ? null : ResourceRegistry.Find(view.Id);
            return entry == null || entry.Assembly == typeof(Screen).Assembly ? null : entry.Name;
        }

        static string Describe(View view)
        {
            string details = null;
            switch (view)
            {
                case TabLayout.TabView tab:
                    return "tab " + (tab.Tab.Position + 1) + (tab.Tab.IsSelected ? "*" : "") + (tab.Tab.CustomView == null ? " " + Quote(tab.Tab.Text) : "");
                case NavigationBarView navigation:
                    var items = Enumerable.Range(0, navigation.Menu.Size()).Select(navigation.Menu.GetItem).Where(item => item.IsVisible);
                    details = string.Join(" | ", items.Select(item => ResourceRegistry.GetName(item.ItemId) + (item.IsChecked ? "* " : " ") + Quote(item.Title)));
                    break;
                case CompoundButton button:
                    details = (button is RadioButton ? (button.Checked ? "(x) " : "( ) ") : (button.Checked ? "[x] " : "[ ] ")) + Quote(button.Text);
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
            var name = Name(view);
            if (name == null && details == null)
                return null;
            return (name ?? view.GetType().Name) + (details != null ? " " + details : "") + (view.Enabled ? "" : " (disabled)")
                + (view.Alpha < 1 ? " alpha=" + view.Alpha.ToString("0.##", CultureInfo.InvariantCulture) : "");
        }

        static string Quote(string text) => "\"" + (text ?? "").Replace("\n", " | ") + "\"";

        // Finds the n-th (from 1) shown view of that id name and acts on it if it is a T.
        static string Act<T>(View root, string name, int n, Func<T, string> act) where T : View
        {
            var view = Shown(root).Where(v => Name(v) == name).Skip(n - 1).FirstOrDefault();
            return view is T target ? (target.Enabled ? act(target) : name + " ist deaktiviert") : "Nicht auf dem Bildschirm: " + name + (n > 1 ? " " + n : "");
        }

        // Taps a view, or the nearest parent that takes clicks; "link" taps the n-th link of the shown web pages.
        public static string Tap(View root, string name, int n = 1)
        {
            var link = Shown(root).OfType<WebView>().SelectMany(web => web.Links.Select((_, i) => (web, i))).Skip(n - 1).FirstOrDefault();
            if (name == "link" && link.web != null)
            {
                link.web.TapLink(link.i + 1);
                return null;
            }
            return Act<View>(root, name, n, view =>
            {
                for (; view != null && view.Enabled; view = view.Parent as View)
                    if (view.PerformClick())
                        return null;
                return name + " nimmt kein Tippen an";
            });
        }

        public static string Type(View root, string name, string text, int n = 1) => Act<EditText>(root, name, n, edit =>
        {
            edit.Text = text;
            return null;
        });

        public static string Done(View root, string name, int n = 1) => Act<TextView>(root, name, n, text =>
        {
            text.OnEditorAction(ImeAction.Done);
            return null;
        });

        public static string Seek(View root, string name, int value, int n = 1) => Act<SeekBar>(root, name, n, seekBar =>
        {
            seekBar.Seek(value);
            return null;
        });

        public static string Navigate(View root, string item)
        {
            var navigation = Shown(root).OfType<NavigationBarView>().FirstOrDefault();
            var menuItem = navigation == null ? null : Enumerable.Range(0, navigation.Menu.Size()).Select(navigation.Menu.GetItem)
                .FirstOrDefault(i => i.IsVisible && ResourceRegistry.GetName(i.ItemId) == item);
            if (menuItem == null)
                return "Nicht auf dem Bildschirm: " + item;
            navigation.Select(menuItem);
            return null;
        }

        public static string SelectTab(View root, int n)
        {
            var tab = Shown(root).OfType<TabLayout>().FirstOrDefault()?.GetTabAt(n - 1);
            tab?.Select();
            return tab == null ? "Nicht auf dem Bildschirm: tab " + n : null;
        }

        public static string Page(View root, int n)
        {
            var pager = Shown(root).OfType<ViewPager>().FirstOrDefault();
            if (pager?.Adapter == null || n < 1 || n > pager.Adapter.Count)
                return "Nicht auf dem Bildschirm: page " + n;
            pager.SetCurrentItem(n - 1, true);
            return null;
        }
    }
}
