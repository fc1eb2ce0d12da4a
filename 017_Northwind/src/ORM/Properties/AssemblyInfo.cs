using System.Runtime.CompilerServices;

// The tests call the internal SP class.
[assembly: InternalsVisibleTo("Northwind.Tests")]
