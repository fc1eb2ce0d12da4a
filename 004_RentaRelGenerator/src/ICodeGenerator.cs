using System;

namespace RentaRel.Generator
{
    /// <summary>
    /// An interface for code generators.
    /// </summary>
    public interface ICodeGenerator
    {
        /// <summary>
        /// Is raised after each item was generated.
        /// </summary>
        event EventHandler<EventArgs<GenerationTraceItem>> ItemGenerated;
        /// <summary>
        /// Is raised after generation was completed.
        /// </summary>
        event EventHandler<EventArgs<GenerationTraceItem>> GenerationCompleted;

        /// <summary>
        /// Generate code with this generator.
        /// </summary>
        void GenerateCode();
        /// <summary>
        /// Stop the generator execution.
        /// </summary>
        void StopGenerator();
    }
}
