using Xunit;

// The tests share XmlParser's settings file path and the units switch, which are static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
