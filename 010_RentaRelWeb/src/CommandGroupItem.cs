namespace RentaRel.Web
{
    /// <summary>
    /// An entry of a <see cref="CommandGroupStyle"/>: either a command or a nested group.
    /// </summary>
    public class CommandGroupItem
    {
        private CommandStyle command;
        private CommandGroupStyle group;

        public CommandGroupItem(CommandStyle command)
        {
            this.command = command;
        }

        public CommandGroupItem(CommandGroupStyle group)
        {
            this.group = group;
        }

        /// <summary>
        /// The command of this entry, or null when it is a group.
        /// </summary>
        public CommandStyle Command
        {
            get { return this.command; }
        }

        /// <summary>
        /// The nested group of this entry, or null when it is a command.
        /// </summary>
        public CommandGroupStyle Group
        {
            get { return this.group; }
        }
    }
}
