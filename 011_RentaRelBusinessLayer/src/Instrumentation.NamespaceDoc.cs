namespace RentaRel.BusinessLayer.Instrumentation
{
    /// <summary>
    /// The RentaRel.BusinessLayer.Instrumentation namespace holds no types yet. Code generated for an
    /// application (Northwind) imports it, so this class makes the namespace exist.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
