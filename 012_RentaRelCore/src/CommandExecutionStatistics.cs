using System;

namespace RentaRel.Core
{
    /// <summary>
    /// The text of an executed command and how long it ran.
    /// </summary>
    [Serializable]
    public sealed class CommandExecutionStatistics
    {
        private readonly DateTime startTime;

        /// <summary>
        /// Starts timing the command.
        /// </summary>
        public CommandExecutionStatistics(string commandText)
        {
            this.CommandText = commandText;
            this.startTime = DateTime.UtcNow;
        }

        public string CommandText { get; private set; }

        /// <summary>The time from construction to <see cref="StopTime"/>; zero until it is called.</summary>
        public TimeSpan ExecutionTime { get; private set; }

        /// <summary>
        /// Stops timing the command.
        /// </summary>
        public void StopTime()
        {
            this.ExecutionTime = DateTime.UtcNow - this.startTime;
        }
    }
}
