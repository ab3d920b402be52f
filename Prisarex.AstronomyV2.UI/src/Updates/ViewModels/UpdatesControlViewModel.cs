/*
 * Lists installed hot fixes, read through a WMI collection, as UpdatesModel rows in
 * PrimaryViewItems. ProcessDataAsync refreshes the collection and skips entries already listed by
 * hot fix ID. For each new entry it normalizes install date, description, caption and installer,
 * then counts it in RecordCount; after the loop it runs the Action passed as state. UpdateUI
 * handles the first load, re-sorts later while the control has focus and refreshes the status bar
 * total. GoToUpdateLink, reached through GoToUpdateLinkCmd, opens the selected row's caption when
 * it is an http or https address.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.Security.Principal;
using Prisarex.AstronomyV2.UI.Controls.Base.ViewModels;
using Prisarex.AstronomyV2.UI.Controls.Updates.Commands;
using Prisarex.AstronomyV2.UI.Controls.Updates.Models;
using Prisarex.AstronomyV2.WMI;
using Prisarex.AstronomyV2.WMI.OperatingSystem;
using Prisarex.AstronomyV2.WMI.Updates;

namespace Prisarex.AstronomyV2.UI.Controls.Updates.ViewModels
{
    public class UpdatesControlViewModel : TabContentControlViewModelBase<UpdatesModel>
    {
        /// <summary>
        /// Refreshed on each ProcessDataAsync; its Data entries become UpdatesModel rows.
        /// </summary>
        private readonly UpdateInfoCollection _updateInfoCollection;
        private string _statusBarTotalUpdatesText = "Total Updates: 0";
        public string StatusBarTotalUpdatesText { get { return _statusBarTotalUpdatesText; } set { SetValue(() => StatusBarTotalUpdatesText, ref _statusBarTotalUpdatesText, ref value); } }
        public GoToUpdateLinkCommand GoToUpdateLinkCmd { get; set; }
        /******************************
         * Constructor               **
         * ***************************/
        public UpdatesControlViewModel(ManagementScope ms, OperatingSystemStaticInfo osstatic)
        {
            MScope = ms;
            OSstatic = osstatic;
            // The command holds this view model and calls GoToUpdateLink when executed.
            GoToUpdateLinkCmd = new GoToUpdateLinkCommand(this);
            _updateInfoCollection  = new UpdateInfoCollection(MScope);
        }
        /******************************
         * UpdateUI                  **
         * ***************************/
        public override void UpdateUI(object state)
        {
            // Nothing runs until PrimaryViewItems exists: no first-load events, no status text and
            // no OnUpdated.
            if (PrimaryViewItems == null) return;
            if (IsFirstLoad)
            {
                // Clearing the selection, clearing the flag and raising OnFirstLoad share one
                // guard. An exception skips the remaining steps, but OnFirstLoadCompleted below is
                // still raised. If the exception comes before IsFirstLoad is cleared, the next
                // call runs this block again.
                try
                {
                    //set current view item to null
                    CurrentViewItem = null;
                    IsFirstLoad = false;
                    OnFirstLoad(this, null);
                }
                catch
                {
                    //do nothing
                }
                OnFirstLoadCompleted(this, null);
            }
            else
            {
                // After the first load, rows are re-sorted only while the control has focus.
                if (IsControlInFocus)
                {
                    //force sorting
                    UpdateSort();
                }
            }
            // Formats the count with group separators; for example, 1234 gives "Total Updates:
            // 1,234", using the current culture's separator.
            StatusBarTotalUpdatesText = "Total Updates: " + RecordCount.ToString("#,##0");

            base.UpdateUI(null);
            OnUpdated(this, null);
        }

        /******************************
         * Process Data Async        **
         * ***************************/
        public override void ProcessDataAsync(object state)
        {
            // The outer catch covers Refresh and sorting. A failure there leaves the list
            // unchanged, and the continuation below still runs.
            try
            {
                _updateInfoCollection.Refresh();
                // Entries are ordered by the raw InstalledOn string, descending, and copied to a
                // list before the loop.
                var updateData = _updateInfoCollection.Data.OrderByDescending(x => x.InstalledOn).ToList();
                for (var i = 0; i < updateData.Count; i++)
                {
                    // Each entry has its own catch, so one failing entry is dropped without
                    // stopping the rest.
                    try
                    {
                        //check to make sure the update is not already in the collection
                        var u = updateData[i];
                        // The duplicate check uses the key the row will get: ServicePackInEffect
                        // when HotFixID is "File 1", otherwise HotFixID. Rows added earlier in
                        // this loop are checked too, so a repeat within one batch is added once.
                        string name = u.HotFixID == "File 1" ? u.ServicePackInEffect : u.HotFixID;
                        var test = PrimaryViewItems.Where(upd => upd.HotFixID == name).ToList();
                        if (test.Count == 0)
                        {
                            var uvm = new UpdatesModel();                            
                            var updateID = u.HotFixID;
                            // Entries whose HotFixID contains "{" are skipped entirely and not
                            // counted.
                            if (updateID.IndexOf("{", StringComparison.Ordinal) == -1)
                            {
                                //Hot fix ID
                                uvm.HotFixID = updateID;
                                if (uvm.HotFixID == "File 1")
                                {
                                    //this happened with an item almost empty
                                    uvm.HotFixID = u.ServicePackInEffect;
                                }
                                
                                
                                //Installed On
                                var io = u.InstalledOn;
                                if (!string.IsNullOrEmpty(io))
                                {
                                    try
                                    {
                                        // Outside version 6.0 the value is treated as M/D/YYYY.
                                        // For example, "3/7/2021" becomes "03/07/2021" with sort
                                        // key 20210307. Anything that does not split into three
                                        // parts gets "(none)" and 0.
                                        if (!OSstatic.Version.Equals(6.0))
                                        {
                                            //it is in M/D/YYYY format
                                            var parts = io.Split('/');
                                            if (parts.Length == 3)
                                            {
                                                var month = parts[0].PadLeft(2, '0');
                                                var day = parts[1].PadLeft(2, '0');
                                                var year = parts[2];
                                                uvm.InstalledOn = month + "/" + day + "/" + year;
                                                // Convert.ToInt64 throws on non-digit parts; the
                                                // catch below then resets the row to "(none)" and 0.
                                                uvm.InstalledOnRaw = Convert.ToInt64(year + month + day);
                                            }
                                            else
                                            {
                                                uvm.InstalledOnRaw = 0;
                                                uvm.InstalledOn = "(none)";
                                            }
                                        }
                                        else
                                        {
                                            //it is a file time value
                                            var dt = UpdateOperation.ConvertFileTimeToDateTime(io);
                                            // On version 6.0 the display text and the numeric sort
                                            // key both come from the same converted DateTime.
                                            uvm.InstalledOn = dt.ToString("MM/dd/yyyy");
                                            uvm.InstalledOnRaw = Convert.ToInt64(dt.ToString("yyyyMMdd"));
                                        }
                                    }
                                    catch
                                    {
                                        //it is in an unknown format 
                                        uvm.InstalledOnRaw = 0;
                                        uvm.InstalledOn = "(none)";
                                    }
                                }
                                else
                                {
                                    uvm.InstalledOnRaw = 0;
                                    uvm.InstalledOn = "(none)";
                                }
                                //Description
                                var description = u.Description;
                                // The full description goes to the tooltip, and the shown text is
                                // cut to 60 characters plus "...", so a 75-character text displays
                                // as 63. An empty description leaves both unset.
                                if (!string.IsNullOrEmpty(description))
                                {
                                    uvm.DescriptionTooltip = description;
                                    if (description.Length > 60)
                                    {
                                        description = description.Substring(0, 60) + "...";
                                    }
                                    uvm.Description = description;
                                }

                                //Caption
                                if (OSstatic.Version >= 6.0)
                                {
                                    // From version 6.0 upward the caption is shown truncated like
                                    // the description, with the full text behind a prefix in the
                                    // tooltip. A null caption throws here, and the per-item catch
                                    // drops the entry.
                                    var thc = u.Caption;
                                    uvm.CaptionTooltip = "Click to navigate to:\n\n" + thc;
                                    if (thc.Length > 60)
                                    {
                                        thc = thc.Substring(0, 60) + "...";
                                    }
                                    uvm.Caption = thc;
                                }
                                else
                                {
                                    uvm.Caption = "Not supported in this version of Windows.";
                                }

                                //the installed by value comes back as a sid
                                uvm.InstalledBy = u.InstalledBy;
                                try
                                {
                                    if (OSstatic.Version.Equals(6.0)) //installedby property is not supported in windows xp and windows 2003
                                    {
                                        // The raw value is parsed as a SID and translated to an
                                        // account name. Any failure there blanks InstalledBy,
                                        // while on other versions the raw value is kept.
                                        var id = new SecurityIdentifier(u.InstalledBy);
                                        var sid = id.Translate(typeof(NTAccount));
                                        uvm.InstalledBy = sid.Value;  
                                    }
                                        
                                }
                                catch
                                {
                                    uvm.InstalledBy = "";    
                                }
                                // RecordCount grows by one per added row and is what UpdateUI
                                // shows in the status bar.
                                PrimaryViewItems.Add(uvm);
                                RecordCount += 1;
                            }
                        }
                    }
                    catch
                    {
                        //do nothing
                    }
                }
            }
            catch
            {
                //do nothing
            }
            // Runs the Action from state after every refresh, including one cut short by an
            // exception.
            var myaction = state as Action;
            myaction();
        } //end of method

        /// <summary>
        /// Acts only when the selected row's caption contains "http" and parses as an absolute http
        /// or https URI. Process.Start then hands the caption string to the shell, and any
        /// exception is swallowed.
        /// </summary>
        public void GoToUpdateLink()
        {
            try
            {
                if (CurrentViewItem != null)
                {
                    //copy the reference to a local variable to avoid thread conflicts
                    var vitem = CurrentViewItem.Caption;
                    Uri uri;
                    if (vitem.IndexOf("http", StringComparison.Ordinal) != -1
                        && Uri.TryCreate(vitem, UriKind.Absolute, out uri)
                        && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
                    {
                        Process.Start(vitem);
                    }
                }
            }
                
            catch
            {
                //do nothing, fail silently
            }
        }
        
    }
}
