/*
 * Enumerates the three outcomes with which a form can close.
 */
namespace RentaRel.Web
{
    public enum CloseFormStatus { Cancel, Success, Error }
}
