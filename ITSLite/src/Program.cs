using System;
using System.Globalization;
using System.Windows.Forms;
using System.IO;
using ITSLite.Properties;
using ITSLite.ApplicationLayer;

namespace ITSLite
{
    static class Program
    {
        
        [STAThread]
        static void Main(string[] args)
        {
            //Save the InstallFolder name so the configuration file works on whatever directory the exe is in
            //This way we can support having the Protocol folder outside of the install folder
            Settings.Default.softwareInstallationPath = System.IO.Path.GetDirectoryName(Application.ExecutablePath);
            // Taken after the assignment above, so the defaults below follow the exe's current
            // folder.
            string baseLocation = Settings.Default.softwareInstallationPath;

            // Only empty settings fall back to folders under the install path, so a user-chosen
            // location survives restarts; e.g. install at C:\Tools gives C:\Tools\Protocols\pdf.
            Settings.Default.pdfPath = String.IsNullOrEmpty(Settings.Default.pdfPath) ?
                baseLocation + "\\Protocols\\pdf" : Settings.Default.pdfPath;
            Settings.Default.txtPath = String.IsNullOrEmpty(Settings.Default.txtPath) ?
                baseLocation + "\\Protocols\\txt" : Settings.Default.txtPath;
            
            if (args.Length > 0)
            {
                // Only the first argument is checked, case-insensitively; any other value still
                // runs in Normal mode.
                ProPushController.StartProPush( (args[0].ToLower(CultureInfo.InvariantCulture) == "/service" ) ? ProPushController.ProgramRunMode.Service
                    : ProPushController.ProgramRunMode.Normal);
            }

            else ProPushController.StartProPush(ProPushController.ProgramRunMode.Normal);
        }       
    }
}
