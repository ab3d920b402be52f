/*
 * Holds per-logical-processor CPU timing for binding. Each settable property stores its value
 * through ModelBase.SetValue. Privileged, user and processor time each come as a raw long, a
 * double and a display string that callers set separately, while idle and interrupt time have only
 * the raw long.
 */
using Prisarex.Extensions.MVVM.Models;

namespace Prisarex.AstronomyV2.UI.Controls.Performance.Models
{

    public class LogicalProcessorModel : ModelBase
    {
        /// <summary>
        /// Starts as an empty string rather than null, unlike the formatted strings below, which
        /// stay null and show nothing until assigned.
        /// </summary>
        private string _name = "";
        /// <summary>
        /// Idle and interrupt time have only a raw long, with no double, formatted string or
        /// tooltip members.
        /// </summary>
        private long _percentIdleTime;
        private long _percentInterruptTime;
        /// <summary>
        /// Each raw, double and formatted trio is independent; nothing here derives the double or
        /// the string from the raw value.
        /// </summary>
        private long _percentPrivilegedTimeRaw;
        private double _percentPrivilegedTime;
        private string _percentPrivilegedTimeFormatted;
        private long _percentUserTimeRaw;
        private double _percentUserTime;
        private string _percentUserTimeFormatted;
        private long _percentProcessorTimeRaw;
        private double _percentProcessorTime;
        private string _percentProcessorTimeFormatted;
        private ulong _timestampSys100Ns;

        public long PercentIdleTime { get { return _percentIdleTime; } set { SetValue<long>(nameof(PercentIdleTime), ref _percentIdleTime, ref value); } }
        public long PercentInterruptTime { get { return _percentInterruptTime; } set { SetValue<long>(nameof(PercentInterruptTime), ref _percentInterruptTime, ref value); } }
        public long PercentPrivilegedTimeRaw { get { return _percentPrivilegedTimeRaw; } set { SetValue<long>(nameof(PercentPrivilegedTimeRaw), ref _percentPrivilegedTimeRaw, ref value); } }
        public double PercentPrivilegedTime { get { return _percentPrivilegedTime; } set { SetValue<double>(nameof(PercentPrivilegedTime), ref _percentPrivilegedTime, ref value); } }
        public string PercentPrivilegedTimeFormatted { get { return _percentPrivilegedTimeFormatted; } set { SetValue<string>(nameof(PercentPrivilegedTimeFormatted), ref _percentPrivilegedTimeFormatted, ref value); } }
        public string PercentPrivilegedTimeToolTip { get { return "Percentage of elapsed time that this thread has spent executing code in privileged mode. "; } }
        public long PercentUserTimeRaw { get { return _percentUserTimeRaw; } set { SetValue<long>(nameof(PercentUserTimeRaw), ref _percentUserTimeRaw, ref value); } }
        public double PercentUserTime { get { return _percentUserTime; } set { SetValue<double>(nameof(PercentUserTime), ref _percentUserTime, ref value); } }
        public string PercentUserTimeFormatted { get { return _percentUserTimeFormatted; } set { SetValue<string>(nameof(PercentUserTimeFormatted), ref _percentUserTimeFormatted, ref value); } }
        public string PercentUserTimeToolTip { get { return "Percentage of elapsed time that this process's threads have spent executing code in user mode. "; } }
        public long PercentProcessorTimeRaw { get { return _percentProcessorTimeRaw; } set { SetValue<long>(nameof(PercentProcessorTimeRaw), ref _percentProcessorTimeRaw, ref value); } }
        public double PercentProcessorTime { get { return _percentProcessorTime; } set { SetValue<double>(nameof(PercentProcessorTime), ref _percentProcessorTime, ref value); } }
        public string PercentProcessorTimeFormatted { get { return _percentProcessorTimeFormatted; } set { SetValue<string>(nameof(PercentProcessorTimeFormatted), ref _percentProcessorTimeFormatted, ref value); } }
        public string PercentProcessorTimeToolTip { get { return "Percentage of elapsed time that all of the threads of this process used the processor to execute instructions."; } }
        public string Name { get { return _name; } set { SetValue<string>(nameof(Name), ref _name, ref value); } }
        /// <summary>
        /// Passes the literal "Timestamp_Sys100NS" as the name, matching NetPerfModel rather than
        /// nameof, so any name-based notification uses that string.
        /// </summary>
        public ulong TimestampSys100Ns { get { return _timestampSys100Ns; } set { SetValue<ulong>("Timestamp_Sys100NS", ref _timestampSys100Ns, ref value); } }
    }
}
