/*
 * Builds the application-wide GlobalMembers instance, with a ThreadQueueManager, at startup and
 * makes sure its ProfileTempPath folder exists. On exit it deletes that folder and everything
 * inside it.
 */
using Prisarex.AstronomyV2.UI.Controls.Custom.ThreadQueue.Controllers;

namespace Prisarex.AstronomyV2.UI
{
    public partial class App
    {
        public static GlobalMembers GlobalVars { get; set; }

        public App()
        {
            GlobalVars = new GlobalMembers {ThreadQueueManager = new ThreadQueueManager(maxQueueLength: 4, interval: 300)};
            System.IO.Directory.CreateDirectory(GlobalVars.ProfileTempPath);
        }

        protected override void OnExit(System.Windows.ExitEventArgs e)
        {
            base.OnExit(e);
            // Any error while deleting the folder is swallowed, so a locked or vanished file never
            // disrupts shutdown.
            try
            {
                if (System.IO.Directory.Exists(GlobalVars.ProfileTempPath))
                {
                    System.IO.Directory.Delete(GlobalVars.ProfileTempPath, true);
                }
            }
            catch
            {
            }
        }
    }
}
