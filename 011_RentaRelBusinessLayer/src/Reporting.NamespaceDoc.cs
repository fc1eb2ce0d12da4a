namespace RentaRel.BusinessLayer.Reporting
{
    /// <summary>
    /// The RentaRel.BusinessLayer.Reporting namespace holds no types yet. Code generated for an
    /// application (Northwind) imports it, so this class makes the namespace exist.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
