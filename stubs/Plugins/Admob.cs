// Stand-in for the MarcTron admob plug-in (MarcTron.Plugin, Plugin.MtAdmob): it shows no ads, it records what was asked.
using System.Collections.Generic;
using Xamarin.Forms;

namespace MarcTron.Plugin
{
    public interface IMTAdmob
    {
        string AdsId { get; set; }
        void LoadInterstitial(string adUnit);
        void ShowInterstitial();
    }

    public sealed class MTAdmob : IMTAdmob
    {
        /// <summary>Every request, in order: "load &lt;unit&gt;", "show" (the device shows them).</summary>
        public static List<string> Requests { get; } = new List<string>();

        public string AdsId { get; set; }

        public void LoadInterstitial(string adUnit) => Requests.Add("load " + adUnit);

        /// <summary>
        /// Nothing is displayed, unlike the plug-in, which shows a loaded interstitial; the stub
        /// only records the request.
        /// </summary>
        public void ShowInterstitial() => Requests.Add("show interstitial");
    }

    public static class CrossMTAdmob
    {
        public static IMTAdmob Current { get; } = new MTAdmob();
    }
}

namespace MarcTron.Plugin.Controls
{
    /// <summary>The banner: a view that stays blank.</summary>
    public class MTAdView : View
    {
        public string AdsId { get; set; }
        public bool IsRefreshing { get; set; }
    }
}
