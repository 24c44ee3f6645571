/*
 * Base for executors that work per control type. Subclasses apply enabled and visible state to a
 * control. The shared Hashtable maps each registered control to its command, so click handlers can
 * find which command to run.
 */
using System.Collections;

namespace MilaTix.Revit.Extentions.BIDGUI.CommandManager
{
    /// <summary>
    /// Base abstract class for all UI type specific Command executors
    /// </summary>
    public abstract class CommandExecutor
    {
        public string executorName = string.Empty;
        protected Hashtable hashInstances = new Hashtable();
        public abstract void Enable(object item, bool bEnable);
        public abstract void SetVisible(object item, bool visible);
        public virtual void InstanceAdded(object item, Command cmd)
        {
            hashInstances.Add(item, cmd);
        }
        protected Command GetCommandForInstance(object item)
        {
            return hashInstances[item] as Command;
        }
    }
}
