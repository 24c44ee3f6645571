/*
 * Supplies the machine-wide application data folder and prepares a directory so the built-in local
 * Users group gets configured access.
 */
using System;
using System.IO;
using System.Security.Principal;
using Sp.Agent.Configuration;

namespace Sp.Agent
{
    static class MultiUserStorageStrategy
    {
        /// <summary>
        /// DoNotVerify returns the path without checking that the folder exists.
        /// </summary>
        public static string ProgramDataFolderPath =>
            Environment.GetFolderPath(
                Environment.SpecialFolder.CommonApplicationData,
                Environment.SpecialFolderOption.DoNotVerify);

        public static void InitializeDirectory(DirectoryInfo directoryInfo)
        {
            LocalStoreInitialization.EnsureExistsAndConfigureAccessFor(UsersLocalGroupSid, directoryInfo);
        }

        static SecurityIdentifier UsersLocalGroupSid =>
            new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, (SecurityIdentifier)null);
    }
}
