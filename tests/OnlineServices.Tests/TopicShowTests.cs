/*
 * Tests the TopicShow screen end to end. The constructor builds a new SQLite content database with
 * three subtopic rows split between topics 1 and 2, stores its path and the chosen topic in
 * preferences, launches TopicShow, and keeps the foreground activity and its RecyclerView. Most
 * facts read rows through Text, or tap and long-press views and then call Host.WaitIdle. They then
 * check which LoadUrlDataAct came to the foreground and which URL its WebView holds.
 */
using System.IO;
using Android.App;
using Android.Content;
using Android.Gms.Ads;
using Android.Support.V7.Widget;
using Android.Webkit;
using Android.Widget;
using OnlineServices.ORM;
using SQLite;
using Xunit;

namespace OnlineServices.Tests
{
    public class TopicShowTests
    {
        /// <summary>
        /// Set once in the constructor. xUnit builds a new instance for each fact, so each fact
        /// gets its own database and screen.
        /// </summary>
        readonly Activity screen;
        readonly RecyclerView list;

        /// <summary>
        /// Starts TopicShow as the launcher does, on a content database with subtopics of two topics.
        /// </summary>
        public TopicShowTests()
        {
            // A new temporary subdirectory keeps each instance's database file apart from the
            // others.
            string path = Path.Combine(Directory.CreateTempSubdirectory().FullName, "content.db3");
            using (SQLiteConnection conn = new SQLiteConnection(path))
            {
                conn.CreateTable<Subtopicstbl>();
                conn.Insert(new Subtopicstbl { TopicId = 1, SubTopicTitle = "Algebra", SubTopicDesc = "Equations", SubTopicURL = "https://example.org/algebra" });
                conn.Insert(new Subtopicstbl { TopicId = 2, SubTopicTitle = "Verbs", SubTopicDesc = "Action words", SubTopicURL = "https://example.org/verbs" });
                // The topic-2 row sits between the two topic-1 rows, so a list showing rows 0 and
                // 1 as Algebra and Geometry proves that topic 2 was filtered out.
                conn.Insert(new Subtopicstbl { TopicId = 1, SubTopicTitle = "Geometry", SubTopicDesc = "Shapes", SubTopicURL = "https://example.org/geometry" });
            }
            DataTests.SetPreference("OnDBPath", path);
            DataTests.SetPreference("TopicId", "1");
            DataTests.SetPreference("TopicNm", "Maths");
            // NewTask is required because Application.Context is not an activity context.
            Application.Context.StartActivity(new Intent(Application.Context, typeof(TopicShow)).SetFlags(ActivityFlags.NewTask));
            // Waits for the launch to settle before Foreground is read.
            Host.WaitIdle();
            screen = Host.Foreground;
            list = screen.FindViewById<RecyclerView>(Resource.Id.recyclerview);
        }

        /// <summary>
        /// GetChildAt indexes laid-out child views, not adapter positions.
        /// </summary>
        string Text(int row, int id)
        {
            return list.GetChildAt(row).FindViewById<TextView>(id).Text;
        }

        [Fact]
        public void ShowsTopicNameAndOnlyThatTopicsRows()
        {
            Assert.IsType<TopicShow>(screen);
            Assert.Equal("Maths", screen.FindViewById<TextView>(Resource.Id.customToolbarTitle).Text);
            // Three rows were inserted, but only the two for TopicId 1 are expected.
            Assert.Equal(2, list.ChildCount);
            Assert.Equal(new[] { "Algebra", "Equations", "https://example.org/algebra" },
                new[] { Text(0, Resource.Id.topictitle), Text(0, Resource.Id.topicsLongdesc), Text(0, Resource.Id.topicsUrl) });
            Assert.Equal("Geometry", Text(1, Resource.Id.topictitle));

            screen.OnBackPressed();
            Assert.True(screen.IsFinishing);
        }

        [Fact]
        public void Interstitial_RaisesAdloadedOnceLoaded()
        {
            InterstitialAd ad = Adwrapper.ConstructFullPageAdd(screen, screen.GetString(Resource.String.InterstitialAdID));
            adlinstner listener = new adlinstner();
            bool loaded = false;
            // Reads IsLoaded when the event fires, so a true value shows that Adloaded came after
            // loading finished.
            listener.Adloaded += delegate { loaded = ad.IsLoaded; };
            ad.AdListener = listener;
            Adwrapper.CustomBuild(ad);
            Assert.True(loaded);
        }

        [Fact]
        public void TitleTapAndCardLongPress_OpenThatRowsLink()
        {
            list.GetChildAt(1).FindViewById<TextView>(Resource.Id.topictitle).PerformClick();
            Host.WaitIdle();
            // Row 1 is Geometry. The decor view of the opened screen is expected to be its
            // WebView.
            Assert.Equal("https://example.org/geometry", ((WebView)Assert.IsType<LoadUrlDataAct>(Host.Foreground).Window.DecorView).Url);

            list.GetChildAt(0).FindViewById<CardView>(Resource.Id.cardView1).PerformLongClick();
            Host.WaitIdle();
            Assert.Equal("https://example.org/algebra", ((WebView)Assert.IsType<LoadUrlDataAct>(Host.Foreground).Window.DecorView).Url);
        }

        [Fact]
        public void RecycledHolder_OpensOnlyItsCurrentRowsLink()
        {
            TopicAdapter adapter = (TopicAdapter)list.GetAdapter();
            TopicHolder holder = (TopicHolder)adapter.OnCreateViewHolder(list, 0);
            adapter.OnBindViewHolder(holder, 0);
            // Fires between the first bind's handlers and any a rebind adds: sees the first screen opened.
            Activity opened = null;
            holder.txtTitle.Click += delegate { Host.WaitIdle(); opened = Host.Foreground; };
            // Moves the holder to position 1, as recycling would, before it is bound again.
            holder.AdapterPosition = 1;
            adapter.OnBindViewHolder(holder, 1);

            holder.txtTitle.PerformClick();
            Host.WaitIdle();
            Assert.Equal("https://example.org/geometry", ((WebView)opened.Window.DecorView).Url);
            // Same shows that the tap left the first opened screen in front rather than opening a
            // second one.
            Assert.Same(opened, Host.Foreground);
        }

        [Fact]
        public void ItemClick_ReportsTappedRowsPosition()
        {
            // Stays at -1 if ItemClick is never raised.
            int position = -1;
            ((TopicAdapter)list.GetAdapter()).ItemClick += (sender, tapped) => position = tapped;
            list.GetChildAt(1).PerformClick();
            Assert.Equal(1, position);
        }
    }
}
