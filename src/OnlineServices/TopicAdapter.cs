/*
 * Shows TopicDataStruct items as cards in a RecyclerView and opens LoadUrlDataAct for the item the
 * user picks. Each bind writes the item's title, description and URL into a TopicHolder's views.
 * Tapping the title or long-pressing the card stores that item's URL under the UrlLnk preference
 * and then starts the activity from the application context. Taps on the whole item are sent
 * through OnItemClick to the ItemClick event with the item's position.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Preferences;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using OnlineServices.ORM;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;
using static Android.Support.V7.Widget.RecyclerView;

namespace OnlineServices
{
    public class TopicAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Stores the caller's list reference, so ItemCount and binding read that same list.
        /// </summary>
        private List<TopicDataStruct> mylist;
        private Activity mActivity;
        /// <summary>
        /// Holds only the most recently inflated item view.
        /// </summary>
        private View layout;
        private XmlDocument doc = new XmlDocument();
        private Dialog dialog = new Dialog(Application.Context);        
        DBRepository DBR = new DBRepository();
        public event EventHandler<int> ItemClick;


        public TopicAdapter(List<TopicDataStruct> mylist)
        {
            this.mylist = mylist;
        }

        public override int ItemCount
        {
            get
            {
                return mylist.Count;
            }
        }
        /// <summary>
        /// Handlers are added on a holder's first bind only, so a recycled holder does not pile
        /// them up, and they read the holder's current AdapterPosition when fired.
        /// </summary>
        public override void OnBindViewHolder(ViewHolder holder, int position)
        {
            // The cast holds because OnCreateViewHolder creates only TopicHolder instances.
            TopicHolder VHolder = (TopicHolder)holder;
            VHolder.txtTitle.Text = mylist[position].TopicTitledata;
            VHolder.txtDesc.Text = mylist[position].TopicLongDesc;
            VHolder.txtUrl.Text = mylist[position].TopicUrlData;
            if (VHolder.handlersSet)
                return;
            VHolder.handlersSet = true;
            VHolder.cardV.LongClick += delegate
            {
                // Apply updates the in-memory preferences at once, so LoadUrlDataAct can read the
                // new UrlLnk as soon as it starts.
                ISharedPreferencesEditor editor = PreferenceManager.GetDefaultSharedPreferences(Application.Context).Edit();
                editor.Remove("UrlLnk");
                editor.PutString("UrlLnk", mylist[VHolder.AdapterPosition].TopicUrlData);
                editor.Apply();
                Intent intent = new Intent(Application.Context, typeof(LoadUrlDataAct));
                // NewTask is needed because the activity is started from the application context,
                // not an Activity.
                intent.SetFlags(ActivityFlags.NewTask);
                Application.Context.StartActivity(intent);

            };
            // A tap on the title does the same as a long press on the card.
            VHolder.txtTitle.Click += delegate
            {
                ISharedPreferencesEditor editor = PreferenceManager.GetDefaultSharedPreferences(Application.Context).Edit();
                editor.Remove("UrlLnk");
                editor.PutString("UrlLnk", mylist[VHolder.AdapterPosition].TopicUrlData);
                editor.Apply();
                Intent intent = new Intent(Application.Context, typeof(LoadUrlDataAct));
                intent.SetFlags(ActivityFlags.NewTask);
                Application.Context.StartActivity(intent);
            };
        }
        public override ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // Setup the view
            layout = LayoutInflater.From(parent.Context).
              Inflate(Resource.Layout.topic_recycler_view, parent, false);
            // Passes OnItemClick so the holder can report the tapped position.
            return new TopicHolder(layout, OnItemClick);
        }

        void OnItemClick(int position)
        {
            // With no subscribers, the click is ignored.
            if (ItemClick != null)
                ItemClick(this, position);
        }
    }
    /// <summary>
    /// Constructor-filled topic record that also carries a short description, which TopicDataStruct
    /// lacks.
    /// </summary>
    public class TopicData
    {

        public TopicData(string TopicShrDesc, string TopicTitle, string TopicDesc, string TopicUrl)
        {
            TopicShortDesc = TopicShrDesc;
            TopicTitledata = TopicTitle;
            TopicLongDesc = TopicDesc;
            TopicUrlData = TopicUrl;


        }
        public string TopicShortDesc { get; set; }
        public string TopicTitledata { get; set; }
        public string TopicLongDesc { get; set; }
        public string TopicUrlData { get; set; }
    }
    public class TopicDataStruct
    {
        public string TopicTitledata { get; set; }
        public string TopicLongDesc { get; set; }
        public string TopicUrlData { get; set; }
    }

    public class TopicHolder : ViewHolder
    {
        public TextView txtTitle { get; set; }
        public TextView txtDesc { get; set; }
        public TextView txtUrl { get; set; }
        public RecyclerView rcv { get; set; }
        public Android.Support.V7.Widget.CardView cardV { get; set; }
        /// <summary>
        /// Starts false and is set by the first bind of this holder.
        /// </summary>
        public bool handlersSet { get; set; }
        public TopicHolder(View itemView, Action<int> listener) : base(itemView)
        {
            // The views are looked up once per holder, not on every bind.
            txtTitle = itemView.FindViewById<TextView>(Resource.Id.topictitle);
            txtDesc = itemView.FindViewById<TextView>(Resource.Id.topicsLongdesc);
            txtUrl = itemView.FindViewById<TextView>(Resource.Id.topicsUrl);

            rcv = itemView.FindViewById<RecyclerView>(Resource.Id.recyclerview);
            cardV = itemView.FindViewById<Android.Support.V7.Widget.CardView>(Resource.Id.cardView1);


            // AdapterPosition is read at click time, so this handler follows the holder when it is
            // rebound.
            itemView.Click += (sender, e) => listener(base.AdapterPosition);

        }
    }
}
