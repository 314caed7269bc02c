// Does the launcher's part (Android's own, here the stand-in's): installs the content database,
// stores the topic as the screen before TopicShow does, starts TopicShow and prints what it shows.
// Usage: example <topicId> <topicName> [row]; with a row, taps that row's title and prints the
// URL that LoadUrlDataAct loaded.
using System;
using Android.App;
using Android.Content;
using Android.Preferences;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using OnlineServices;
using OnlineServices.ORM;

Console.WriteLine("SetupDB: " + new DBRepository().SetupDB());
ISharedPreferencesEditor editor = PreferenceManager.GetDefaultSharedPreferences(Application.Context).Edit();
editor.PutString("TopicId", args[0]);
editor.PutString("TopicNm", args[1]);
editor.Apply();

Application.Context.StartActivity(new Intent(Application.Context, typeof(TopicShow)).SetFlags(ActivityFlags.NewTask));
Host.WaitIdle();
Activity screen = Host.Foreground;
Console.WriteLine("Title: " + screen.FindViewById<TextView>(Resource.Id.customToolbarTitle).Text);
RecyclerView list = screen.FindViewById<RecyclerView>(Resource.Id.recyclerview);
Console.WriteLine(list.ChildCount + " row(s)");
for (int i = 0; i < list.ChildCount; i++)
{
    View row = list.GetChildAt(i);
    Console.WriteLine("[" + i + "] " + row.FindViewById<TextView>(Resource.Id.topictitle).Text
        + " | " + row.FindViewById<TextView>(Resource.Id.topicsLongdesc).Text
        + " | " + row.FindViewById<TextView>(Resource.Id.topicsUrl).Text);
}

if (args.Length > 2)
{
    list.GetChildAt(int.Parse(args[2])).FindViewById<TextView>(Resource.Id.topictitle).PerformClick();
    Host.WaitIdle();
    Console.WriteLine("Opened: " + ((WebView)Host.Foreground.Window.DecorView).Url);
}
