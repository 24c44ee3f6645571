/*
 * Holds the UI controls bound to one command. Every insert notifies the executor for the control's
 * type, so the control's events get hooked to the command. Remove only drops the control from the
 * list.
 */
using System.Collections;
namespace MilaTix.Revit.Extentions.BIDGUI.CommandManager
{
    public class CommandUIInstances : CollectionBase
    {
        private Command _command;

        internal CommandUIInstances(Command command)
        {
            this._command = command;
        }
        public void Add(object instance)
        {
            this.List.Add(instance);
        }
        public void Add(object[] items)
        {
            foreach (var item in items)
            {
                this.Add(item);
            }
        }
        public void Remove(object instance)
        {
            this.List.Remove(instance);
        }

        public object this[int index]
        {
            get { return this.List[index]; }
        }

        protected override void OnInsertComplete(int index, object value)
        {
            // The command's Manager must be set, and an executor registered for the value's exact
            // type, before anything is added.
            _command.Manager.GetExecutor(value).InstanceAdded(value, _command);
        }

    }

}
