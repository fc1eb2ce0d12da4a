namespace Northwind.ORM
{
    /// <summary>
    /// The entity-side factory that OrdersFactory names in its FactoryWrapper attribute. Orders
    /// entities themselves come from OrdersMeta.NewEntity and the OrdersEntity constructors.
    /// </summary>
    public sealed class OrdersEntityFactory
    {
    }
}
