using Xunit;

// The app and the stand-ins keep static state and share serial ports: one test class at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
