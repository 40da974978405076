// Stand-in for Plugin.StoreReview: records each review request (the device shows it).
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Plugin.StoreReview
{
    public interface IStoreReview
    {
        Task RequestReview(bool testMode = false);
    }

    public sealed class StoreReviewImplementation : IStoreReview
    {
        /// <summary>How many times a review was asked for.</summary>
        public static int Requests { get; private set; }

        public Task RequestReview(bool testMode)
        {
            // Only counts, where the plugin shows the store's review prompt.
            Requests++;
            return Task.CompletedTask;
        }
    }

    public static class CrossStoreReview
    {
        public static IStoreReview Current { get; } = new StoreReviewImplementation();
    }
}
