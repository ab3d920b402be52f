using System;
using Prisarex.Extensions.MVVM.Models;


namespace Prisarex.AstronomyV2.UI.Controls.Processes.Models
{
    /// <summary>
    /// One row per thread in the thread view. Rows are matched across polls by IDThread, so it must
    /// be unique within the list. IDThread, Caption, IDProcess, Name, Description and StartAddress
    /// are set only when the row is created.
    /// </summary>
    public class ThreadModel : ProcessModelBase
    {
        #region Properties

        private Int64 _idThread;
        /// <summary>
        ///     Unique identifier for this thread.
        /// </summary>
        public Int64 IDThread
        {
            get { return _idThread; }
            set { SetValue("IDThread", ref _idThread, ref value); }
        }

        private string _caption;
        /// <summary>
        ///     Short textual description for the statistic or metric. 
        /// </summary>
        public string Caption
        {
            get { return _caption; }
            set { SetValue("Caption", ref _caption, ref value); }
        }

        public string CaptionTooltip
        {
            get { return "Short textual description for the statistic or metric."; }
        }

        private string _contextSwitchesPerSecFormatted;
        public string ContextSwitchesPerSecFormatted
        {
            get { return _contextSwitchesPerSecFormatted; }
            set { SetValue("ContextSwitchesPerSecFormatted", ref _contextSwitchesPerSecFormatted, ref value); }
        }

        /// <summary>
        ///     pre-calculation rate of switches from one thread to another.
        /// </summary>
        public Int64 ContextSwitchesPerSecRaw { get; set; }

        /// <summary>
        /// Computed each poll from the current raw count together with the previous
        /// ContextSwitchesPerSecRaw and TimestampSys100Ns. On a newly created row both previous
        /// values are still zero.
        /// </summary>
        private double _contextSwitchesPerSec;
        /// <summary>
        ///     Rate of switches from one thread to another. Thread switches can occur either
        ///     inside of a single process or across processes. A thread switch can be caused either by
        ///     one thread requesting data from another thread or because a higher priority thread is ready
        ///     to run.
        ///     
        ///     The operating system uses process boundaries for subsystem protection in
        ///     addition to the traditional protection of user and privileged modes. These subsystem
        ///     processes provide additional protection.
        ///     
        ///     Therefore, some work done by the operating system on behalf of an application will appear in
        ///     other subsystem processes in addition to the privileged time in the application.
        ///     Switching to the subsystem process causes one Context Switch in the application thread.
        ///     Switching back causes another Context Switch in the subsystem thread. 
        /// </summary>
        public double ContextSwitchesPerSec
        {
            get { return _contextSwitchesPerSec; }
            set { SetValue("ContextSwitchesPerSec", ref _contextSwitchesPerSec, ref value); }
        }

        public string ContextSwitchesPerSecTooltip
        {
            get { return "Rate of switches from one thread to another. Thread switches can occur either inside of a single process or across processes. A thread switch can be caused either by one thread requesting data from another thread or because a higher priority thread is ready to run.\n\n" +
                         "The operating system uses process boundaries for subsystem protection in addition to the traditional protection of user and privileged modes. These subsystem processes provide additional protection.\n\n" +
                         "Therefore, some work done by the operating system on behalf of an application will appear in other subsystem processes in addition to the privileged time in the application. Switching to the subsystem process causes one Context Switch in the application thread. Switching back causes another Context Switch in the subsystem thread.";
            }
        }

        /// <summary>
        /// This can differ from PriorityBase. Both are described through the same priority lookup.
        /// </summary>
        private int _priorityCurrent;
        /// <summary>
        ///     Current dynamic priority of this thread. 
        /// </summary>
        public int PriorityCurrent
        {
            get { return _priorityCurrent; }
            set { SetValue("PriorityCurrent", ref _priorityCurrent, ref value); }
        }

        private string _priorityCurrentDescription;
        /// <summary>
        ///     Current dynamic priority of this thread.
        /// </summary>
        public string PriorityCurrentDescription
        {
            get { return _priorityCurrentDescription; }
            set { SetValue("PriorityCurrentDescription", ref _priorityCurrentDescription, ref value); }
        }

        public string PriorityCurrentDescriptionTooltip
        {
            get { return "Process priority"; }
        }

        private Int64 _startAddress;
        /// <summary>
        ///     Virtual memory address that the system called the thread's Win32 start address.
        /// </summary>
        public Int64 StartAddress
        {
            get { return _startAddress; }
            set { SetValue("StartAddress", ref _startAddress, ref value); }
        }

        public string StartAddressTooltip
        {
            get { return "Starting virtual address for this thread."; }
        }

        /// <summary>
        /// An auto-property that does not go through SetValue, so setting it raises no change
        /// notification. Bind to ThreadStateDescription or ThreadStateTooltip instead, which are
        /// updated from the same value each poll.
        /// </summary>
        public int ThreadState { get; set; }

        private string _threadStateDescription;
        public string ThreadStateDescription
        {
            get { return _threadStateDescription; }
            set { SetValue("ThreadStateDescription", ref _threadStateDescription, ref value); }
        }

        /// <summary>
        /// Unlike the constant tooltips, this one has a setter because its text depends on the
        /// current state.
        /// </summary>
        private string _threadStateTooltip;
        public string ThreadStateTooltip
        {
            get { return _threadStateTooltip; }
            set { SetValue("ThreadStateTooltip", ref _threadStateTooltip, ref value); }
        }

        /// <summary>
        /// Stored on every poll, but turned into a description only when ThreadState is 5.
        /// </summary>
        private int _threadWaitReason;
        /// <summary>
        ///     Wait reason for this thread. 
        /// </summary>
        public int ThreadWaitReason
        {
            get { return _threadWaitReason; }
            set { SetValue("ThreadWaitReason", ref _threadWaitReason, ref value); }
        }

        /// <summary>
        /// An empty string whenever ThreadState is not 5.
        /// </summary>
        private string _threadWaitReasonDescription;
        /// <summary>
        ///     Wait reason for this thread.
        /// </summary>
        public string ThreadWaitReasonDescription
        {
            get { return _threadWaitReasonDescription; }
            set { SetValue("ThreadWaitReasonDescription", ref _threadWaitReasonDescription, ref value); }
        }

        #endregion Properties

    }
}
