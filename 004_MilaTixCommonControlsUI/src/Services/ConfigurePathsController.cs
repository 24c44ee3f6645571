using System.IO;

namespace MilaTix.CommonControls.Services
{
    /// <summary>
    /// Where a tool keeps its configurations. Create().SetInitialPersonalPath(p).GetActiveLocation() gives the
    /// user's own folder p, created when missing.
    /// </summary>
    public class ConfigurePathsController
    {
        private string _personalPath;

        public static ConfigurePathsController Create()
        {
            return new ConfigurePathsController();
        }

        public ConfigurePathsController SetInitialPersonalPath(string personalPath)
        {
            _personalPath = personalPath;
            return this;
        }

        public string GetActiveLocation()
        {
            Directory.CreateDirectory(_personalPath);
            return _personalPath;
        }
    }
}
