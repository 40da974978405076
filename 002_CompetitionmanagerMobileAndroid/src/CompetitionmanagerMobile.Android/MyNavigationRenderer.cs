/*
 * Acts as the Android renderer for every Xamarin.Forms NavigationPage through the assembly
 * ExportRenderer attribute; it sets a transparent drawing-cache background in its constructor and
 * otherwise defers to NavigationPageRenderer.
 */
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android.AppCompat;
using Android.Content;
using Android.Graphics;
using Color = Android.Graphics.Color;
[assembly: ExportRenderer(typeof(NavigationPage), typeof(CompetitionmanagerMobile.Droid.MyNavigationRenderer))]
namespace CompetitionmanagerMobile.Droid
{
    public class MyNavigationRenderer : NavigationPageRenderer
    {
        private Context _context;
        private AndroidX.AppCompat.Widget.Toolbar _toolbar;

        public MyNavigationRenderer(Context context) : base(context)
        {
            _context = context;
            DrawingCacheBackgroundColor = Color.Transparent;
        }

        public override void OnViewAdded(Android.Views.View child)
        {
            // Both overrides only call the base implementation, so child handling and layout
            // behave as in NavigationPageRenderer.
            base.OnViewAdded(child);
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            base.OnLayout(changed, l, t, r, b);
        }
    }
}
