// Stand-in for the Android host that Activity1 is written for: the activity attribute and its enums,
// the activity with its lifecycle, the display's metrics and the bundle. Android can't be had on the
// desktop, so Launch() plays Android's part: it starts the activity marked MainLauncher and drives its
// lifecycle in Android's order. Desktop MonoGame's Run() returns only when the game window closes, so
// the game is played inside OnCreate.
using System;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Util;
using Android.Views;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool AlwaysRetainTaskState { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    public class Activity : Context
    {
        public WindowManager WindowManager { get; } = new WindowManager();

        static void Main()
        {
            Launch();
        }

        /// <summary>
        /// Starts the activity marked MainLauncher and takes it through its lifecycle.
        /// </summary>
        public static Activity Launch()
        {
            Type main = typeof(Activity).Assembly.GetTypes()
                .First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            Activity activity = (Activity)Activator.CreateInstance(main);
            activity.OnCreate(null);
            activity.OnStart();
            activity.OnResume();
            activity.OnPause();
            activity.OnStop();
            return activity;
        }

        protected virtual void OnCreate(Bundle bundle) { }
        protected virtual void OnStart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }

        /// <summary>
        /// The game window becomes the activity's content, and the touchscreen reports on it.
        /// </summary>
        public void SetContentView(GameWindow view)
        {
            Touchscreen.Attach(view);
        }

        public void RunOnUiThread(Action action)
        {
            action();
        }
    }
}

namespace Android.Content
{
    public class Context { }
}

namespace Android.Content.PM
{
    public enum LaunchMode { Multiple, SingleTop, SingleTask, SingleInstance }

    public enum ScreenOrientation { Unspecified, Landscape, Portrait }

    [Flags]
    public enum ConfigChanges { Keyboard = 0x10, KeyboardHidden = 0x20, Orientation = 0x80 }
}

namespace Android.OS
{
    public class Bundle { }
}

namespace Android.Util
{
    public class DisplayMetrics
    {
        public int WidthPixels { get; set; }
        public int HeightPixels { get; set; }
    }
}

namespace Android.Views
{
    public class WindowManager
    {
        public Display DefaultDisplay { get; } = new Display();
    }

    public class Display
    {
        /// <summary>
        /// Reports the size of the display that the game window is on.
        /// </summary>
        public void GetMetrics(DisplayMetrics outMetrics)
        {
            DisplayMode mode = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode;
            outMetrics.WidthPixels = mode.Width;
            outMetrics.HeightPixels = mode.Height;
        }
    }
}
