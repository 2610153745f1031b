// Part of the Android stand-in: the typed commands and the text screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Android.Views;
using AndroidX.AppCompat.App;

namespace Android.StandIn
{
    public partial class Phone
    {
        public void Run(TextReader input, TextWriter output)
        {
            output.Write(Screen());
            string line;
            while ((line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                if (line == "quit")
                    break;
                output.WriteLine("> " + line);
                output.Write(Command(line));
                output.Flush();
            }
        }

        // Runs one command, lets the phone settle, and gives the screen (after any message of the command).
        public string Command(string line)
        {
            string message;
            try
            {
                message = null;
                OnPhone(() => message = Execute(line.Trim()));
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                message = "Fehler: " + e.GetType().Name + ": " + e.Message;
            }
            return (message != null ? message + "\n" : "") + Screen();
        }

        string Execute(string line)
        {
            var parts = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            var arg = parts.Length > 1 ? parts[1] : null;
            var top = TopActivity;
            var dialog = OpenDialogs.LastOrDefault();
            switch (parts[0])
            {
                case "screen":
                    return null;
                case "tap":
                    if (arg == null) return "tap <id> [n]";
                    var button = dialog?.Buttons.FirstOrDefault(b => b.label == line.Substring(4) || "button" + -b.which == arg).tap;
                    if (button != null)
                    {
                        button();
                        return null;
                    }
                    return Front == null ? NoApp : Android.StandIn.Screen.Tap(Front, arg, parts.Length > 2 ? Number(parts[2]) : 1);
                case "type":
                    if (arg == null) return "type <id> [text]";
                    return Front == null ? NoApp : Android.StandIn.Screen.Type(Front, arg, parts.Length > 2 ? parts[2] : "");
                case "done":
                    if (arg == null) return "done <id>";
                    return Front == null ? NoApp : Android.StandIn.Screen.Done(Front, arg);
                case "seek":
                    if (parts.Length < 3 || !int.TryParse(parts[2], out var progress)) return "seek <id> <wert>";
                    return Front == null ? NoApp : Android.StandIn.Screen.Seek(Front, arg, progress);
                case "nav":
                    if (arg == null) return "nav <item>";
                    return Front == null ? NoApp : Android.StandIn.Screen.Navigate(Front, arg);
                case "menu":
                    var menuItem = top?.OptionsMenu is Menu menu ? Items(menu).FirstOrDefault(i => i.IsVisible && (i.Name == arg || i.Title == line.Substring(5))) : null;
                    if (menuItem == null) return "Kein Menüpunkt " + arg;
                    if (menuItem.IsEnabled)
                        top.MenuItemSelected(menuItem);
                    return null;
                case "up":
                    if (!(top is AppCompatActivity compat) || compat.ActionBarIfAny?.HomeAsUp != true) return "Kein Pfeil nach oben";
                    compat.MenuItemSelected(new MenuItem(0, Android.Resource.Id.Home, 0, "Nach oben"));
                    return null;
                case "back":
                    if (Chooser != null)
                        CloseChooser();
                    else if (dialog != null)
                        dialog.Cancel();
                    else
                        top?.OnBackPressed();
                    return null;
                case "cancel":
                    if (Chooser != null)
                        CloseChooser();
                    else if (dialog != null)
                        dialog.Cancel();
                    else
                        return "Kein Dialog";
                    return null;
                case "tab":
                    return Front == null ? NoApp : Android.StandIn.Screen.SelectTab(Front, Number(arg));
                case "page":
                    return Front == null ? NoApp : Android.StandIn.Screen.Page(Front, Number(arg));
                case "date":
                    if (!(dialog is DatePickerDialog datePicker)) return "Kein Datumsdialog";
                    if (!DateTime.TryParseExact(arg, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date)) return "date <jjjj-mm-tt>";
                    return datePicker.Pick(date) ? null : "Datum nicht wählbar: " + arg;
                case "time":
                    if (!(dialog is TimePickerDialog timePicker)) return "Kein Uhrzeitdialog";
                    if (!TimeSpan.TryParseExact(arg, "h\\:mm", CultureInfo.InvariantCulture, out var time) || time.TotalHours >= 24) return "time <hh:mm>";
                    timePicker.Pick(time.Hours, time.Minutes);
                    return null;
                case "finger":
                    return Finger(arg) ? null : FingerprintScanRunning ? "finger ok|bad|cancel" : "Kein Fingerabdruck erwartet";
                case "clock":
                    if (arg == null || !arg.StartsWith("+") || !int.TryParse(arg.Substring(1), out var minutes)) return "clock +<minuten>";
                    AdvanceClock(TimeSpan.FromMinutes(minutes));
                    return null;
                case "notifications":
                    return string.Join("\n", DescribeNotifications());
                case "open":
                    return OpenNotification(Number(arg), parts.Length > 2 ? parts[2] : null) ? null : "Keine Benachrichtigung " + line.Substring(5);
                case "push":
                    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Skip(1);
                    Push(string.Join(" ", words.Where(w => !w.Contains('='))), words.Where(w => w.Contains('=')).ToDictionary(w => w.Split('=')[0], w => w.Split('=', 2)[1]));
                    return null;
                default:
                    return "Unbekannter Befehl: " + parts[0];
            }
        }

        static int Number(string text) => int.TryParse(text, out var number) ? number : 0;

        static IEnumerable<MenuItem> Items(IMenu menu) => Enumerable.Range(0, menu.Size()).Select(i => menu.GetItem(i)).OfType<MenuItem>();


        const string NoApp = "Keine App auf dem Bildschirm";

        View Front => OpenDialogs.LastOrDefault()?.ContentView ?? TopActivity?.ContentView;

        // The phone's screen as text; first the screens of activities that were on top only in between.
        public string Screen()
        {
            var screen = new StringBuilder(string.Concat(_passedScreens));
            _passedScreens.Clear();
            _unshown = null;
            var top = TopActivity;
            if (top == null)
                screen.AppendLine(_started ? "Die App ist geschlossen." : "Keine App gestartet.");
            else
                screen.Append(ActivityScreen(top));
            foreach (var dialog in OpenDialogs)
            {
                screen.AppendLine("Dialog");
                if (dialog.Describe() is string description)
                    screen.AppendLine("  " + description);
                RenderViews(dialog.ContentView, screen);
                if (dialog.Buttons.Count > 0)
                    screen.AppendLine("  " + string.Join(" ", dialog.Buttons.Select(b => "[" + b.label + "]")));
            }
            if (Chooser != null)
                screen.AppendLine(DescribeChooser(Chooser));
            if (_powerManager.ScreenLocksHeld > 0)
                screen.AppendLine("Bildschirm bleibt an");
            if (AudioPlaying != null)
                screen.AppendLine("Ton spielt: " + AudioPlaying);
            foreach (var toast in TakeToasts())
                screen.AppendLine("Hinweis: " + toast);
            return screen.ToString();
        }

        static string ActivityScreen(Activity activity)
        {
            var screen = new StringBuilder("[" + activity.GetType().Name + "]\n");
            // A toolbar shows its title among the views; the window's own bar gets a line.
            if (activity is AppCompatActivity compat && compat.ActionBarIfAny is ActionBar bar && (bar.Toolbar == null || bar.HomeAsUp))
                screen.AppendLine(bar.Toolbar == null ? (bar.HomeAsUp ? "← " : "") + "Titel: " + bar.Title : "← nach oben");
            RenderViews(activity.ContentView, screen);
            if (activity.OptionsMenu is Menu menu && Items(menu).Any(i => i.IsVisible))
                screen.AppendLine("Menü: " + string.Join(", ", Items(menu).Where(i => i.IsVisible).Select(i => i.Title + (i.Name != null ? " (" + i.Name + ")" : ""))));
            return screen.ToString();
        }

        static string DescribeChooser(Intent chooser)
        {
            var shared = chooser.Extras.Values.TryGetValue(Intent.ExtraIntent, out var target) ? target as Intent : null;
            var text = new StringBuilder("Teilen: " + chooser.Extras.GetString(Intent.ExtraTitle));
            if (shared != null)
            {
                text.Append(" – " + shared.Type);
                if (shared.Data != null)
                    text.Append(" " + shared.Data);
                foreach (var extra in shared.Extras.Values)
                    text.Append("\n  " + extra.Key.Substring(extra.Key.LastIndexOf('.') + 1) + ": "
                        + (extra.Value is string[] values ? string.Join(", ", values) : extra.Value));
            }
            return text.ToString();
        }

        static void RenderViews(View root, StringBuilder screen)
        {
            foreach (var line in Android.StandIn.Screen.Render(root))
                screen.AppendLine("  " + line);
        }
    }
}
