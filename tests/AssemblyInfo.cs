using Xunit;

// The app keeps one Application.Current and one UI loop: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
