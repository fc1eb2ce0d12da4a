namespace RentaRel.BusinessLayer.LegacyTypes
{
    /// <summary>
    /// The RentaRel.BusinessLayer.LegacyTypes namespace holds no types yet. Code generated for an
    /// application (Northwind) imports it, so this class makes the namespace exist.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
