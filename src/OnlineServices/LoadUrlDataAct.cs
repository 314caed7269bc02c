using Android.App;
using Android.OS;
using Android.Preferences;
using Android.Webkit;

namespace OnlineServices
{
    /// <summary>
    /// Shows the link that TopicAdapter stored under "UrlLnk" in default preferences.
    /// </summary>
    [Activity(Label = "LoadUrlDataAct")]
    public class LoadUrlDataAct : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            WebView webView = new WebView(this);
            SetContentView(webView);
            webView.LoadUrl(PreferenceManager.GetDefaultSharedPreferences(Application.Context).GetString("UrlLnk", ""));
        }
    }
}
