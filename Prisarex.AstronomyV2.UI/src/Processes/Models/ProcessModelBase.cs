using System;
using Prisarex.Extensions.MVVM.Models;

namespace Prisarex.AstronomyV2.UI.Controls.Processes.Models
{
    /// <summary>
    /// Fields shared by process and thread rows. Each setter passes its property name to SetValue
    /// as a string literal, so keep that string equal to the property name when renaming.
    /// </summary>
    public abstract class ProcessModelBase : ModelBase
    {
        #region Properties

        private int _idProcess;
        /// <summary>
        ///     Process ID.
        /// </summary>
        public int IDProcess
        {
            get { return _idProcess; }
            set { SetValue("IDProcess", ref _idProcess, ref value); }
        }

        /// <summary>
        /// Tooltip properties like this one return fixed text and have no setter, so their bound
        /// text never changes.
        /// </summary>
        public string IDProcessTooltip
        {
            get { return "Process ID"; }
        }

        private string _name;
        /// <summary>
        ///     Name of process.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { SetValue("Name", ref _name, ref value); }
        }

        public string NameTooltip
        {
            get { return "Name of process."; }
        }

        private string _description;
        /// <summary>
        ///     Thread description.
        /// </summary>
        public string Description
        {
            get { return _description; }
            set { SetValue("Description", ref _description, ref value); }
        }

        public string DescriptionTooltip
        {
            get { return "Thread description."; }
        }

        private UInt64 _elapsedTime;
        /// <summary>
        ///     Total elapsed time, in seconds, this thread has been running.
        /// </summary>
        public UInt64 ElapsedTime
        {
            get { return _elapsedTime; }
            set { SetValue("ElapsedTime", ref _elapsedTime, ref value); }
        }

        private string _elapsedTimeFormatted;
        /// <summary>
        ///     Total elapsed time, in seconds, this thread has been running.
        /// </summary>
        public string ElapsedTimeFormatted
        {
            get { return _elapsedTimeFormatted; }
            set { SetValue("ElapsedTimeFormatted", ref _elapsedTimeFormatted, ref value); }
        }

        public string ElapsedTimeTooltip
        {
            get { return "Total elapsed time, in seconds, this thread has been running."; }
        }

        private int _priorityBase;
        /// <summary>
        ///     Current base priority of this thread.
        /// </summary>
        public int PriorityBase
        {
            get { return _priorityBase; }
            set { SetValue("PriorityBase", ref _priorityBase, ref value); }
        }

        private string _priorityDescription;
        /// <summary>
        ///     Current base priority of this thread.
        /// </summary>
        public string PriorityDescription
        {
            get { return _priorityDescription; }
            set { SetValue("PriorityDescription", ref _priorityDescription, ref value); }
        }

        public string PriorityDescriptionTooltip
        {
            get { return "Process priority"; }
        }

        /// <summary>
        /// The raw counter value as sampled, kept beside the computed percentage and its formatted
        /// text.
        /// </summary>
        private Int64 _percentPrivilegedTimeRaw;
        public Int64 PercentPrivilegedTimeRaw
        {
            get { return _percentPrivilegedTimeRaw; }
            set { SetValue("PercentPrivilegedTimeRaw", ref _percentPrivilegedTimeRaw, ref value); }
        }

        private double _percentPrivilegedTime;
        /// <summary>
        ///     Percentage of elapsed time that this thread has spent 
        ///     executing code in privileged mode.
        ///     
        ///     When a Windows system service is called, the service will often run in privileged mode to
        ///     gain access to system-private data. Such data is protected from access by threads executing in
        ///     user mode. Calls to the system can be explicit or implicit, such the page faults or interrupts.
        ///     Unlike some early operating systems, Windows uses process boundaries for subsystem
        ///     protection in addition to the traditional protection of user and privileged modes. These
        ///     subsystem processes provide additional protection. Therefore, some work done by Windows
        ///     on behalf of an application might appear in other subsystem processes, in addition to the
        ///     privileged time in the process.
        ///     
        ///     1.  periodic counter measuring process progression through code
        ///     2.  participates in data averaging because customized averaging formula would not "smooth" data 
        ///         (counter1.25/counter1.75)/100
        ///
        /// </summary>
        public double PercentPrivilegedTime
        {
            get { return _percentPrivilegedTime; }
            set { SetValue("PercentPrivilegedTime", ref _percentPrivilegedTime, ref value); }
        }

        private string _percentPrivilegedTimeFormatted;
        public string PercentPrivilegedTimeFormatted
        {
            get { return _percentPrivilegedTimeFormatted; }
            set { SetValue("PercentPrivilegedTimeFormatted", ref _percentPrivilegedTimeFormatted, ref value); }
        }

        public string PercentPrivilegedTimeTooltip
        {
            get { return "Percentage of elapsed time that this thread has spent " +
                         "executing code in privileged mode. "; }
        }

        private Int64 _percentUserTimeRaw;
        public Int64 PercentUserTimeRaw
        {
            get { return _percentUserTimeRaw; }
            set { SetValue("PercentUserTimeRaw", ref _percentUserTimeRaw, ref value); }
        }

        private double _percentUserTime;
        /// <summary>
        ///     Percentage of elapsed time that this process's threads have 
        ///     spent executing code in user mode.
        ///     
        ///     Applications, environment subsystems and integral subsystem
        ///     execute in user mode. Code executing in user mode cannot
        ///     damage the integrity of the Windows execuctive or sstem;
        ///     User mode threads must make system service calls in order to
        ///     access system resources.
        ///     
        ///     1.  periodic counter measuring process progression through code
        ///     2.  participates in data averaging because customized averaging formula 
        ///         would not "smooth" data (counter1.25/counter1.75)/100
        ///     
        /// </summary>
        public double PercentUserTime
        {
            get { return _percentUserTime; }
            set { SetValue("PercentUserTime", ref _percentUserTime, ref value); }
        }

        private string _percentUserTimeFormatted;
        public string PercentUserTimeFormatted
        {
            get { return _percentUserTimeFormatted; }
            set { SetValue("PercentUserTimeFormatted", ref _percentUserTimeFormatted, ref value); }
        }

        public string PercentUserTimeTooltip
        {
            get { return "Percentage of elapsed time that this process's threads have " + 
                "spent executing code in user mode.  "; }
        }

        private Int64 _percentProcessorTimeRaw;
        public Int64 PercentProcessorTimeRaw
        {
            get { return _percentProcessorTimeRaw; }
            set { SetValue("PercentProcessorTimeRaw", ref _percentProcessorTimeRaw, ref value); }
        }

        /// <summary>
        /// ThreadControlViewModel adds this value over every polled thread to build the CPU usage
        /// shown in its status bar.
        /// </summary>
        private double _percentProcessorTime;
        /// <summary>
        ///     Percentage of elapsed time that all of the threads of 
        ///     this process used the processor to execute instructions.
        ///     
        ///     This property is the sum of Processor.PercentPrivilegedTime and 
        ///     Processor.PercentUserTime.
        ///     
        ///     Instructions are the primitive operations of the central processing 
        ///     unit (CPU). They are the lowest level executable code.
        ///     
        /// </summary>
        public double PercentProcessorTime
        {
            get { return _percentProcessorTime; }
            set { SetValue("PercentProcessorTime", ref _percentProcessorTime, ref value); }
        }

        private string _percentProcessorTimeFormatted;
        public string PercentProcessorTimeFormatted
        {
            get { return _percentProcessorTimeFormatted; }
            set { SetValue("PercentProcessorTimeFormatted", ref _percentProcessorTimeFormatted, ref value); }
        }

        public string PercentProcessorTimeTooltip
        {
            get { return "Percentage of elapsed time that all of the threads of " +
                         "this process used the processor to execute instructions."; }
        }

        /// <summary>
        ///     Sample time, in 100 nano-second units, when the data was collected.
        /// </summary>
        private UInt64 _timestampSys100Ns;
        /// <summary>
        /// The unit is 100 ns, so one second is 10,000,000. Timestamps 20,000,000 apart are 2
        /// seconds apart. Between polls this holds the previous sample's time, which is passed to
        /// the rate calculations together with the new one.
        /// </summary>
        public UInt64 TimestampSys100Ns
        {
            get { return _timestampSys100Ns; }
            set { SetValue("TimestampSys100Ns", ref _timestampSys100Ns, ref value); }
        }
        #endregion Properties

        #region Constructors
        /// <summary>
        /// Placeholders shown until the first poll fills the row: "(none)" for text, "-" for
        /// formatted numbers and -1 for an unset process ID. Fields are assigned directly, so no
        /// change notification is raised during construction.
        /// </summary>
        protected ProcessModelBase()
        {
            _description = "(none)";
            _idProcess = -1;
            _name = "(none)";
            _elapsedTimeFormatted = "-";
            _percentPrivilegedTimeFormatted = "-";
            _percentUserTimeFormatted = "-";
            _percentProcessorTimeFormatted = "-";
            _priorityDescription = "(none)";
        }
        #endregion Constructors

    }
}
