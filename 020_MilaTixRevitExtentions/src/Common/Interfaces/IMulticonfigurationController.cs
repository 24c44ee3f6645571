using System.Data;

namespace MilaTix.Revit.Extentions.Common.Interfaces
{
    /// <summary>The owner of a settings file kept in several named configurations (saved as copies of it).</summary>
    public interface IMulticonfigurationController
    {
        /// <summary>The name of the configuration in use.</summary>
        string GetConfigurationName();

        /// <summary>Takes a new configuration name (false when it can't).</summary>
        bool ChangeConfigurationName(string configurationName);

        /// <summary>The built-in configurations offered besides the saved ones, or null.</summary>
        IDefaultConfigurations DefaultConfiguration { get; }
    }

    public interface IDefaultConfigurations
    {
        /// <summary>Adds rows (Files, Value, FullPath, IsDefault) for the built-in configurations.</summary>
        void AddDefaultConfigurations(ref DataTable configurations);
    }
}
