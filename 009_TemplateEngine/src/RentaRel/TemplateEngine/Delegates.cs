/*
 * Generic delegate types for a parameterless function and for a one-argument function.
 */
namespace RentaRel.TemplateEngine
{
	internal static class Delegates
	{
		public delegate TRetVal Function<TRetVal>();
		public delegate TRetVal Function<TRetVal,TArg>( TArg arg );
	}
}
