using System;
using Prisarex.AstronomyV2.UI.Enums;

namespace Prisarex.AstronomyV2.UI.Controls.Main.Models
{
    /// <summary>
    /// One entry of the activity log.
    /// </summary>
    public class LogModel
    {
        public LogEntryType LogType { get; set; }
        public DateTime DateStamp { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
        public string Description { get; set; }
    }
}
