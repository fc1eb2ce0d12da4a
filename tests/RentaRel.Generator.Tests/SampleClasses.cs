namespace RentaRel.Generator.Tests.Sample
{
    // The small model the .NET generation tests generate code for.

    public class Customer
    {
        public string Name { get; set; }
        public int Age { get; set; }
    }

    public class Product
    {
        public string Code { get; set; }
        public decimal Price { get; set; }
    }

    public class Invoice
    {
        // No parameterless constructor: the generator reports it and goes on without it.
        public Invoice(int number) { Number = number; }
        public int Number { get; private set; }
    }
}
