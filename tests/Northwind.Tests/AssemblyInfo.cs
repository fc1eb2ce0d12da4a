using Xunit;

// The tests share the Northwind tables, the caches and the descriptors' settings: one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
