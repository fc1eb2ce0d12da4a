namespace RentaRel.Generator
{
    /// <summary>
    /// One line of generator progress: a message and the percentage done (0..99 while running,
    /// 100 when finished).
    /// </summary>
    public sealed class GenerationTraceItem
    {
        public GenerationTraceItem(string message, int progressPercentage)
        {
            Message = message;
            ProgressPercentage = progressPercentage;
        }

        public string Message { get; private set; }

        public int ProgressPercentage { get; private set; }
    }
}
