// Part of the MvvmCross replacement: the bindable recycler view and its adapter.
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using Android.Content;
using Android.Util;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V7.RecyclerView.ItemTemplates;
using MvvmCross.Platform.Core;
using AndroidRecyclerView = AndroidX.RecyclerView.Widget.RecyclerView;

namespace MvvmCross.Droid.Support.V7.RecyclerView
{
    public interface IMvxRecyclerAdapter
    {
        IEnumerable ItemsSource { get; set; }

        IMvxTemplateSelector ItemTemplateSelector { get; set; }

        ICommand ItemClick { get; set; }

        object GetItem(int viewPosition);
    }

    public class MvxRecyclerView : AndroidRecyclerView
    {
        public MvxRecyclerView(Context context, IAttributeSet attrs) : base(context, attrs, 0)
        {
            var itemTemplateId = attrs?.GetAttributeResourceValue(null, "MvxItemTemplate", 0) ?? 0;
            SetAdapter(new MvxRecyclerAdapter(MvxAndroidBindingContextHelpers.Current())
            {
                ItemTemplateSelector = new MvxDefaultTemplateSelector(itemTemplateId)
            });
        }

        // A new adapter takes over the items, template and clicks of the one before.
        public override void SetAdapter(Adapter adapter)
        {
            if (GetAdapter() is IMvxRecyclerAdapter existing && adapter is IMvxRecyclerAdapter replacement && existing != replacement)
            {
                replacement.ItemTemplateSelector = existing.ItemTemplateSelector;
                replacement.ItemClick = existing.ItemClick;
                replacement.ItemsSource = existing.ItemsSource;
                existing.ItemsSource = null;
            }
            base.SetAdapter(adapter);
        }

        public new IMvxRecyclerAdapter Adapter
        {
            get => GetAdapter() as IMvxRecyclerAdapter;
            set => SetAdapter((Adapter)value);
        }

        public IEnumerable ItemsSource
        {
            get => Adapter?.ItemsSource;
            set => Adapter.ItemsSource = value;
        }

        public int ItemTemplateId
        {
            get => Adapter?.ItemTemplateSelector?.ItemTemplateId ?? 0;
            set => Adapter.ItemTemplateSelector = new MvxDefaultTemplateSelector(value);
        }

        public IMvxTemplateSelector ItemTemplateSelector
        {
            get => Adapter?.ItemTemplateSelector;
            set => Adapter.ItemTemplateSelector = value;
        }

        public ICommand ItemClick
        {
            get => Adapter?.ItemClick;
            set => Adapter.ItemClick = value;
        }
    }

    public class MvxRecyclerAdapter : AndroidRecyclerView.Adapter, IMvxRecyclerAdapter
    {
        IEnumerable _itemsSource;
        IMvxTemplateSelector _itemTemplateSelector = new MvxDefaultTemplateSelector();

        // Takes the binding context that is current (MvxBindingContextStackRegistration).
        public MvxRecyclerAdapter() : this(MvxAndroidBindingContextHelpers.Current()) { }

        public MvxRecyclerAdapter(IMvxAndroidBindingContext bindingContext)
        {
            BindingContext = bindingContext;
        }

        protected IMvxAndroidBindingContext BindingContext { get; }

        public ICommand ItemClick { get; set; }

        public IMvxTemplateSelector ItemTemplateSelector
        {
            get => _itemTemplateSelector;
            set
            {
                _itemTemplateSelector = value;
                NotifyDataSetChanged();
            }
        }

        // Setting the same collection again shows its items again; an observable one is followed.
        public virtual IEnumerable ItemsSource
        {
            get => _itemsSource;
            set
            {
                if (!ReferenceEquals(_itemsSource, value))
                {
                    if (_itemsSource is INotifyCollectionChanged oldCollection)
                        oldCollection.CollectionChanged -= OnItemsSourceCollectionChanged;
                    _itemsSource = value;
                    if (_itemsSource is INotifyCollectionChanged newCollection)
                        newCollection.CollectionChanged += OnItemsSourceCollectionChanged;
                }
                // This stub always notifies. MvvmCross returns early when the same source is set
                // again, unless ReloadOnAllItemsSourceSets is on.
                NotifyDataSetChanged();
            }
        }

        protected virtual void OnItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Every collection change redraws the whole list in this stub. MvvmCross turns adds,
            // removes, moves and replaces into the matching item-range notifications.
            MvxMainThread.Run(NotifyDataSetChanged);
        }

        public override int ItemCount => _itemsSource is ICollection collection ? collection.Count : _itemsSource?.Cast<object>().Count() ?? 0;

        public virtual object GetItem(int viewPosition)
        {
            return _itemsSource is IList list ? list[viewPosition] : _itemsSource?.Cast<object>().ElementAt(viewPosition);
        }

        public override int GetItemViewType(int position) => ItemTemplateSelector.GetItemViewType(GetItem(position));

        public override AndroidRecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var itemBindingContext = new MvxAndroidBindingContext(parent.Context, BindingContext?.LayoutInflaterHolder);
            return new MvxRecyclerViewHolder(InflateViewForHolder(parent, viewType, itemBindingContext), itemBindingContext)
            {
                Click = ItemClick
            };
        }

        protected virtual View InflateViewForHolder(ViewGroup parent, int viewType, IMvxAndroidBindingContext bindingContext)
        {
            return bindingContext.BindingInflate(ItemTemplateSelector.GetItemLayoutId(viewType), parent, false);
        }

        public override void OnBindViewHolder(AndroidRecyclerView.ViewHolder holder, int position)
        {
            var viewHolder = (MvxRecyclerViewHolder)holder;
            viewHolder.Click = ItemClick;
            viewHolder.DataContext = GetItem(position);
        }

        public override void OnViewRecycled(Java.Lang.Object holder)
        {
            if (holder is MvxRecyclerViewHolder viewHolder)
                viewHolder.DataContext = null;
        }
    }

    public class MvxRecyclerViewHolder : AndroidRecyclerView.ViewHolder, IMvxBindingContextOwner
    {
        public MvxRecyclerViewHolder(View itemView, IMvxAndroidBindingContext context) : base(itemView)
        {
            BindingContext = context;
            itemView.Click += (s, e) =>
            {
                if (Click != null && Click.CanExecute(DataContext))
                    Click.Execute(DataContext);
            };
        }

        public IMvxBindingContext BindingContext { get; set; }

        public object DataContext
        {
            get => BindingContext.DataContext;
            set => BindingContext.DataContext = value;
        }

        public ICommand Click { get; set; }

    }
}
