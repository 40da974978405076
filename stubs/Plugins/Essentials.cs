// Stand-in for Xamarin.Essentials: the browser records the pages it was asked to open (the device shows them).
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
            Opened.Add(uri);
            return Task.CompletedTask;
        }

        public static Task OpenAsync(Uri uri) => OpenAsync(uri.ToString());
    }
}
