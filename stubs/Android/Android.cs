// Stand-in for the Android bindings (Android.App, .Content, .OS, .Views, .Graphics, .Runtime) and AndroidX: an activity
// the device creates, that records what the app asked of the phone (the orientation set).
using System.Collections.Generic;

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Android.OS
{
    public class Bundle
    {
    }
}

namespace Android.Content
{
    public class Context
    {
        public virtual Context BaseContext => this;
        public Context ApplicationContext => this;
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1, FullSensor = 10 }

    public enum ConfigChanges { Orientation = 128, ScreenSize = 1024, UiMode = 512, ScreenLayout = 256, SmallestScreenSize = 2048 }
}

namespace Android.App
{
    using Android.Content;
    using Android.Content.PM;
    using Android.OS;

    [System.AttributeUsage(System.AttributeTargets.Class)]
    public sealed class ActivityAttribute : System.Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    public class Activity : Context
    {
        /// <summary>Every orientation the app asked for, in order (the device shows the last).</summary>
        public List<ScreenOrientation> OrientationRequests { get; } = new List<ScreenOrientation>();

        public ScreenOrientation RequestedOrientation
        {
            get => OrientationRequests.Count == 0 ? ScreenOrientation.Unspecified : OrientationRequests[OrientationRequests.Count - 1];
            set => OrientationRequests.Add(value);
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        /// <summary>The phone starts the activity.</summary>
        public void PerformCreate(Bundle savedInstanceState) => OnCreate(savedInstanceState);
    }
}

namespace Android.Views
{
    public class View
    {
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        public Color(int argb)
        {
            Argb = argb;
        }

        public int Argb { get; }
        public static Color Transparent => new Color(0);
    }
}

namespace AndroidX.AppCompat.Widget
{
    public class Toolbar : Android.Views.View
    {
    }
}
