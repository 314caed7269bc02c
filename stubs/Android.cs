// Stand-in for the Android host (Mono.Android): only the types and members that the app calls,
// run on this machine. Resources and assets are read from the app's Resources and Assets folders
// beside the build output; one thread stands in for the main thread; nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public Android.Content.PM.ScreenOrientation ScreenOrientation { get; set; }
    }

    public class Activity : Context
    {
        public Window Window { get; } = new Window();
        public bool IsFinishing { get; private set; }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        internal void Create()
        {
            OnCreate(null);
        }

        public void SetContentView(int layoutResID)
        {
            SetContentView(LayoutInflater.From(this).Inflate(layoutResID, null, false));
        }

        public void SetContentView(View view)
        {
            Window.DecorView = view;
        }

        public T FindViewById<T>(int id) where T : View
        {
            return Window.DecorView.FindViewById<T>(id);
        }

        public void RunOnUiThread(Action action)
        {
            Host.RunOnUiThread(action);
        }

        public void Finish()
        {
            // This only marks the activity: it stays Host.Foreground and is never destroyed. On
            // Android, Finish tears the activity down and returns to the screen before it.
            IsFinishing = true;
        }

        public virtual void OnBackPressed()
        {
            Finish();
        }
    }

    public class Application : Context
    {
        public static Context Context { get; } = new Application();
    }

    public class Dialog
    {
        public Dialog(Context context)
        {
        }

        public Dialog(Context context, int themeResId)
        {
            context.Resources.Find(themeResId);
        }

        public Window Window { get; } = new Window();
        public bool IsShowing { get; private set; }

        public void SetCancelable(bool flag)
        {
        }

        public void SetCanceledOnTouchOutside(bool cancel)
        {
        }

        public void Show()
        {
            if (!IsShowing)
            {
                IsShowing = true;
                // A showing dialog counts as pending work here, so Host.WaitIdle blocks until
                // Dismiss. Android's Show ties the dialog to no such wait.
                Host.Change(1);
            }
        }

        public void Dismiss()
        {
            if (IsShowing)
            {
                IsShowing = false;
                Host.Change(-1);
            }
        }
    }

    public class ProgressDialog : Dialog
    {
        public ProgressDialog(Context context, int theme) : base(context, theme)
        {
        }

        public bool Indeterminate { get; set; }

        public void SetIndeterminateDrawable(Drawable d)
        {
        }

        public void SetProgressStyle(ProgressDialogStyle style)
        {
        }

        public void SetMessage(string message)
        {
        }
    }

    public enum ProgressDialogStyle
    {
        Spinner = 0
    }

    /// <summary>
    /// The stand-in's own: Android's main thread and launcher. One thread runs the UI work in the
    /// order it was posted; WaitIdle returns once that thread has nothing left to run and no dialog
    /// is showing, and rethrows what failed on it. Foreground is the activity started last.
    /// </summary>
    public static class Host
    {
        static readonly Queue<Action> queue = new Queue<Action>();
        static readonly Thread main = new Thread(Loop) { IsBackground = true, Name = "main" };
        static int busy;
        static Exception failure;

        static Host()
        {
            main.Start();
        }

        public static Activity Foreground { get; private set; }

        public static void WaitIdle()
        {
            lock (queue)
            {
                while (busy > 0 && failure == null)
                {
                    if (!Monitor.Wait(queue, TimeSpan.FromSeconds(30)))
                        throw new TimeoutException("the main thread is still busy");
                }
                Exception error = failure;
                failure = null;
                if (error != null)
                    ExceptionDispatchInfo.Throw(error);
            }
        }

        internal static void Start(Type activity)
        {
            Post(() =>
            {
                Foreground = (Activity)Activator.CreateInstance(activity);
                Foreground.Create();
            });
        }

        internal static void RunOnUiThread(Action action)
        {
            if (Thread.CurrentThread == main)
                action();
            else
                Post(action);
        }

        internal static void Change(int delta)
        {
            lock (queue)
            {
                busy += delta;
                Monitor.PulseAll(queue);
            }
        }

        static void Post(Action action)
        {
            lock (queue)
            {
                queue.Enqueue(action);
                Change(1);
            }
        }

        static void Loop()
        {
            while (true)
            {
                Action action;
                lock (queue)
                {
                    while (queue.Count == 0)
                        Monitor.Wait(queue);
                    action = queue.Dequeue();
                }
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    lock (queue)
                        failure = failure ?? e;
                }
                Change(-1);
            }
        }
    }
}

namespace Android.Content
{
    public class Context
    {
        Resources resources;

        public Resources Resources => resources = resources ?? new Resources(GetType().Assembly);
        public AssetManager Assets { get; } = new AssetManager();
        public Context ApplicationContext => Android.App.Application.Context;

        public string GetString(int resId)
        {
            return Resources.Find(resId).Value;
        }

        public void StartActivity(Intent intent)
        {
            if (!(this is Android.App.Activity) && (intent.Flags & ActivityFlags.NewTask) == 0)
                throw new Android.Util.AndroidRuntimeException("Calling StartActivity() from outside of an Activity context requires the NewTask flag.");
            Android.App.Host.Start(intent.Component);
        }
    }

    public class Intent
    {
        public Intent(Context packageContext, Type type)
        {
            Component = type;
        }

        internal Type Component { get; }
        public ActivityFlags Flags { get; private set; }

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }
    }

    [Flags]
    public enum ActivityFlags
    {
        NewTask = 0x10000000
    }

    public interface ISharedPreferences
    {
        string GetString(string key, string defValue);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor Remove(string key);
        ISharedPreferencesEditor PutString(string key, string value);
        void Apply();
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation
    {
        Portrait = 1
    }
}

namespace Android.Content.Res
{
    public class AssetManager
    {
        public Stream Open(string fileName)
        {
            return File.OpenRead(Path.Combine(AppContext.BaseDirectory, "Assets", fileName));
        }
    }

    /// <summary>
    /// The app's resources: an id is looked up in the Resource class that the app's
    /// ResourceDesignerAttribute names, and read from the Resources folder beside the build output.
    /// </summary>
    public class Resources
    {
        readonly Type designer;

        internal Resources(Assembly app)
        {
            designer = app.GetType(app.GetCustomAttribute<ResourceDesignerAttribute>().FullName, true);
        }

        public Drawable GetDrawable(int id)
        {
            Find(id);
            return new Drawable();
        }

        internal int GetColor(int id)
        {
            string hex = Find(id).Value.TrimStart('#');
            // Only #RRGGBB and #AARRGGBB are read correctly: "#3F51B5" becomes "FF3F51B5", which
            // is 0xFF3F51B5. Android also accepts #RGB and #ARGB, which this parses as a plain
            // number. A color that refers to another resource throws a FormatException here.
            return (int)Convert.ToUInt32(hex.Length == 6 ? "FF" + hex : hex, 16);
        }

        internal int Id(string name)
        {
            return (int)designer.GetNestedType("Id").GetField(name).GetRawConstantValue();
        }

        /// <summary>
        /// The element that defines the resource: the root of its layout or drawable file, or its
        /// entry in a values file.
        /// </summary>
        internal XElement Find(int id)
        {
            FieldInfo field = designer.GetNestedTypes().SelectMany(t => t.GetFields())
                .FirstOrDefault(f => f.IsLiteral && (int)f.GetRawConstantValue() == id);
            if (field == null)
                throw new NotFoundException("Resource ID #0x" + id.ToString("x"));
            string type = field.DeclaringType.Name.ToLowerInvariant();
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
            // Only the unqualified folder and an .xml file are read. Qualified folders such as
            // layout-land are never chosen, and an image drawable fails to load. Android instead
            // picks by device configuration and loads bitmaps.
            if (type == "layout" || type == "drawable")
                return XDocument.Load(Path.Combine(folder, type, field.Name + ".xml")).Root;
            return Directory.GetFiles(Path.Combine(folder, "values"), "*.xml")
                .SelectMany(f => XDocument.Load(f).Root.Elements(type))
                .FirstOrDefault(e => (string)e.Attribute("name") == field.Name)
                ?? throw new NotFoundException(type + " " + field.Name);
        }

        public class NotFoundException : Exception
        {
            public NotFoundException(string message) : base(message)
            {
            }
        }
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        /// <summary>
        /// The argb value is dropped, whereas Android's Color keeps its four channels.
        /// </summary>
        public Color(int argb)
        {
        }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable
    {
    }
}

namespace Android.OS
{
    public class Bundle
    {
    }

    public static class Build
    {
        public static class VERSION
        {
            // Android 9, the last level that the support libraries serve.
            public static BuildVersionCodes SdkInt => BuildVersionCodes.P;
        }
    }

    public enum BuildVersionCodes
    {
        Lollipop = 21,
        P = 28
    }

    public static class Environment
    {
        /// <summary>
        /// EXTERNAL_STORAGE where set, as on a device; else a folder made in the temporary folder.
        /// </summary>
        public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(
            System.Environment.GetEnvironmentVariable("EXTERNAL_STORAGE")
            ?? Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "sdcard")).FullName);
    }
}

namespace Android.Preferences
{
    public static class PreferenceManager
    {
        static readonly SharedPreferences defaults = new SharedPreferences();

        public static ISharedPreferences GetDefaultSharedPreferences(Context context)
        {
            return defaults;
        }

        /// <summary>
        /// Kept in memory for the process; an editor's changes land together on Apply.
        /// </summary>
        class SharedPreferences : ISharedPreferences
        {
            readonly Dictionary<string, string> values = new Dictionary<string, string>();

            public string GetString(string key, string defValue)
            {
                lock (values)
                    return values.TryGetValue(key, out string value) ? value : defValue;
            }

            public ISharedPreferencesEditor Edit()
            {
                return new Editor(values);
            }
        }

        class Editor : ISharedPreferencesEditor
        {
            readonly Dictionary<string, string> values;
            readonly Dictionary<string, string> changes = new Dictionary<string, string>();

            public Editor(Dictionary<string, string> values)
            {
                this.values = values;
            }

            public ISharedPreferencesEditor Remove(string key)
            {
                changes[key] = null;
                return this;
            }

            public ISharedPreferencesEditor PutString(string key, string value)
            {
                changes[key] = value;
                return this;
            }

            public void Apply()
            {
                lock (values)
                {
                    foreach (KeyValuePair<string, string> change in changes)
                    {
                        if (change.Value == null)
                            values.Remove(change.Key);
                        else
                            values[change.Key] = change.Value;
                    }
                }
            }
        }
    }
}

namespace Android.Views
{
    public class View
    {
        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }
        public int Id { get; set; }
        public event EventHandler Click;
        public event EventHandler LongClick;

        public bool PerformClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
            return Click != null;
        }

        public bool PerformLongClick()
        {
            LongClick?.Invoke(this, EventArgs.Empty);
            return LongClick != null;
        }

        public T FindViewById<T>(int id) where T : View
        {
            return (T)FindViewTraversal(id);
        }

        internal virtual View FindViewTraversal(int id)
        {
            return Id == id ? this : null;
        }
    }

    public class ViewGroup : View
    {
        readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public int ChildCount => children.Count;

        public View GetChildAt(int index)
        {
            return children[index];
        }

        public void AddView(View child)
        {
            // There is no parent check here. Android throws if the child already has a parent.
            children.Add(child);
        }

        internal override View FindViewTraversal(int id)
        {
            return base.FindViewTraversal(id)
                ?? children.Select(c => c.FindViewTraversal(id)).FirstOrDefault(v => v != null);
        }
    }

    /// <summary>
    /// Builds the views that a layout file lists, each of the class its element names, with its
    /// android:id.
    /// </summary>
    public class LayoutInflater
    {
        static readonly XNamespace android = "http://schemas.android.com/apk/res/android";
        readonly Context context;

        LayoutInflater(Context context)
        {
            this.context = context;
        }

        public static LayoutInflater From(Context context)
        {
            return new LayoutInflater(context);
        }

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            View view = Create(context.Resources.Find(resource));
            if (!attachToRoot)
                return view;
            root.AddView(view);
            return root;
        }

        View Create(XElement element)
        {
            // Only the part after the last dot is matched, so android.support.v7.widget.CardView
            // matches CardView, searched among View classes in the assembly that holds View.
            // Single throws for a tag with no such class, including the app's own views, which
            // Android would load.
            string name = element.Name.LocalName.Substring(element.Name.LocalName.LastIndexOf('.') + 1);
            Type type = typeof(View).Assembly.GetTypes().Single(t => t.Name == name && typeof(View).IsAssignableFrom(t));
            View view = (View)Activator.CreateInstance(type, context);
            string id = (string)element.Attribute(android + "id");
            // Only android:id is read, so "@+id/topictitle" is looked up as topictitle. Text and
            // every other attribute are ignored.
            if (id != null)
                view.Id = context.Resources.Id(id.Substring(id.IndexOf('/') + 1));
            foreach (XElement child in element.Elements())
                ((ViewGroup)view).AddView(Create(child));
            return view;
        }
    }

    public class Window
    {
        public View DecorView { get; internal set; }

        public void ClearFlags(WindowManagerFlags flags)
        {
        }

        public void AddFlags(WindowManagerFlags flags)
        {
        }

        public void SetStatusBarColor(Color color)
        {
        }

        public void SetBackgroundDrawable(Drawable drawable)
        {
        }
    }

    [Flags]
    public enum WindowManagerFlags
    {
        TranslucentStatus = 0x04000000,
        DrawsSystemBarBackgrounds = unchecked((int)0x80000000)
    }
}

namespace Android.Widget
{
    public class TextView : View
    {
        public TextView(Context context) : base(context)
        {
        }

        /// <summary>
        /// Text starts as null here. Android's TextView starts with empty text.
        /// </summary>
        public string Text { get; set; }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }
    }
}

namespace Android.Webkit
{
    /// <summary>
    /// Keeps the URL it was asked to load; no page is fetched or rendered.
    /// </summary>
    public class WebView : View
    {
        public WebView(Context context) : base(context)
        {
        }

        public string Url { get; private set; }

        public void LoadUrl(string url)
        {
            Url = url;
        }
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Assembly)]
    public class ResourceDesignerAttribute : Attribute
    {
        public ResourceDesignerAttribute(string fullName)
        {
            FullName = fullName;
        }

        public string FullName { get; }
    }
}

namespace Android.Util
{
    public class AndroidRuntimeException : Exception
    {
        public AndroidRuntimeException(string message) : base(message)
        {
        }
    }
}

namespace Java.IO
{
    public class File
    {
        readonly string path;

        public File(string path)
        {
            this.path = path;
        }

        public override string ToString()
        {
            return path;
        }
    }
}

// Named only by the app's using directives.
namespace Android.Provider
{
    class Placeholder
    {
    }
}

namespace Java.Security
{
    class Placeholder
    {
    }
}
