/*
 * Runs the protected start action only when the licence check, given the second callback, reports
 * a valid licence.
 */
using System;
using Ac.Gui.Forms;

namespace MilaTix.Licensing
{
    public static class LicencingValidation
    {
        public static void StartIfValid(Action startProtected, Action checkSoftwarePotentialLicencing)
        {
            try
            {
                if (Licenses.IsSpLicenceValid(checkSoftwarePotentialLicencing))
                {
                    startProtected();
                }
            }
            catch (Exception e)
            {
                // Exceptions from the check or from the started action are shown here instead of
                // being rethrown.
                ExceptionHandler.Show(e);
            }
        }
    }
}
