/*
 * Pairs a volume with an estimated size; the constructor's size argument becomes EstimatedSize.
 */
namespace Prisarex.Models.V2.InstalledApps
{
    public class InstalledAppSummary : IInstalledAppSummary
    {
        public InstalledAppSummary(string volume, long size)
        {
            Volume = volume;
            EstimatedSize = size;
        }

        public string Volume { get; set; }

        public long EstimatedSize { get; set; }
    }
}
