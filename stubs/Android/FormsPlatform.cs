// Stand-in for Xamarin.Forms.Platform.Android: the activity that loads the Forms application, and the renderers made
// for the pages shown (through the [ExportRenderer] attributes of the loaded assemblies).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Xamarin.Forms;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        /// <summary>The renderers made so far, each for the page it renders.</summary>
        public List<KeyValuePair<Page, object>> Renderers { get; } = new List<KeyValuePair<Page, object>>();

        protected void LoadApplication(Application application)
        {
            Application.Current = application;
            List<ExportRendererAttribute> exports = AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(x => x.GetCustomAttributes(typeof(ExportRendererAttribute), false).Cast<ExportRendererAttribute>()).ToList();
            PageEvents.Appeared += (sender, page) =>
            {
                ExportRendererAttribute export = exports.FirstOrDefault(x => x.Handler.IsInstanceOfType(page));
                if (export != null && !Renderers.Any(x => x.Key == page))
                {
                    Renderers.Add(new KeyValuePair<Page, object>(page, Activator.CreateInstance(export.Target, (Context)this)));
                }
            };
            application.SendStart();
        }
    }
}

namespace Xamarin.Forms.Platform.Android.AppCompat
{
    public class NavigationPageRenderer : global::Android.Views.View
    {
        public NavigationPageRenderer(Context context)
        {
        }

        public global::Android.Graphics.Color DrawingCacheBackgroundColor { get; set; }

        public virtual void OnViewAdded(global::Android.Views.View child)
        {
        }

        protected virtual void OnLayout(bool changed, int l, int t, int r, int b)
        {
        }
    }
}
