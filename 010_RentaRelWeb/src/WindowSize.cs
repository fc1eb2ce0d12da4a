/*
 * Enumerates default, small and large window sizes.
 */
namespace RentaRel.Web
{
    public enum WindowSize
    {
        Default,
        Small,
        Large
    }
}
