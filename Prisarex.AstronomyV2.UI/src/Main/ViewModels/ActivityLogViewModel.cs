/*
 * Holds the in-memory activity log as an observable collection that views bind to, and appends
 * timestamped entries to it.
 */
using System;
using Prisarex.AstronomyV2.UI.Controls.Main.Models;
using Prisarex.Extensions.Models;

namespace Prisarex.AstronomyV2.UI.Controls.Main.ViewModels
{
    public class ActivityLogViewModel
    {
        #region Constructor

        public ActivityLogViewModel()
        {
            Entries = new ObservableCollectionEx<LogModel>();
        }

        #endregion

        #region Properties

        public ObservableCollectionEx<LogModel> Entries { get; internal set; }

        #endregion

        #region Methods

        public void AddEntry(Enums.LogEntryType type, string title, string message, string description = "")
        {
            // An empty or omitted description falls back to the message, so every entry has one.
            // DateStamp is the local time of the call.
            if (string.IsNullOrEmpty(description))
                description = message;

            Entries.Add(new LogModel
            {
                LogType = type,
                DateStamp = DateTime.Now,
                Title = title,
                Message = message,
                Description = description,
            });
        }

        #endregion

    }
}
