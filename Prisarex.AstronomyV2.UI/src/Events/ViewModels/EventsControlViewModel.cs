#region using

using System;
using System.Linq;
using System.Management;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Prisarex.AstronomyV2.UI.Controls.Base.ViewModels;
using Prisarex.AstronomyV2.UI.Controls.Events.Controllers;
using Prisarex.AstronomyV2.UI.Controls.Events.Models;
using Prisarex.AstronomyV2.UI.Helpers;
using Prisarex.AstronomyV2.WMI;
using Prisarex.AstronomyV2.WMI.OperatingSystem;

#endregion

namespace Prisarex.AstronomyV2.UI.Controls.Events.ViewModels
{
    /// <summary>
    /// Events tab view model over Win32_NTLogEvent. The first pass reads the last day of every
    /// log; later passes read only what is newer than the newest event seen. Rows are kept by log
    /// file and record number.
    /// </summary>
    public class EventsControlViewModel : TabContentControlViewModelBase<EventsModel>
    {
        private const int FirstLoadHours = 24;
        private string _newestTimeGenerated;
        private string _statusBarTotalEventsText = "Total Events: 0";

        public event EventHandler ShowMask;
        public event EventHandler HideMask;

        public string StatusBarTotalEventsText
        {
            get { return _statusBarTotalEventsText; }
            set { SetValue("StatusBarTotalEventsText", ref _statusBarTotalEventsText, ref value, null); }
        }

        public EventsControlViewModel(ManagementScope ms, OperatingSystemStaticInfo osstatic)
        {
            MScope = ms;
            OSstatic = osstatic;
            // DMTF time, compared as text by WMI: the first pass starts one day back (UTC).
            _newestTimeGenerated = DateTime.UtcNow.AddHours(-FirstLoadHours).ToString("yyyyMMddHHmmss") + ".000000+000";
        }

        public override void UpdateUI(object state)
        {
            if (PrimaryViewItems != null)
            {
                if (IsFirstLoad)
                {
                    try
                    {
                        CurrentViewItem = null;
                        IsFirstLoad = false;
                        OnFirstLoad(this, null);
                    }
                    catch
                    {
                        //skip
                    }
                    OnFirstLoadCompleted(this, null);
                }
                else if (IsControlInFocus)
                {
                    UpdateSort();
                }
                StatusBarTotalEventsText = "Total Events: " + RecordCount.ToString("#,##0");
                base.UpdateUI(null);
                OnUpdated(this, null);
            }
        }

        public override void ProcessDataAsync(object state)
        {
            if (IsFirstLoad || IsControlInFocus)
            {
                bool masked = IsFirstLoad;
                if (masked) RaiseOnUIThread(ShowMask);
                try
                {
                    string query = "SELECT LogFile, RecordNumber, EventType, Type, TimeGenerated, EventCode, SourceName, InsertionStrings, Message FROM Win32_NTLogEvent WHERE TimeGenerated >= '" + _newestTimeGenerated + "'";
                    using (var searcher = new ManagementObjectSearcher(MScope, new WqlObjectQuery(query)))
                    {
                        foreach (ManagementBaseObject wmiObj in searcher.Get())
                        {
                            try
                            {
                                string logFile = Convert.ToString(wmiObj["LogFile"]);
                                int recordNumber = Convert.ToInt32(wmiObj["RecordNumber"]);
                                string timeGenerated = Convert.ToString(wmiObj["TimeGenerated"]);
                                if (string.CompareOrdinal(timeGenerated, _newestTimeGenerated) > 0)
                                    _newestTimeGenerated = timeGenerated;
                                // The boundary second is read again on the next pass, so known
                                // records are skipped.
                                if (PrimaryViewItems.Any(ev => ev.RecordNumber == recordNumber && ev.LogFile == logFile)) continue;
                                PrimaryViewItems.Add(BuildEvent(wmiObj, logFile, recordNumber, timeGenerated));
                            }
                            catch
                            {
                            }
                        }
                    }
                    RecordCount = PrimaryViewItems.Count;
                }
                catch
                {
                    //skip
                }
                if (masked) RaiseOnUIThread(HideMask);
            }
            Action methodRef = state as Action;
            if (methodRef != null) methodRef();
        }

        private static EventsModel BuildEvent(ManagementBaseObject wmiObj, string logFile, int recordNumber, string timeGenerated)
        {
            int eventType = Convert.ToInt32(wmiObj["EventType"]);
            string[] insertionStrings = wmiObj["InsertionStrings"] as string[];
            string message = Convert.ToString(wmiObj["Message"]);
            return new EventsModel
            {
                LogFile = logFile,
                RecordNumber = recordNumber,
                Type = eventType,
                TypeStyle = EventController.GetEventTypeIcon(EventController.GetEventType(eventType)),
                TypeTooltip = Convert.ToString(wmiObj["Type"]),
                TimeGenerated = GeneralOperation.WmiStringToDate(timeGenerated, true),
                EventCode = Convert.ToInt32(wmiObj["EventCode"]),
                SourceName = Convert.ToString(wmiObj["SourceName"]),
                InsertionStrings = insertionStrings != null ? string.Join(", ", insertionStrings) : "",
                Message = message,
                MessageTooltip = StringHelper.SubstringLineFeedText(message, 100)
            };
        }

        private void RaiseOnUIThread(EventHandler handler)
        {
            if (handler != null)
                Application.Current.Dispatcher.Invoke(new Action(() => handler(this, EventArgs.Empty)));
        }

        public void ContextMenuContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            try
            {
                var row = ((FrameworkElement)e.OriginalSource).DataContext as EventsModel;
                if (row != null)
                    CurrentViewItem = row;
                else
                    e.Handled = true;
            }
            catch
            {
                e.Handled = true;
            }
        }

        public void DataGrid1MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var element = e.OriginalSource as FrameworkElement;
            var row = element != null ? element.DataContext as EventsModel : null;
            if (row != null)
            {
                CurrentViewItem = row;
                OpenPropertiesDialogue();
            }
        }
    }
}
