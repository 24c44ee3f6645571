using System.Collections.Generic;

namespace MilaTix.Revit.Extentions.BIDGUI.CommandManager
{
    /// <summary>
    /// A list of commands
    /// </summary>
    public class CommandList
    {
        /// <summary>
        /// Keyed by command tag, so tags must be unique and non-null.
        /// </summary>
        private Dictionary<string, Command> _commands = new Dictionary<string, Command>();

        public Dictionary<string, Command> Commands
        {
            get { return _commands; }
            set { _commands = value; }
        }

        private CommandManager _commandManager;
        public CommandManager Manager
        {
            get { return _commandManager; }
            set { _commandManager = value; }
        }


        public CommandList(CommandManager commandManager)
        {
            this.Manager = commandManager;
        }

        /// <summary>
        /// Adds a command
        /// </summary>
        /// <param name="command">the command to add</param>
        public void Add(Command command)
        {
            // Manager is set before insertion so later UI-instance additions can find executors.
            command.Manager = this.Manager;
            // Dictionary.Add throws ArgumentException on a duplicate tag.
            _commands.Add(command.Tag, command);
        }

        /// <summary>
        /// gets a command by its name
        /// </summary>
        /// <param name="commandName"></param>
        /// <returns></returns>
        public Command this[string commandName]
        {
            // Throws KeyNotFoundException for an unknown name; check ContainsKey first.
            get { return _commands[commandName]; }
        }

        public bool ContainsKey(string commandName)
        {
            return this.Commands.ContainsKey(commandName);
        }
    }

}
