// Stand-in for Xamarin.Essentials: the browser records the pages it was asked to open, the share service the texts it was
// asked to share (the device shows them).
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Browser
    {
        /// <summary>Every address opened, in order.</summary>
        public static List<string> Opened { get; } = new List<string>();

        public static Task OpenAsync(string uri)
        {
            // Only records the address, where Xamarin.Essentials opens it in a browser.
            Opened.Add(uri);
            return Task.CompletedTask;
        }

        public static Task OpenAsync(Uri uri) => OpenAsync(uri.ToString());
    }

    public class ShareTextRequest
    {
        public string Title { get; set; }
        public string Text { get; set; }
    }

    public static class Share
    {
        /// <summary>Every text handed to the platform's share service, in order.</summary>
        public static List<ShareTextRequest> Requests { get; } = new List<ShareTextRequest>();

        public static Task RequestAsync(ShareTextRequest request)
        {
            Requests.Add(request);
            return Task.CompletedTask;
        }
    }
}
