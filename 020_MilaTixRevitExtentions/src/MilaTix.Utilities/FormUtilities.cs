using System.Linq;
using System.Windows.Forms;

namespace MilaTix.Utilities
{
    public static class FormUtilities
    {
        /// <summary>The open form of that name; null when none is open.</summary>
        public static Form GetFormOpen(string name)
        {
            return Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Name == name);
        }
    }
}
