/*
 * Represents one tagged UI command: its execute and update handlers, its enabled and visible
 * state, and the UI controls bound to it. Setting Enabled or Visible pushes the value to each
 * bound control through the executor that the owning CommandManager holds for that control's type.
 * Manager must therefore be set before controls are added or state is changed; CommandList.Add
 * sets it. Execute and ProcessUpdates call their handlers only when the events have subscribers.
 */
using System.Windows.Forms;
using System;

namespace MilaTix.Revit.Extentions.BIDGUI.CommandManager
{
    public class Command
    {
        public bool enabled;
        public delegate void ExecuteHandler(Object sender, EventArgs e);
        public delegate void UpdateHandler(Command cmd);

        private CommandManager _commandManager;
        private CommandUIInstances _commandUIInstances;
        public event UpdateHandler OnUpdate;
        public event ExecuteHandler OnExecute;
        private string _tag;
        public bool visible = true;

        public Command(string tag, ExecuteHandler handlerExecute, UpdateHandler handlerUpdate = null)
        {
            // The collection keeps a reference back to this command, so inserting a control can
            // register it with the executor for its type.
            _commandUIInstances = new CommandUIInstances(this);
            _tag = tag;
            // Adding a null handler leaves the event with no subscribers, so ProcessUpdates then
            // does nothing.
            OnUpdate += handlerUpdate;
            OnExecute += handlerExecute;
        }
        public void Execute(Object sender, EventArgs e)
        {
            if (OnExecute != null)
            {

                OnExecute(sender, e);
            }

        }
        internal void ProcessUpdates()
        {
            if (OnUpdate != null)
            {
                OnUpdate(this);
            }
        }

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                // The field is set before the loop, so the getter returns the new value even when
                // there are no bound controls.
                enabled = value;
                foreach (object o in _commandUIInstances)
                {
                    // GetExecutor returns null when no executor is registered for the control's
                    // exact type name, so each bound control's type needs a registered executor.
                    Manager.GetExecutor(o).Enable(o, enabled);
                }
            }
        }

        public bool Visible
        {
            get
            {
                return visible;
            }
            set
            {
                visible = value;
                foreach (object o in _commandUIInstances)
                {
                    // Each bound control gets the same value; for menu items, the executor also
                    // cascades it to their drop-down items.
                    Manager.GetExecutor(o).SetVisible(o, visible);
                }
            }
        }

        public string Tag
        {
            get { return _tag; }
        }

        public override string ToString()
        {
            return Tag;
        }

        #region Properties for connection manager

        /// <summary>
        /// gets the CommandManager who's managing this command
        /// </summary>
        public CommandManager Manager
        {
            get { return _commandManager; }
            set { _commandManager = value; }
        }

        /// <summary>
        /// Gets the CommandUIInstances collection
        /// </summary>
        public CommandUIInstances UIInstances
        {
            get { return _commandUIInstances; }
        }

        #endregion
    }
}
