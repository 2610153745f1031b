// Part of the Android stand-in: menus and the menu inflater.
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.StandIn;

namespace Android.Views
{
    public enum SoftInput { AdjustPan = 32 }

    public interface IMenuItem
    {
        int ItemId { get; }
        string Title { get; }
        bool IsVisible { get; }
        bool IsEnabled { get; }
        bool IsChecked { get; }
        IMenuItem SetVisible(bool visible);
        IMenuItem SetEnabled(bool enabled);
        IMenuItem SetChecked(bool isChecked);
    }

    public interface IMenu
    {
        IMenuItem Add(int groupId, int itemId, int order, string title);
        IMenuItem GetItem(int index);
        int Size();
        void Clear();
    }

    public class MenuItem : Java.Lang.Object, IMenuItem
    {
        public MenuItem(int groupId, int itemId, int order, string title)
        {
            ItemId = itemId;
            Title = title;
        }

        public int ItemId { get; }
        public string Title { get; }
        public bool IsVisible { get; private set; } = true;
        public bool IsEnabled { get; private set; } = true;
        public bool IsChecked { get; private set; }

        public IMenuItem SetVisible(bool visible) { IsVisible = visible; return this; }
        public IMenuItem SetEnabled(bool enabled) { IsEnabled = enabled; return this; }
        public IMenuItem SetChecked(bool isChecked) { IsChecked = isChecked; return this; }

        // The id's resource name ("home"), by which the phone's commands name the item.
        public string Name => ResourceRegistry.GetName(ItemId);
    }

    public class Menu : Java.Lang.Object, IMenu
    {
        readonly List<MenuItem> _items = new List<MenuItem>();

        public Menu(Context context) { }

        /// <summary>
        /// The groupId and order are dropped in this stub, so items stay in the order they were
        /// added; Android keeps both and sorts items by order.
        /// </summary>
        public IMenuItem Add(int groupId, int itemId, int order, string title)
        {
            var item = new MenuItem(groupId, itemId, order, title);
            _items.Add(item);
            return item;
        }

        public IMenuItem GetItem(int index) => _items[index];

        public int Size() => _items.Count;

        public void Clear() => _items.Clear();
    }

    public class MenuInflater : Java.Lang.Object
    {
        public MenuInflater(Context context) { }

        public void Inflate(int menuRes, IMenu menu)
        {
            var (assembly, element) = ResourceRegistry.LoadXml(menuRes);
            // Items inside a submenu are added to the same flat menu here, unlike Android, which
            // builds a submenu for them.
            foreach (var item in element.Descendants().Where(e => e.Name.LocalName == "item"))
            {
                var attrs = new LayoutAttributes(item, assembly);
                menu.Add(0, attrs.Id("id"), 0, attrs.Text("title"))
                    .SetVisible(attrs.Get("visible") != "false").SetEnabled(attrs.Get("enabled") != "false").SetChecked(attrs.Get("checked") == "true");
            }
        }
    }
}
