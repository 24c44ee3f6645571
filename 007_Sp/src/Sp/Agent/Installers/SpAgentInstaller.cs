/*
 * Runs during installation: after the base installer steps finish, it sets up the agent's shared
 * license storage.
 */
using System.ComponentModel;
using System.Configuration.Install;
using System.Runtime.InteropServices;

namespace Sp.Agent.Installers
{
    [RunInstaller(true)]
    [ComVisible(false)]
    public class SpAgentInstaller : Installer
    {
        public override void Install(System.Collections.IDictionary stateSaver)
        {
            base.Install(stateSaver);

            SpAgent.Configuration.InitializeSharedLicenseStorage();
        }
    }
}
