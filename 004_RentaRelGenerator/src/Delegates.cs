namespace RentaRel.Generator
{
    /// <summary>
    /// Holds RentaRel.Generator related delegate types.
    /// </summary>
    public static class Delegates
    {
        /// <summary>
        /// Function taking a single argument and returning a value.
        /// </summary>
        public delegate TRetVal Function<TRetVal, TArg>(TArg arg);
    }

    /// <summary>
    /// Describes method that builds code generators.
    /// </summary>
    public delegate ICodeGenerator CodeGeneratorBuilderMethod(ICodeGeneratorProperties properties);
    /// <summary>
    /// Describes method that builds code generator properties.
    /// </summary>
    public delegate ICodeGeneratorProperties CodeGeneratorPropertiesBuilderMethod(); 
}
