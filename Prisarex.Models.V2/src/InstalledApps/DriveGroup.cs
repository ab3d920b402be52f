/*
 * Groups installed-application summaries under one volume; the constructor stores the given array
 * reference as is.
 */
namespace Prisarex.Models.V2.InstalledApps
{
    public class DriveGroup : IDriveGroup
    {
        public DriveGroup(string volume, InstalledAppSummary[] summaries)
        {
            Volume = volume;
            Summaries = summaries;
        }

        public string Volume { get; set; }

        public InstalledAppSummary[] Summaries { get; set; }
    }
}
