// Part of the Android stand-in: menus (the options menu, the bottom navigation) and the menu
// inflater that reads "Resources/menu/<name>.xml".
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.StandIn;

namespace Android.Views
{
    [Flags]
    public enum SoftInput { StateUnspecified = 0, AdjustResize = 16, AdjustPan = 32, AdjustNothing = 48 }

    public interface IMenuItem
    {
        int ItemId { get; }
        int GroupId { get; }
        int Order { get; }
        string Title { get; }
        bool IsVisible { get; }
        bool IsEnabled { get; }
        bool IsChecked { get; }
        IMenuItem SetTitle(string title);
        IMenuItem SetVisible(bool visible);
        IMenuItem SetEnabled(bool enabled);
        IMenuItem SetChecked(bool isChecked);
    }

    public interface IMenu
    {
        IMenuItem Add(int groupId, int itemId, int order, string title);
        IMenuItem FindItem(int id);
        IMenuItem GetItem(int index);
        int Size();
        void RemoveItem(int id);
        void Clear();
    }

    public class MenuItem : Java.Lang.Object, IMenuItem
    {
        public MenuItem(int groupId, int itemId, int order, string title)
        {
            GroupId = groupId; ItemId = itemId; Order = order; Title = title;
        }

        public int ItemId { get; }
        public int GroupId { get; }
        public int Order { get; }
        public string Title { get; private set; }
        public bool IsVisible { get; private set; } = true;
        public bool IsEnabled { get; private set; } = true;
        public bool IsChecked { get; private set; }

        public IMenuItem SetTitle(string title) { Title = title; return this; }
        public IMenuItem SetVisible(bool visible) { IsVisible = visible; return this; }
        public IMenuItem SetEnabled(bool enabled) { IsEnabled = enabled; return this; }
        public IMenuItem SetChecked(bool isChecked) { IsChecked = isChecked; return this; }

        /// <summary>The id's resource name ("home"), by which the phone's commands name the item.</summary>
        public string Name => ResourceRegistry.GetName(ItemId);
    }

    public class Menu : Java.Lang.Object, IMenu
    {
        readonly List<MenuItem> _items = new List<MenuItem>();

        public Menu(Context context) { Context = context; }

        public Context Context { get; }

        /// <summary>The items in their order.</summary>
        public IReadOnlyList<MenuItem> Items => _items;

        public IMenuItem Add(int groupId, int itemId, int order, string title)
        {
            var item = new MenuItem(groupId, itemId, order, title);
            _items.Insert(_items.Count(i => i.Order <= order), item);
            return item;
        }

        public IMenuItem FindItem(int id) => _items.FirstOrDefault(i => i.ItemId == id);

        public IMenuItem GetItem(int index) => _items[index];

        public int Size() => _items.Count;

        public void RemoveItem(int id) => _items.RemoveAll(i => i.ItemId == id);

        public void Clear() => _items.Clear();
    }

    public class MenuInflater : Java.Lang.Object
    {
        public MenuInflater(Context context) { Context = context; }

        public Context Context { get; }

        public void Inflate(int menuRes, IMenu menu)
        {
            var (assembly, element) = ResourceRegistry.LoadXml(menuRes);
            foreach (var item in element.Descendants().Where(e => e.Name.LocalName == "item"))
            {
                var attrs = new LayoutAttributes(item, assembly);
                menu.Add(0, attrs.Id("id"), attrs.Int("orderInCategory", 0), attrs.Text("title"))
                    .SetVisible(attrs.Get("visible") != "false").SetEnabled(attrs.Get("enabled") != "false").SetChecked(attrs.Get("checked") == "true");
            }
        }
    }
}
