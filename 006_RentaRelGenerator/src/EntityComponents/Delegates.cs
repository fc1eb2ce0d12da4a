namespace RentaRel.Generator.EntityComponents
{
    /// <summary>
    /// For use in .NET 2.0 to be as close to the .NET 3.5 Func and Action as possible.
    /// </summary>
    internal static class Delegates
    {
        /// <summary>
        /// Parameterless and one-argument counterparts of Func, with the return type listed first.
        /// </summary>
        public delegate TRetVal Function<TRetVal>();
        public delegate TRetVal Function<TRetVal, TArg>(TArg arg);
    }
}
