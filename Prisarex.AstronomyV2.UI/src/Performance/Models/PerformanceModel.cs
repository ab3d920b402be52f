/*
 * Holds one snapshot of system performance figures for display: uptime, committed and physical
 * memory, pool, cache and resident byte counts, paging file figures, process, handle and thread
 * totals, and per-processor models. Most metrics have a raw numeric property and a separate
 * preformatted string property. Nothing here derives one from the other, so whatever fills the
 * model must set both. Every settable property except InstallDate and MaxProcessMemorySize routes
 * writes through the base class's SetValue with a name string, and each tooltip property returns
 * fixed text with no setter.
 */
using System;
using System.Collections.Generic;
using Prisarex.Extensions.MVVM.Models;

namespace Prisarex.AstronomyV2.UI.Controls.Performance.Models
{
    /// <summary>
    /// Derives from ModelBase, whose SetValue receives a property name, the backing field by ref
    /// and the new value by ref.
    /// </summary>
    public class PerformanceModel : ModelBase
    {
        /// <summary>
        /// Backing fields mostly come in raw/formatted pairs; the two members of a pair are
        /// independent, so writing one leaves the other unchanged.
        /// </summary>
        private TimeSpan _lastBootTime;
        private string _lastBootTimeFormatted;
        private long _committedBytes;
        private string _committedBytesFormatted;
        /// <summary>
        /// The CommittedBytesUsed and PhysicalMemoryUsed strings are not seeded by the constructor,
        /// so they stay null until a caller assigns them.
        /// </summary>
        private string _committedBytesUsed;
        private double _committedBytesUsedPercent;
        private long _physicalMemory;
        private string _physicalMemoryFormatted;
        private string _physicalMemoryUsed;
        private double _physicalMemoryUsedPercent;
        private double _physicalMemoryUsedPercentOfCommit;
        private long _poolNonpagedBytes;
        private string _poolNonpagedBytesFormatted;
        private long _poolPagedBytes;
        private string _poolPagedBytesFormatted;
        private long _poolPagedResidentBytes;
        private string _poolPagedResidentBytesFormatted;
        private long _cacheBytes;
        private string _cacheBytesFormatted;
        private long _systemCacheResidentBytes;
        private string _systemCacheResidentBytesFormatted;
        private long _systemCodeResidentBytes;
        private string _systemCodeResidentBytesFormatted;
        private long _systemDriverResidentBytes;
        private string _systemDriverResidentBytesFormatted;
        /// <summary>
        /// The two total-bytes fields are strings with no numeric twin and are left null by the
        /// constructor.
        /// </summary>
        private string _systemCodeTotalBytes;
        private string _systemDriverTotalBytes;
        private DateTime _currentDateTime;
        /// <summary>
        /// Both paging file fields are strings only and start null, unlike the "Formatted" fields,
        /// which start as "0".
        /// </summary>
        private string _freeSpaceInPagingFiles;
        private string _sizeStoredInPagingFiles;
        private int _numberOfProcesses;
        private string _numberOfProcessesFormatted;
        private LogicalProcessorModel _allProcessors;
        /// <summary>
        /// A new empty list is assigned by the constructor, so this is non-null unless a caller
        /// later assigns null.
        /// </summary>
        private List<LogicalProcessorModel> _logicalProcessors;
        private int _totalHandles;
        private string _totalHandlesFormatted;
        private int _totalThreads;
        private string _totalThreadsFormatted;
        /// <summary>
        /// Stored as an unsigned 64-bit count; no conversion to a date or duration happens in this
        /// class.
        /// </summary>
        private ulong _timestampSys100Ns;

        /// <summary>
        /// These two auto-properties skip SetValue, so assigning them does not go through the base
        /// class path that every other setter uses.
        /// </summary>
        public DateTime InstallDate { get; set; }
        public string MaxProcessMemorySize { get; set; }

        /// <summary>
        /// Holds a duration, which its tooltip describes as time the system has been up, not a
        /// point in time.
        /// </summary>
        public TimeSpan LastBootTime
        {
            get { return _lastBootTime; }
            // The name is a plain string literal that the compiler does not tie to the property,
            // so a rename must update it by hand.
            set { this.SetValue("LastBootTime", ref _lastBootTime, ref value); }
        }

        /// <summary>
        /// Set separately from LastBootTime; starts as "0" because the constructor seeds the field
        /// directly.
        /// </summary>
        public string LastBootTimeFormatted
        {
            get { return _lastBootTimeFormatted; }
            set { this.SetValue("LastBootTimeFormatted", ref _lastBootTimeFormatted, ref value); }
        }

        /// <summary>
        /// Fixed text with no backing field or setter, so it never changes and never goes through
        /// SetValue.
        /// </summary>
        public string LastBootTimeTooltip
        {
            get { return "Total amount of time the system has been up in days, hours, minutes and seconds."; }
        }

        /// <summary>
        /// Raw byte count; CommittedBytesFormatted is the display form, and the caller keeps the
        /// two in step.
        /// </summary>
        public long CommittedBytes
        {
            get { return _committedBytes; }
            set { this.SetValue("CommittedBytes", ref _committedBytes, ref value); }
        }

        public string CommittedBytesFormatted
        {
            get { return _committedBytesFormatted; }
            set { this.SetValue("CommittedBytesFormatted", ref _committedBytesFormatted, ref value); }
        }

        /// <summary>
        /// A display string kept apart from the numeric CommittedBytesUsedPercent; neither is
        /// computed from CommittedBytes here.
        /// </summary>
        public string CommittedBytesUsed
        {
            get { return _committedBytesUsed; }
            set { this.SetValue("CommittedBytesUsed", ref _committedBytesUsed, ref value); }
        }

        /// <summary>
        /// Stored exactly as given; this class applies no range check or scaling, so the caller
        /// decides whether it is 0 to 1 or 0 to 100.
        /// </summary>
        public double CommittedBytesUsedPercent
        {
            get { return _committedBytesUsedPercent; }
            set { this.SetValue("CommittedBytesUsedPercent", ref _committedBytesUsedPercent, ref value); }
        }

        /// <summary>
        /// The escaped quotes keep the word charge in quotation marks inside the returned text.
        /// </summary>
        public string CommittedBytesTooltip
        {
            get
            {
                return "Number of bytes of non-reserved virtual memory that has been committed to programs and the operating system. The \"charge\" represents the amount of this memory that must be backed by the page file and physical RAM.";
            }
        }

        /// <summary>
        /// Raw byte count paired with PhysicalMemoryFormatted; neither setter updates the other.
        /// </summary>
        public long PhysicalMemory
        {
            get { return _physicalMemory; }
            set { this.SetValue("PhysicalMemory", ref _physicalMemory, ref value); }
        }

        public string PhysicalMemoryFormatted
        {
            get { return _physicalMemoryFormatted; }
            set { this.SetValue("PhysicalMemoryFormatted", ref _physicalMemoryFormatted, ref value); }
        }

        public string PhysicalMemoryUsed
        {
            get { return _physicalMemoryUsed; }
            set { this.SetValue("PhysicalMemoryUsed", ref _physicalMemoryUsed, ref value); }
        }

        public double PhysicalMemoryUsedPercent
        {
            get { return _physicalMemoryUsedPercent; }
            set { this.SetValue("PhysicalMemoryUsedPercent", ref _physicalMemoryUsedPercent, ref value); }
        }

        /// <summary>
        /// A value separate from PhysicalMemoryUsedPercent; it is stored as given, with no link to
        /// the committed byte figures.
        /// </summary>
        public double PhysicalMemoryUsedPercentOfCommit
        {
            get { return _physicalMemoryUsedPercentOfCommit; }
            set
            {
                // Same SetValue call as the other setters, only split across lines.
                this.SetValue("PhysicalMemoryUsedPercentOfCommit",
                              ref _physicalMemoryUsedPercentOfCommit,
                              ref value);
            }
        }

        public string PhysicalMemoryTooltip
        {
            get { return "Amount of physical memory in bytes available to processes running on the computer."; }
        }

        /// <summary>
        /// Raw nonpaged pool byte count; its display string is set through
        /// PoolNonpagedBytesFormatted.
        /// </summary>
        public long PoolNonpagedBytes
        {
            get { return _poolNonpagedBytes; }
            set { this.SetValue("PoolNonpagedBytes", ref _poolNonpagedBytes, ref value); }
        }

        public string PoolNonpagedBytesFormatted
        {
            get { return _poolNonpagedBytesFormatted; }
            set { this.SetValue("PoolNonpagedBytesFormatted", ref _poolNonpagedBytesFormatted, ref value); }
        }

        public string PoolNonpagedBytesTooltip
        {
            get
            {
                return "Number of bytes in the nonpaged pool, an area of system memory (physical memory used by the operating system) for objects that cannot be written to disk, but must remain in physical memory as long as they are allocated.";
            }
        }

        /// <summary>
        /// Raw paged pool byte count, paired with PoolPagedBytesFormatted.
        /// </summary>
        public long PoolPagedBytes
        {
            get { return _poolPagedBytes; }
            set { this.SetValue("PoolPagedBytes", ref _poolPagedBytes, ref value); }
        }

        public string PoolPagedBytesFormatted
        {
            get { return _poolPagedBytesFormatted; }
            set { this.SetValue("PoolPagedBytesFormatted", ref _poolPagedBytesFormatted, ref value); }
        }

        public string PoolPagedBytesTooltip
        {
            get
            {
                return "The current amount of virtual memory allocated within the system's pool of pageable virtual memory.";
            }
        }

        /// <summary>
        /// Raw value paired with PoolPagedResidentBytesFormatted; the model does not convert units
        /// between them.
        /// </summary>
        public long PoolPagedResidentBytes
        {
            get { return _poolPagedResidentBytes; }
            set { this.SetValue("PoolPagedResidentBytes", ref _poolPagedResidentBytes, ref value); }
        }

        public string PoolPagedResidentBytesFormatted
        {
            get { return _poolPagedResidentBytesFormatted; }
            set
            {
                this.SetValue("PoolPagedResidentBytesFormatted", ref _poolPagedResidentBytesFormatted, ref value);
            }
        }

        public string PoolPagedResidentBytesTooltip
        {
            get
            {
                return "The current number of pages within the \"Paged Pool\" that are resident in physical memory.";
            }
        }

        /// <summary>
        /// Raw cache byte count; CacheBytesFormatted starts as "0" while this starts at 0.
        /// </summary>
        public long CacheBytes
        {
            get { return _cacheBytes; }
            set { this.SetValue("CacheBytes", ref _cacheBytes, ref value); }
        }

        public string CacheBytesFormatted
        {
            get { return _cacheBytesFormatted; }
            set { this.SetValue("CacheBytesFormatted", ref _cacheBytesFormatted, ref value); }
        }

        public string CacheBytesTooltip
        {
            get
            {
                return "Number of bytes currently being used by the file system cache in relation to the maximum number of Cache Bytes used since the system was last restarted.";
            }
        }

        /// <summary>
        /// Raw value paired with SystemCacheResidentBytesFormatted, set independently.
        /// </summary>
        public long SystemCacheResidentBytes
        {
            get { return _systemCacheResidentBytes; }
            set { this.SetValue("SystemCacheResidentBytes", ref _systemCacheResidentBytes, ref value); }
        }

        public string SystemCacheResidentBytesFormatted
        {
            get { return _systemCacheResidentBytesFormatted; }
            set
            {
                this.SetValue("SystemCacheResidentBytesFormatted", ref _systemCacheResidentBytesFormatted, ref value);
            }
        }

        public string SystemCacheResidentBytesTooltip
        {
            get { return "Number of bytes of pageable operating system code in the file system cache."; }
        }

        /// <summary>
        /// Raw value paired with SystemCodeResidentBytesFormatted, set independently.
        /// </summary>
        public long SystemCodeResidentBytes
        {
            get { return _systemCodeResidentBytes; }
            set { this.SetValue("SystemCodeResidentBytes", ref _systemCodeResidentBytes, ref value); }
        }

        public string SystemCodeResidentBytesFormatted
        {
            get { return _systemCodeResidentBytesFormatted; }
            set
            {
                this.SetValue("SystemCodeResidentBytesFormatted", ref _systemCodeResidentBytesFormatted, ref value);
            }
        }

        public string SystemCodeResidentBytesTooltip
        {
            get
            {
                return "Number of bytes of operating system code currently in physical memory that can be written to disk when not in use.";
            }
        }

        /// <summary>
        /// Raw value paired with SystemDriverResidentBytesFormatted, set independently.
        /// </summary>
        public long SystemDriverResidentBytes
        {
            get { return _systemDriverResidentBytes; }
            set { this.SetValue("SystemDriverResidentBytes", ref _systemDriverResidentBytes, ref value); }
        }

        public string SystemDriverResidentBytesFormatted
        {
            get { return _systemDriverResidentBytesFormatted; }
            set
            {
                this.SetValue("SystemDriverResidentBytesFormatted", ref _systemDriverResidentBytesFormatted, ref value);
            }
        }

        public string SystemDriverResidentBytesTooltip
        {
            get
            {
                return "Number of bytes of pageable physical memory being used by device drivers. It is the working set and the physical memory area of the drivers.";
            }
        }

        /// <summary>
        /// Holds text only; no numeric total is kept, and nothing here sums the resident byte
        /// values into it.
        /// </summary>
        public string SystemCodeTotalBytes
        {
            get { return _systemCodeTotalBytes; }
            set { this.SetValue("SystemCodeTotalBytes", ref _systemCodeTotalBytes, ref value); }
        }

        public string SystemDriverTotalBytes
        {
            get { return _systemDriverTotalBytes; }
            set { this.SetValue("SystemDriverTotalBytes", ref _systemDriverTotalBytes, ref value); }
        }

        /// <summary>
        /// Stays at default(DateTime) until assigned, since the constructor does not set it.
        /// </summary>
        public DateTime CurrentDateTime
        {
            get { return _currentDateTime; }
            set { this.SetValue("CurrentDateTime", ref _currentDateTime, ref value); }
        }

        /// <summary>
        /// Text only; callers supply the already-formatted value, and the field starts null.
        /// </summary>
        public string FreeSpaceInPagingFiles
        {
            get { return _freeSpaceInPagingFiles; }
            set { this.SetValue("FreeSpaceInPagingFiles", ref _freeSpaceInPagingFiles, ref value); }
        }

        public string SizeStoredInPagingFiles
        {
            get { return _sizeStoredInPagingFiles; }
            set { this.SetValue("SizeStoredInPagingFiles", ref _sizeStoredInPagingFiles, ref value); }
        }

        /// <summary>
        /// Raw count paired with NumberOfProcessesFormatted, which the caller must update as well.
        /// </summary>
        public int NumberOfProcesses
        {
            get { return _numberOfProcesses; }
            set { this.SetValue("NumberOfProcesses", ref _numberOfProcesses, ref value); }
        }

        public string NumberOfProcessesFormatted
        {
            get { return _numberOfProcessesFormatted; }
            set { this.SetValue("NumberOfProcessesFormatted", ref _numberOfProcessesFormatted, ref value); }
        }

        public string NumberOfProcessesTooltip
        {
            get { return "Total number of currently running processes."; }
        }

        /// <summary>
        /// A single model kept apart from the LogicalProcessors entries; the constructor supplies a
        /// fresh instance so it starts non-null.
        /// </summary>
        public LogicalProcessorModel AllProcessors
        {
            get { return _allProcessors; }
            set { this.SetValue("AllProcessors", ref _allProcessors, ref value); }
        }

        /// <summary>
        /// Only replacing the whole list passes through SetValue; Add, Remove or Clear on the
        /// current list bypass the setter entirely.
        /// </summary>
        public List<LogicalProcessorModel> LogicalProcessors
        {
            get { return _logicalProcessors; }
            set { this.SetValue("LogicalProcessors", ref _logicalProcessors, ref value); }
        }

        /// <summary>
        /// Raw handle count paired with TotalHandlesFormatted, set independently.
        /// </summary>
        public int TotalHandles
        {
            get { return _totalHandles; }
            set { this.SetValue("TotalHandles", ref _totalHandles, ref value); }
        }

        public string TotalHandlesFormatted
        {
            get { return _totalHandlesFormatted; }
            set { this.SetValue("TotalHandlesFormatted", ref _totalHandlesFormatted, ref value); }
        }

        public string TotalHandlesTooltip
        {
            get { return "Total number of open handles associated with running processes."; }
        }

        /// <summary>
        /// Raw thread count paired with TotalThreadsFormatted, set independently.
        /// </summary>
        public int TotalThreads
        {
            get { return _totalThreads; }
            set { this.SetValue("TotalThreads", ref _totalThreads, ref value); }
        }

        public string TotalThreadsFormatted
        {
            get { return _totalThreadsFormatted; }
            set { this.SetValue("TotalThreadsFormatted", ref _totalThreadsFormatted, ref value); }
        }

        public string TotalThreadsTooltip
        {
            get { return "Total number of open threads associated with running processes."; }
        }

        /// <summary>
        /// Stored unchanged as an unsigned value; no conversion happens when it is read or written.
        /// </summary>
        public ulong TimestampSys100Ns
        {
            get { return _timestampSys100Ns; }
            set { this.SetValue("Timestamp_Sys100NS", ref _timestampSys100Ns, ref value); }
        }

        /// <summary>
        /// Seeds every "Formatted" string field with "0" and creates the processor objects; raw
        /// numbers keep their zero defaults and the other strings stay null.
        /// </summary>
        public PerformanceModel()
        {
            // Writes the field directly rather than through the property, so this initial value
            // bypasses SetValue.
            _lastBootTimeFormatted = "0";

            _committedBytesFormatted = "0";

            _physicalMemoryFormatted = "0";

            _poolNonpagedBytesFormatted = "0";

            _poolPagedBytesFormatted = "0";

            _poolPagedResidentBytesFormatted = "0";

            _cacheBytesFormatted = "0";

            _systemCacheResidentBytesFormatted = "0";

            _systemCodeResidentBytesFormatted = "0";

            _systemDriverResidentBytesFormatted = "0";

            _numberOfProcessesFormatted = "0";

            _totalHandlesFormatted = "0";

            _totalThreadsFormatted = "0";

            // Assigned through the property, unlike the string fields above, so this goes through
            // SetValue during construction.
            AllProcessors = new LogicalProcessorModel();

            // Starts empty, so code reading LogicalProcessors can iterate it without a null check
            // until someone assigns null.
            LogicalProcessors = new List<LogicalProcessorModel>();
        }
    }
}
