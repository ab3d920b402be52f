/*
 * Builds a WMI query over Win32_NTLogEvent that the provider base class pulls. It selects record
 * number, log name, type, time, event code, insertion strings, source and message. An id other
 * than -1 limits the query to one record number. Otherwise the query covers the Application,
 * Security and System logs within a time window, by default the 24 hours before construction.
 * UpdateQuery replaces the whole query builder and can be called again with a new window.
 */
using Prisarex.Models.V2.Events;
using Prisarex.WMI.Framework.V2;
using System;
using System.Globalization;
using System.Management;
namespace Prisarex.WMI.V2.Events
{
    /// <summary>An event information provider.</summary>
    /// <seealso cref="T:Prisarex.WMI.Framework.V2.WmiPullModelBase{Prisarex.Models.V2.Events.IEventInfo,Prisarex.Models.V2.Events.EventInfo}"/>
    public sealed class EventInfoProvider : WmiPullModelBase<IEventInfo, EventInfo>, IEventInfoProvider
    {
        #region Public Constructors

        /// <summary>Initializes a new instance of the EventInfoProvider class.</summary>
        public EventInfoProvider(ManagementScope ms, int id = -1)
            : base(ms, true)
        {
            //Set default wmi to query
            WmiClass = "Win32_NTLogEvent";

            //Id to filter by
            Id = id.ToString(CultureInfo.InvariantCulture);

            // UpdateQuery reads WmiClass and Id, so it must run after both are set.
            UpdateQuery(DateTime.Now.AddHours(-24), DateTime.Now);
        }

        /// <summary>Updates the query.</summary>
        public void UpdateQuery(DateTime startDate, DateTime endDate)
        {
            //Build default query
            QueryBuilder = new WmiQueryBuilder<IEventInfo>(WmiClass)
                .AddProperty(a => a.RecordNumber, "RecordNumber")
                .AddProperty(a => a.LogFile, "LogFile")
                .AddProperty(a => a.Type, "Type")
                .AddProperty(a => a.TimeGenerated, "TimeGenerated")
                .AddProperty(a => a.EventCode, "EventCode")
                .AddProperty(a => a.InsertionStrings, "InsertionStrings")
                .AddProperty(a => a.SourceName, "SourceName")
                .AddProperty(a => a.Message, "Message");

            // Id is the invariant-culture text of the constructor's int, so only -1 means no
            // record filter. Any other number, negatives included, yields a RecordNumber clause,
            // and startDate and endDate are then ignored.
            if (!Id.Equals("-1"))
            {
                QueryBuilder.AddClause("RecordNumber=" + Id);
            }
            else
            {
                //set time
                TimeZoneInfo tzi = TimeZoneInfo.Local;
                // The offset is the negated local UTC offset in hours, so adding it turns local
                // times into UTC. At UTC+2 the offset is -2, and 14:00 local becomes 12:00.
                var offset = (-1) * tzi.GetUtcOffset(DateTime.Now).TotalHours;
                // This is the WMI DMTF datetime layout. The "-000" suffix is a zero-minute UTC
                // offset, which matches the conversion above.
                var sT = startDate.AddHours(offset).ToString("yyyyMMddHHmmss.ffffff") + "-000";
                var eT = endDate.AddHours(offset).ToString("yyyyMMddHHmmss.ffffff") + "-000";

                // The parentheses keep the OR over the three log names grouped, so it cannot mix
                // with the time clause.
                QueryBuilder.AddClause("(Logfile = 'Application' OR Logfile = 'Security' OR Logfile = 'System')").AddClause($"(TimeGenerated >= '{sT}' AND TimeGenerated  <= '{eT}')");
            }

            //Set default updateType
            Update(UpdateType.Pull);
        }

        /// <summary>Refreshes this object.</summary>
        public override void Refresh()
        {
            // The time clause holds fixed timestamps, so repeated refreshes query the same window
            // until UpdateQuery is called again.
            Pull();
        }
        #endregion
    }
}
