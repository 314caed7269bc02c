/*
 * Lists the subtopics of a topic whose id and name come from the TopicId and TopicNm preferences.
 * OnCreate sets the toolbar title, loads a banner ad, colours the status bar and gives the
 * RecyclerView a vertical LinearLayoutManager. ProgressDialog then shows a spinner the user cannot
 * cancel and starts a worker thread. That thread posts BindData's database query and adapter setup
 * to the UI thread, followed by the spinner's dismissal. ShowInterstitial builds a full-page ad
 * and shows it when its listener reports that it has loaded.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Preferences;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using OnlineServices;
using Android.Provider;
using static Android.Support.V7.Widget.RecyclerView;
using Java.Security;
using System.Threading;
using Android.Gms.Ads;
using OnlineServices.ORM;

namespace OnlineServices
{
    [Activity(Label = "TopicShow", MainLauncher = false, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class TopicShow : AppCompatActivity
    {
        RecyclerView recyclerview;
        RecyclerView.LayoutManager layoutManager;
        TextView mtitle;
        List<TopicData> data;
        List<TopicDataStruct> mylistitem;
        ProgressDialog prgdialog;
        DBRepository dbr = new DBRepository();
        string topicId;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.ShowTopicLayout);
            Android.Support.V7.Widget.Toolbar toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.mytoolbar);
            SetSupportActionBar(toolbar);
            recyclerview = FindViewById<RecyclerView>(Resource.Id.recyclerview);
            mtitle = toolbar.FindViewById<TextView>(Resource.Id.customToolbarTitle);
            SupportActionBar.SetDisplayShowTitleEnabled(false);
            ISharedPreferences sharedPreferences = PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context);
            // Defaults to "0". BindData later converts it with Convert.ToInt32, which throws
            // FormatException on a non-numeric value.
            topicId = sharedPreferences.GetString("TopicId", "0");
                       
            mtitle.Text = sharedPreferences.GetString("TopicNm", ".");
            // Initialises the Mobile Ads SDK before the banner request is loaded.
            MobileAds.Initialize(ApplicationContext, "ca-app-pub-0000000000000000~0000000000");
            AdView mAdView = FindViewById<AdView>(Resource.Id.adView);
            AdRequest adRequest = new AdRequest.Builder().Build();
            mAdView.LoadAd(adRequest);
            // The status bar colour calls exist only from Lollipop onward, so older versions skip
            // them.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
            {
                Window.ClearFlags(WindowManagerFlags.TranslucentStatus);
                Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
                Window.SetStatusBarColor(new Android.Graphics.Color(Android.Support.V4.Content.ContextCompat.GetColor(this, Resource.Color.blue)));
            }
            // RecyclerView needs a layout manager to lay out items; it is set here, before the
            // adapter is attached later.
            layoutManager = new LinearLayoutManager(this);
            recyclerview.SetLayoutManager(layoutManager);
            ProgressDialog();
            ShowInterstitial();
        }
        private void ShowInterstitial()
        {
            InterstitialAd FinalInterstitialAd = Adwrapper.ConstructFullPageAdd(this, GetString(Resource.String.InterstitialAdID));
            adlinstner myListener = new adlinstner();
            // Shows the ad only if it reports IsLoaded when the loaded event fires.
            myListener.Adloaded += delegate
            {
                if (FinalInterstitialAd.IsLoaded)
                {
                    FinalInterstitialAd.Show();
                }
            };
            FinalInterstitialAd.AdListener = myListener;
            Adwrapper.CustomBuild(FinalInterstitialAd);
        }
        private void ProgressDialog()
        {
            prgdialog = new ProgressDialog(this, Resource.Style.AppCompatAlertDialogStyle);
            prgdialog.Indeterminate = true;
            prgdialog.SetIndeterminateDrawable(Resources.GetDrawable(Resource.Drawable.loader));
            prgdialog.SetProgressStyle(ProgressDialogStyle.Spinner);
            prgdialog.SetMessage("Please Wait..");

            prgdialog.Window.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.corner));
            // The spinner cannot be dismissed by back or outside touches, so it stays until the
            // worker dismisses it.
            prgdialog.SetCancelable(false);
            prgdialog.SetCanceledOnTouchOutside(false);
            prgdialog.Show();


            new Thread(new ThreadStart(delegate
            {
                BindData();

                // BindData has already posted its work to the UI thread, and posted actions run in
                // order, so the spinner closes only after the adapter is set.
                RunOnUiThread(() =>
                {
                    prgdialog.Dismiss();

                });

            })).Start();
        }
        private void BindData()
        {
            RunOnUiThread(() =>
            {
                // GetDataJava runs here on the UI thread and is not wrapped in a try block, so a
                // database error would surface here.
                mylistitem = dbr.GetDataJava(Convert.ToInt32(topicId));
                TopicAdapter adapter = new TopicAdapter(mylistitem);
                recyclerview.SetAdapter(adapter);
            });
        }
        public override void OnBackPressed()
        {
            // Finish ends this activity, and the default back handling then runs.
            Finish();
            base.OnBackPressed();
        }
    }
}
