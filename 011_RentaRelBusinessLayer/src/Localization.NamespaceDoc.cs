namespace RentaRel.BusinessLayer.Localization
{
    /// <summary>
    /// The RentaRel.BusinessLayer.Localization namespace holds no types yet. Code generated for an
    /// application (Northwind) imports it, so this class makes the namespace exist.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
