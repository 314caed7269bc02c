// Stand-in for Android's AppCompat, RecyclerView and CardView support libraries and
// ContextCompat: only the types and members that the app calls.
using Android.App;
using Android.Content;
using Android.Support.V7.Widget;
using Android.Views;

namespace Android.Support.V7.App
{
    public class AppCompatActivity : Activity
    {
        public ActionBar SupportActionBar { get; private set; }

        public void SetSupportActionBar(Toolbar toolbar)
        {
            SupportActionBar = new ActionBar();
        }
    }

    public class ActionBar
    {
        public void SetDisplayShowTitleEnabled(bool showTitle)
        {
        }
    }
}

namespace Android.Support.V7.Widget
{
    public class RecyclerView : ViewGroup
    {
        Adapter adapter;

        public RecyclerView(Context context) : base(context)
        {
        }

        public void SetLayoutManager(LayoutManager layout)
        {
        }

        public Adapter GetAdapter()
        {
            return adapter;
        }

        /// <summary>
        /// Lays the whole list out at once: a holder is made and bound for each item, and its view
        /// becomes the child at that position.
        /// </summary>
        public void SetAdapter(Adapter adapter)
        {
            this.adapter = adapter;
            // A second SetAdapter call adds its rows after the old ones, which stay. RecyclerView
            // drops the old adapter's views.
            for (int position = 0; position < adapter.ItemCount; position++)
            {
                // The view type is always 0. RecyclerView would ask the adapter for each item's
                // type.
                ViewHolder holder = adapter.OnCreateViewHolder(this, 0);
                holder.AdapterPosition = position;
                adapter.OnBindViewHolder(holder, position);
                AddView(holder.ItemView);
            }
        }

        public abstract class Adapter
        {
            public abstract int ItemCount { get; }
            public abstract void OnBindViewHolder(ViewHolder holder, int position);
            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);
        }

        public abstract class ViewHolder
        {
            protected ViewHolder(View itemView)
            {
                ItemView = itemView;
            }

            public View ItemView { get; }
            public int AdapterPosition { get; internal set; }
        }

        public abstract class LayoutManager
        {
        }
    }

    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public LinearLayoutManager(Context context)
        {
        }
    }

    public class CardView : ViewGroup
    {
        public CardView(Context context) : base(context)
        {
        }
    }

    public class Toolbar : ViewGroup
    {
        public Toolbar(Context context) : base(context)
        {
        }
    }
}

namespace Android.Support.V4.Content
{
    public static class ContextCompat
    {
        public static int GetColor(Context context, int id)
        {
            return context.Resources.GetColor(id);
        }
    }
}
