/*
 * Carries the tracking switch, which starts on, and the client id that Ga4Helper reads and fills
 * in.
 */
using System.Security.AccessControl;
using System.Windows;

namespace MilaTix.DataAnalytics.GoogleAnalytics
{
    public class Ga4Config
    {
        public bool Ga4Enabled { get; set; } = true;
        public string Ga4UserId { get; set; } = "";

        public void Save()
        {
            MessageBox.Show("Not implemented");
        }
    }
}
