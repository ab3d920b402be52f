/*
 * Holds one process's identity details and resource figures for display. Each settable property
 * reads its private field directly and sends every write through SetValue with the property name,
 * the field by reference and the new value. Numeric metrics come in pairs or triples: a raw long,
 * sometimes a double rate, and a preformatted string. Nothing here derives one member from
 * another, so whoever fills the model must set each member of a group. Tooltip properties return
 * fixed text and cannot be set.
 */
namespace Prisarex.AstronomyV2.UI.Controls.Processes.Models
{
    using System;

    /// <summary>
    /// Adds no behavior beyond storage. SetValue is not defined in this class and is called without
    /// qualification, so it comes from ProcessModelBase or a type further up that chain.
    /// </summary>
    public class ProcessModel
        : ProcessModelBase
    {
        /// <summary>
        /// Seeds placeholders so a new model shows text instead of nulls. Numeric fields are left
        /// at their type defaults, which is 0 for int, long and double. CommandLine, ExecutablePath
        /// and Handle are not touched here and stay null.
        /// </summary>
        public ProcessModel()
        {
            // These lines write the backing fields directly instead of going through the property
            // setters. SetValue therefore does not run for the initial values, and whatever
            // SetValue does on a write does not happen for them.
            _file = "(none)";
            _owner = "(none)";
            // -1 is set instead of the int default of 0. This lets a reader tell a parent id that
            // was never assigned from one that was assigned 0.
            _parentProcessId = -1;
            _platform = "(none)";

            // Each formatted string starts as "-". VirtualBytesPeak, WorkingSetPeak,
            // WorkingSetPrivate and WriteOperationCount get "-" from field initializers instead,
            // which C# runs before this constructor body. With both sources, every formatted
            // property begins as "-".
            _handleCountFormatted = "-";

            // The placeholders follow the counter families below: data, read, other and write I/O.
            // A new formatted string field that should show a placeholder must be added to this
            // list or given an initializer; otherwise it starts as null.
            _ioDataBytesPerSecFormatted = "-";
            _ioDataOperationsPerSecFormatted = "-";

            _ioReadBytesPerSecFormatted = "-";
            _ioReadOperationsPerSecFormatted = "-";
            _readOperationCountFormatted = "-";
            _readTransferCountFormatted = "-";

            _otherOperationCountFormatted = "-";
            _otherTransferCountFormatted = "-";
            _ioOtherBytesPerSecFormatted = "-";
            _ioOtherOperationsPerSecFormatted = "-";

            _ioWriteBytesPerSecFormatted = "-";
            _ioWriteOperationsPerSecFormatted = "-";

            // Only the time strings get placeholders. KernelModeTime, UserModeTime and CPUTime
            // stay 0 until set, so code reading the numbers cannot tell an unsampled process from
            // one that used no time.
            _kernelModeTimeFormatted = "-";
            _userModeTimeFormatted = "-";
            _cpuTimeFormatted = "-";

            _pageFaultsPerSecFormatted = "-";
            _pageFaultsFormatted = "-";

            _pageFileBytesFormatted = "-";
            _pageFileBytesPeakFormatted = "-";

            _poolNonpagedBytesFormatted = "-";
            _poolPagedBytesFormatted = "-";
            _privateBytesFormatted = "-";
            _quotaNonPagedPoolUsageFormatted = "-";
            _quotaPeakNonPagedPoolUsageFormatted = "-";
            _quotaPagedPoolUsageFormatted = "-";
            _quotaPeakPagedPoolUsageFormatted = "-";
            _threadCountFormatted = "-";

            _virtualBytesFormatted = "-";

            _workingSetFormatted = "-";
            _workingSetPeakFormatted = "-";

            _writeTransferCountFormatted = "-";
        }

        #region Process Process Properties

        /// <summary>
        /// CommandLine starts null, not "(none)", because the constructor does not set it. Code
        /// that reads it before a value arrives must handle null.
        /// </summary>
        private string _commandLine;
        public string CommandLine
        {
            get
            {
                return _commandLine;
            }
            set
            {
                // SetValue receives three things: the property name as a string, the backing field
                // by reference so it can store there, and the incoming value by reference. Because
                // value is the setter's own parameter, passing it by ref cannot alter the caller's
                // variable. The last argument is null in every setter in this class.
                SetValue<string>(
                    "CommandLine",
                    ref _commandLine,
                    ref value,
                    null);
            }
        }
        /// <summary>
        /// Returns constant text and has no setter or backing field, so nothing goes through
        /// SetValue for it. Every Tooltip property in this class follows this pattern.
        /// </summary>
        public string CommandLineTooltip
        {
            get { return "Command line used to start a specific process, if applicable."; }
        }

        /// <summary>
        /// CreationDate is a value type the constructor does not set. Until assigned it holds
        /// default(DateTime), the smallest DateTime value, never null. A view that wants a blank
        /// must test for that default.
        /// </summary>
        private DateTime _creationDate;
        public DateTime CreationDate
        {
            get
            {
                return _creationDate;
            }
            set
            {
                // The type argument must match the field exactly, because C# allows no conversion
                // on ref arguments. SetValue<DateTime> therefore pairs only with a DateTime field,
                // and changing a field's type means changing the type argument in its setter too.
                SetValue<DateTime>(
                    "CreationDate",
                    ref _creationDate,
                    ref value,
                    null);
            }
        }

        /// <summary>
        /// Starts null, like CommandLine. Nothing here checks that it is a valid path or that it
        /// agrees with File.
        /// </summary>
        private string _executablePath;
        public string ExecutablePath
        {
            get
            {
                return _executablePath;
            }
            set
            {
                SetValue<string>(
                    "ExecutablePath",
                    ref _executablePath,
                    ref value,
                    null);
            }
        }
        public string ExecutablePathTooltip
        {
            get { return "Path of executable related to process."; }
        }

        /// <summary>
        /// File begins as "(none)" from the constructor and reads as a placeholder until a caller
        /// sets it. This class does no check of its own on what is assigned.
        /// </summary>
        private string _file;
        public string File
        {
            get
            {
                return _file;
            }
            set
            {
                // The string "File" is typed by hand rather than produced with nameof. It matches
                // the property name only as long as both are renamed together; the same holds for
                // every setter here.
                SetValue<string>(
                    "File",
                    ref _file,
                    ref value,
                    null);
            }
        }
        public string FileTooltip
        {
            get { return "Name of executable related to process."; }
        }

        /// <summary>
        /// Handle is held as text, not as a number, and starts null. The class neither parses nor
        /// validates it.
        /// </summary>
        private string _handle;
        public string Handle
        {
            get
            {
                return _handle;
            }
            set
            {
                SetValue<string>(
                    "Handle",
                    ref _handle,
                    ref value,
                    null);
            }
        }

        /// <summary>
        /// Owner starts as "(none)" and takes whatever string a caller assigns, replacing the
        /// placeholder.
        /// </summary>
        private string _owner;
        public string Owner
        {
            get
            {
                return _owner;
            }
            set
            {
                SetValue<string>(
                    "Owner",
                    ref _owner,
                    ref value,
                    null);
            }
        }
        public string OwnerTooltip
        {
            get { return "User attached to process."; }
        }

        /// <summary>
        /// Any int is accepted here, including negative values other than the -1 the constructor
        /// uses to mean unset.
        /// </summary>
        private int _parentProcessId;
        public int ParentProcessId
        {
            get
            {
                return _parentProcessId;
            }
            set
            {
                SetValue<int>(
                    "ParentProcessId",
                    ref _parentProcessId,
                    ref value,
                    null);
            }
        }
        public string ParentProcessIdTooltip
        {
            get { return "Unique identifier of the process that creates a process."; }
        }

        /// <summary>
        /// Platform starts as "(none)". The setter does not limit it to the two architectures named
        /// in PlatformTooltip, so any string can be stored and shown.
        /// </summary>
        private string _platform;
        public string Platform
        {
            get
            {
                return _platform;
            }
            set
            {
                SetValue<string>(
                    "Platform",
                    ref _platform,
                    ref value,
                    null);
            }
        }
        public string PlatformTooltip
        {
            get { return "The architecture of the process (x86 or x64)."; }
        }

        /// <summary>
        /// HandleCount is int, so its range stops at 2,147,483,647. C# does not convert long to int
        /// implicitly, so a wider source value must be cast by the caller before assignment.
        /// </summary>
        private int _handleCount;
        public int HandleCount
        {
            get
            {
                return _handleCount;
            }
            set
            {
                SetValue<int>(
                    "HandleCount",
                    ref _handleCount,
                    ref value,
                    null);
            }
        }

        /// <summary>
        /// The formatted twin of HandleCount, with its own field and setter. Setting HandleCount
        /// does not update this string; the two agree only if the caller sets both.
        /// </summary>
        private string _handleCountFormatted;
        public string HandleCountFormatted
        {
            get
            {
                return _handleCountFormatted;
            }
            set
            {
                SetValue<string>(
                    "HandleCountFormatted",
                    ref _handleCountFormatted,
                    ref value,
                    null);
            }
        }
        public string HandleCountTooltip
        {
            get { return "Total number of handles the process has open."; }
        }

        /// <summary>
        /// Begins a three-member group for data I/O: a raw long, a double rate and a formatted
        /// string. The class never computes the rate or the text from the raw value, and each
        /// member is stored exactly as assigned.
        /// </summary>
        private long _ioDataBytesPerSecRaw;
        public long IODataBytesPerSecRaw
        {
            get
            {
                return _ioDataBytesPerSecRaw;
            }
            set
            {
                SetValue<long>(
                    "IODataBytesPerSecRaw",
                    ref _ioDataBytesPerSecRaw,
                    ref value,
                    null);
            }
        }

        /// <summary>
        /// Held as double, unlike the raw long above, so it can carry a fractional rate such as
        /// 12.5. Both numeric members start at 0.
        /// </summary>
        private double _ioDataBytesPerSec;
        public double IODataBytesPerSec
        {
            get
            {
                return _ioDataBytesPerSec;
            }
            set
            {
                SetValue<double>(
                    "IODataBytesPerSec",
                    ref _ioDataBytesPerSec,
                    ref value,
                    null);
            }
        }

        /// <summary>
        /// Begins as "-" from the constructor and changes only when a caller assigns new text. A
        /// later change to either numeric member of the group leaves this string as it was.
        /// </summary>
        private string _ioDataBytesPerSecFormatted;
        public string IODataBytesPerSecFormatted
        {
            get
            {
                return _ioDataBytesPerSecFormatted;
            }
            set
            {
                SetValue<string>(
                    "IODataBytesPerSecFormatted",
                    ref _ioDataBytesPerSecFormatted,
                    ref value,
                    null);
            }
        }
        public string IODataBytesPerSecTooltip
        {
            get { return "Rate at which the process is reading and writing bytes in I/O operations."; }
        }

        /// <summary>
        /// Same raw, rate and text layout as the data-bytes group, applied to operation counts.
        /// Each member is again set separately.
        /// </summary>
        private long _ioDataOperationsPerSecRaw;
        public long IODataOperationsPerSecRaw
        {
            get
            {
                return _ioDataOperationsPerSecRaw;
            }
            set
            {
                SetValue<long>(
                    "IODataOperationsPerSecRaw",
                    ref _ioDataOperationsPerSecRaw,
                    ref value,
                    null);
            }
        }

        private double _ioDataOperationsPerSec;
        public double IODataOperationsPerSec
        {
            get
            {
                return _ioDataOperationsPerSec;
            }
            set
            {
                SetValue<double>(
                    "IODataOperationsPerSec",
                    ref _ioDataOperationsPerSec,
                    ref value,
                    null);
            }
        }

        private string _ioDataOperationsPerSecFormatted;
        public string IODataOperationsPerSecFormatted
        {
            get
            {
                return _ioDataOperationsPerSecFormatted;
            }
            set
            {
                SetValue<string>(
                    "IODataOperationsPerSecFormatted",
                    ref _ioDataOperationsPerSecFormatted,
                    ref value,
                    null);
            }
        }
        public string IODataOperationsPerSecTooltip
        {
            get { return "Rate at which the process is issuing read and write I/O operations."; }
        }

        /// <summary>
        /// The read-bytes group repeats the raw long, double and string layout. Its fields start at
        /// 0, 0 and "-".
        /// </summary>
        private long _ioReadBytesPerSecRaw;
        public long IOReadBytesPerSecRaw
        {
            get
            {
                return _ioReadBytesPerSecRaw;
            }
            set
            {
                SetValue<long>(
                    "IOReadBytesPerSecRaw",
                    ref _ioReadBytesPerSecRaw,
                    ref value,
                    null);
            }
        }

        private double _ioReadBytesPerSec;
        public double IOReadBytesPerSec
        {
            get
            {
                return _ioReadBytesPerSec;
            }
            set
            {
                SetValue<double>(
                    "IOReadBytesPerSec",
                    ref _ioReadBytesPerSec,
                    ref value,
                    null);
            }
        }

        private string _ioReadBytesPerSecFormatted;
        public string IOReadBytesPerSecFormatted
        {
            get
            {
                return _ioReadBytesPerSecFormatted;
            }
            set
            {
                SetValue<string>(
                    "IOReadBytesPerSecFormatted",
                    ref _ioReadBytesPerSecFormatted,
                    ref value,
                    null);
            }
        }
        public string IOReadBytesPerSecTooltip
        {
            get { return "Rate at which the process is issuing bytes to I/O operations that do not involve data such as control operations."; }
        }

        /// <summary>
        /// Raw part of the read-operations group. Like the other raw values, it has no placeholder
        /// and starts at 0.
        /// </summary>
        private long _ioReadOperationsPerSecRaw;
        public long IOReadOperationsPerSecRaw
        {
            get
            {
                return _ioReadOperationsPerSecRaw;
            }
            set
            {
                SetValue<long>(
                    "IOReadOperationsPerSecRaw",
                    ref _ioReadOperationsPerSecRaw,
                    ref value,
                    null);
            }
        }

        private double _ioReadOperationsPerSec;
        public double IOReadOperationsPerSec
        {
            get
            {
                return _ioReadOperationsPerSec;
            }
            set
            {
                SetValue<double>(
                    "IOReadOperationsPerSec",
                    ref _ioReadOperationsPerSec,
                    ref value,
                    null);
            }
        }

        private string _ioReadOperationsPerSecFormatted;
        public string IOReadOperationsPerSecFormatted
        {
            get
            {
                return _ioReadOperationsPerSecFormatted;
            }
            set
            {
                SetValue<string>(
                    "IOReadOperationsPerSecFormatted",
                    ref _ioReadOperationsPerSecFormatted,
                    ref value,
                    null);
            }
        }
        public string IOReadOperationsPerSecTooltip
        {
            get { return "Rate at which the process is issuing I/O operations that are neither a read or a write request."; }
        }

        /// <summary>
        /// A long with only a string twin, not the raw, rate and text triple used for the
        /// per-second figures above.
        /// </summary>
        private long _readOperationCount;
        public long ReadOperationCount
        {
            get
            {
                return _readOperationCount;
            }
            set
            {
                SetValue<long>(
                    "ReadOperationCount",
                    ref _readOperationCount,
                    ref value,
                    null);
            }
        }

        private string _readOperationCountFormatted;
        public string ReadOperationCountFormatted
        {
            get
            {
                return _readOperationCountFormatted;
            }
            set
            {
                SetValue<string>(
                    "ReadOperationCountFormatted",
                    ref _readOperationCountFormatted,
                    ref value,
                    null);
            }
        }
        public string ReadOperationCountTooltip
        {
            get { return "Number of I/O operations performed that are not read or write operations."; }
        }

        /// <summary>
        /// Another long with a string twin. long holds up to 9,223,372,036,854,775,807, so large
        /// totals fit without narrowing.
        /// </summary>
        private long _readTransferCount;
        public long ReadTransferCount
        {
            get
            {
                return _readTransferCount;
            }
            set
            {
                SetValue<long>(
                    "ReadTransferCount",
                    ref _readTransferCount,
                    ref value,
                    null);
            }
        }

        private string _readTransferCountFormatted;
        public string ReadTransferCountFormatted
        {
            get
            {
                return _readTransferCountFormatted;
            }
            set
            {
                SetValue<string>(
                    "ReadTransferCountFormatted",
                    ref _readTransferCountFormatted,
                    ref value,
                    null);
            }
        }
        public string ReadTransferCountTooltip
        {
            get { return "Amount of data transferred during operations that are not read or write operations."; }
        }

        /// <summary>
        /// OtherOperationCount and OtherTransferCount follow the same layout as the pair above: a
        /// long value plus its formatted string, each updated on its own.
        /// </summary>
        private long _otherOperationCount;
        public long OtherOperationCount
        {
            get
            {
                return _otherOperationCount;
            }
            set
            {
                SetValue<long>(
                    "OtherOperationCount",
                    ref _otherOperationCount,
                    ref value,
                    null);
            }
        }

        private string _otherOperationCountFormatted;
        public string OtherOperationCountFormatted
        {
            get
            {
                return _otherOperationCountFormatted;
            }
            set
            {
                SetValue<string>(
                    "OtherOperationCountFormatted",
                    ref _otherOperationCountFormatted,
                    ref value,
                    null);
            }
        }
        public string OtherOperationCountTooltip
        {
            get { return "Number of I/O operations performed that are not read or write operations."; }
        }

        private long _otherTransferCount;
        public long OtherTransferCount
        {
            get
            {
                return _otherTransferCount;
            }
            set
            {
                SetValue<long>(
                    "OtherTransferCount",
                    ref _otherTransferCount,
                    ref value,
                    null);
            }
        }

        private string _otherTransferCountFormatted;
        public string OtherTransferCountFormatted
        {
            get
            {
                return _otherTransferCountFormatted;
            }
            set
            {
                SetValue<string>(
                    "OtherTransferCountFormatted",
                    ref _otherTransferCountFormatted,
                    ref value,
                    null);
            }
        }
        public string OtherTransferCountTooltip
        {
            get { return "Amount of data transferred during operations that are not read or write operations."; }
        }

        /// <summary>
        /// Other-I/O per-second group: a raw long, a double rate and formatted text. The class
        /// links the three only by naming.
        /// </summary>
        private long _ioOtherBytesPerSecRaw;
        public long IOOtherBytesPerSecRaw
        {
            get
            {
                return _ioOtherBytesPerSecRaw;
            }
            set
            {
                SetValue<long>(
                    "IOOtherBytesPerSecRaw",
                    ref _ioOtherBytesPerSecRaw,
                    ref value,
                    null);
            }
        }

        private double _ioOtherBytesPerSec;
        public double IOOtherBytesPerSec
        {
            get
            {
                return _ioOtherBytesPerSec;
            }
            set
            {
                SetValue<double>(
                    "IOOtherBytesPerSec",
                    ref _ioOtherBytesPerSec,
                    ref value,
                    null);
            }
        }

        private string _ioOtherBytesPerSecFormatted;
        public string IOOtherBytesPerSecFormatted
        {
            get
            {
                return _ioOtherBytesPerSecFormatted;
            }
            set
            {
                SetValue<string>(
                    "IOOtherBytesPerSecFormatted",
                    ref _ioOtherBytesPerSecFormatted,
                    ref value,
                    null);
            }
        }
        public string IOOtherBytesPerSecTooltip
        {
            get { return "Rate at which the process is issuing bytes to I/O operations that do not involve data such as control operations."; }
        }

        private long _ioOtherOperationsPerSecRaw;
        /// <summary>
        /// Raw operations value for the other-I/O group. As with every raw field here, assigning it
        /// leaves the matching double and string untouched.
        /// </summary>
        public long IOOtherOperationsPerSecRaw
        {
            get
            {
                return _ioOtherOperationsPerSecRaw;
            }
            set
            {
                SetValue<long>(
                    "IOOtherOperationsPerSecRaw",
                    ref _ioOtherOperationsPerSecRaw,
                    ref value,
                    null);
            }
        }

        private double _ioOtherOperationsPerSec;
        public double IOOtherOperationsPerSec
        {
            get
            {
                return _ioOtherOperationsPerSec;
            }
            set
            {
                SetValue<double>(
                    "IOOtherOperationsPerSec",
                    ref _ioOtherOperationsPerSec,
                    ref value,
                    null);
            }
        }

        private string _ioOtherOperationsPerSecFormatted;
        public string IOOtherOperationsPerSecFormatted
        {
            get
            {
                return _ioOtherOperationsPerSecFormatted;
            }
            set
            {
                SetValue<string>(
                    "IOOtherOperationsPerSecFormatted",
                    ref _ioOtherOperationsPerSecFormatted,
                    ref value,
                    null);
            }
        }
        public string IOOtherOperationsPerSecTooltip
        {
            get { return "Rate at which the process is issuing I/O operations that are neither a read or a write request."; }
        }

        /// <summary>
        /// Write-I/O per-second group, in the same layout. The formatted members of all four I/O
        /// groups (data, read, other, write) start as "-".
        /// </summary>
        private long _ioWriteBytesPerSecRaw;
        public long IOWriteBytesPerSecRaw
        {
            get
            {
                return _ioWriteBytesPerSecRaw;
            }
            set
            {
                SetValue<long>(
                    "IOWriteBytesPerSecRaw",
                    ref _ioWriteBytesPerSecRaw,
                    ref value,
                    null);
            }
        }

        private double _ioWriteBytesPerSec;
        public double IOWriteBytesPerSec
        {
            get
            {
                return _ioWriteBytesPerSec;
            }
            set
            {
                SetValue<double>(
                    "IOWriteBytesPerSec",
                    ref _ioWriteBytesPerSec,
                    ref value,
                    null);
            }
        }

        private string _ioWriteBytesPerSecFormatted;
        public string IOWriteBytesPerSecFormatted
        {
            get
            {
                return _ioWriteBytesPerSecFormatted;
            }
            set
            {
                SetValue<string>(
                    "IOWriteBytesPerSecFormatted",
                    ref _ioWriteBytesPerSecFormatted,
                    ref value,
                    null);
            }
        }
        public string IOWriteBytesPerSecTooltip
        {
            get { return "Rate at which the process is writing bytes to I/O operations."; }
        }

        /// <summary>
        /// Raw write-operations value. It starts at 0 and is independent of
        /// IOWriteOperationsPerSec, which the caller must set separately.
        /// </summary>
        private long _ioWriteOperationsPerSecRaw;
        public long IOWriteOperationsPerSecRaw
        {
            get
            {
                return _ioWriteOperationsPerSecRaw;
            }
            set
            {
                SetValue<long>(
                    "IOWriteOperationsPerSecRaw",
                    ref _ioWriteOperationsPerSecRaw,
                    ref value,
                    null);
            }
        }

        private double _ioWriteOperationsPerSec;
        public double IOWriteOperationsPerSec
        {
            get
            {
                return _ioWriteOperationsPerSec;
            }
            set
            {
                SetValue<double>(
                    "IOWriteOperationsPerSec",
                    ref _ioWriteOperationsPerSec,
                    ref value,
                    null);
            }
        }

        private string _ioWriteOperationsPerSecFormatted;
        public string IOWriteOperationsPerSecFormatted
        {
            get
            {
                return _ioWriteOperationsPerSecFormatted;
            }
            set
            {
                SetValue<string>(
                    "IOWriteOperationsPerSecFormatted",
                    ref _ioWriteOperationsPerSecFormatted,
                    ref value,
                    null);
            }
        }
        public string IOWriteOperationsPerSecTooltip
        {
            get { return "Rate at which the process is writing bytes to I/O operations."; }
        }

        /// <summary>
        /// Kernel-mode time is a long with a formatted twin. The class records no unit and does no
        /// conversion, so the unit is whatever the caller assigns, and the text must state it if a
        /// view needs it.
        /// </summary>
        private long _kernelModeTime;
        public long KernelModeTime
        {
            get
            {
                return _kernelModeTime;
            }
            set
            {
                SetValue<long>(
                    "KernelModeTime",
                    ref _kernelModeTime,
                    ref value,
                    null);
            }
        }

        private string _kernelModeTimeFormatted;
        public string KernelModeTimeFormatted
        {
            get
            {
                return _kernelModeTimeFormatted;
            }
            set
            {
                SetValue<string>(
                    "KernelModeTimeFormatted",
                    ref _kernelModeTimeFormatted,
                    ref value,
                    null);
            }
        }

        /// <summary>
        /// User-mode time follows the same long-plus-text pattern as kernel-mode time.
        /// </summary>
        private long _userModeTime;
        public long UserModeTime
        {
            get
            {
                return _userModeTime;
            }
            set
            {
                SetValue<long>(
                    "UserModeTime",
                    ref _userModeTime,
                    ref value,
                    null);
            }
        }

        private string _userModeTimeFormatted;
        public string UserModeTimeFormatted
        {
            get
            {
                return _userModeTimeFormatted;
            }
            set
            {
                SetValue<string>(
                    "UserModeTimeFormatted",
                    ref _userModeTimeFormatted,
                    ref value,
                    null);
            }
        }

        /// <summary>
        /// CPUTime is stored on its own field. This class does not add KernelModeTime and
        /// UserModeTime into it, so a caller that wants the three to agree must set all of them.
        /// </summary>
        private long _cpuTime;
        public long CPUTime
        {
            get
            {
                return _cpuTime;
            }
            set
            {
                SetValue<long>(
                    "CPUTime",
                    ref _cpuTime,
                    ref value,
                    null);
            }
        }

        /// <summary>
        /// Text for CPUTime. It starts as "-" and is replaced only by assignment, never by a change
        /// to CPUTime.
        /// </summary>
        private string _cpuTimeFormatted;
        public string CPUTimeFormatted
        {
            get
            {
                return _cpuTimeFormatted;
            }
            set
            {
                SetValue<string>(
                    "CPUTimeFormatted",
                    ref _cpuTimeFormatted,
                    ref value,
                    null);
            }
        }

        /// <summary>
        /// The page-fault rate group uses the same raw long, double and text layout as the I/O
        /// groups.
        /// </summary>
        private long _pageFaultsPerSecRaw;
        public long PageFaultsPerSecRaw
        {
            get
            {
                return _pageFaultsPerSecRaw;
            }
            set
            {
                SetValue<long>(
                    "PageFaultsPerSecRaw",
                    ref _pageFaultsPerSecRaw,
                    ref value,
                    null);
            }
        }

        private double _pageFaultsPerSec;
        public double PageFaultsPerSec
        {
            get
            {
                return _pageFaultsPerSec;
            }
            set
            {
                SetValue<double>(
                    "PageFaultsPerSec",
                    ref _pageFaultsPerSec,
                    ref value,
                    null);
            }
        }

        private string _pageFaultsPerSecFormatted;
        public string PageFaultsPerSecFormatted
        {
            get
            {
                return _pageFaultsPerSecFormatted;
            }
            set
            {
                SetValue<string>(
                    "PageFaultsPerSecFormatted",
                    ref _pageFaultsPerSecFormatted,
                    ref value,
                    null);
            }
        }
        public string PageFaultsPerSecTooltip
        {
            get { return "Rate at which the process is writing bytes to I/O operations."; }
        }

        /// <summary>
        /// PageFaults is int, unlike the long raw rate above, so it cannot hold a count past
        /// 2,147,483,647. A caller narrowing a long with a cast in an unchecked context gets a
        /// wrapped value: 2,147,483,648 becomes -2,147,483,648.
        /// </summary>
        private int _pageFaults;
        public int PageFaults
        {
            get
            {
                return _pageFaults;
            }
            set
            {
                SetValue<int>(
                    "PageFaults",
                    ref _pageFaults,
                    ref value,
                    null);
            }
        }

        private string _pageFaultsFormatted;
        public string PageFaultsFormatted
        {
            get
            {
                return _pageFaultsFormatted;
            }
            set
            {
                SetValue<string>(
                    "PageFaultsFormatted",
                    ref _pageFaultsFormatted,
                    ref value,
                    null);
            }
        }
        public string PageFaultsTooltip
        {
            get { return "Number of page faults that a process generates."; }
        }

        /// <summary>
        /// Here the formatted field is declared before its numeric twin. Declaration order has no
        /// effect on behavior, since each property touches only its own field.
        /// </summary>
        private string _pageFileBytesFormatted;
        public string PageFileBytesFormatted
        {
            get
            {
                return _pageFileBytesFormatted;
            }
            set
            {
                SetValue<string>(
                    "PageFileBytesFormatted",
                    ref _pageFileBytesFormatted,
                    ref value,
                    null);
            }
        }

        /// <summary>
        /// Current page-file usage as long, starting at 0. Its text twin above changes only when a
        /// caller assigns it.
        /// </summary>
        private long _pageFileBytes;
        public long PageFileBytes
        {
            get
            {
                return _pageFileBytes;
            }
            set
            {
                SetValue<long>(
                    "PageFileBytes",
                    ref _pageFileBytes,
                    ref value,
                    null);
            }
        }
        public string PageFileBytesTooltip
        {
            get { return "Current number of bytes this process has used in the paging file(s)."; }
        }

        /// <summary>
        /// Nothing in this class keeps PageFileBytesPeak at or above PageFileBytes. The caller
        /// supplies both, and the model stores them as given.
        /// </summary>
        private long _pageFileBytesPeak;
        public long PageFileBytesPeak
        {
            get
            {
                return _pageFileBytesPeak;
            }
            set
            {
                SetValue<long>(
                    "PageFileBytesPeak",
                    ref _pageFileBytesPeak,
                    ref value,
                    null);
            }
        }

        private string _pageFileBytesPeakFormatted;
        public string PageFileBytesPeakFormatted
        {
            get
            {
                return _pageFileBytesPeakFormatted;
            }
            set
            {
                SetValue<string>(
                    "PageFileBytesPeakFormatted",
                    ref _pageFileBytesPeakFormatted,
                    ref value,
                    null);
            }
        }

        /// <summary>
        /// Pool sizes are int, so each is limited to int.MaxValue bytes, about 2 GiB. A value from
        /// a long source has to be cast before assignment.
        /// </summary>
        private int _poolNonpagedBytes;
        public int PoolNonpagedBytes
        {
            get
            {
                return _poolNonpagedBytes;
            }
            set
            {
                SetValue<int>(
                    "PoolNonpagedBytes",
                    ref _poolNonpagedBytes,
                    ref value,
                    null);
            }
        }

        private string _poolNonpagedBytesFormatted;
        public string PoolNonpagedBytesFormatted
        {
            get
            {
                return _poolNonpagedBytesFormatted;
            }
            set
            {
                SetValue<string>(
                    "PoolNonpagedBytesFormatted",
                    ref _poolNonpagedBytesFormatted,
                    ref value,
                    null);
            }
        }
        public string PoolNonpagedBytesTooltip
        {
            get { return "Pool Nonpaged Bytes is the number of bytes in the nonpaged pool, an area of system memory (physical memory used by the operating system) for objects that cannot be written to disk, but must remain in physical memory as long as they are allocated."; }
        }

        /// <summary>
        /// Paged pool size, int like its nonpaged neighbor, with the same range limit and a
        /// separate text twin.
        /// </summary>
        private int _poolPagedBytes;
        public int PoolPagedBytes
        {
            get
            {
                return _poolPagedBytes;
            }
            set
            {
                SetValue<int>(
                    "PoolPagedBytes",
                    ref _poolPagedBytes,
                    ref value,
                    null);
            }
        }

        private string _poolPagedBytesFormatted;
        public string PoolPagedBytesFormatted
        {
            get
            {
                return _poolPagedBytesFormatted;
            }
            set
            {
                SetValue<string>(
                    "PoolPagedBytesFormatted",
                    ref _poolPagedBytesFormatted,
                    ref value,
                    null);
            }
        }
        public string PoolPagedBytesTooltip
        {
            get { return "Number of bytes in the paged pool, an area of system memory (physical memory used by the operating system) for objects that can be written to disk when they are not being used."; }
        }

        private string _privateBytesFormatted;
        public string PrivateBytesFormatted
        {
            get
            {
                return _privateBytesFormatted;
            }
            set
            {
                SetValue<string>(
                    "PrivateBytesFormatted",
                    ref _privateBytesFormatted,
                    ref value,
                    null);
            }
        }

        /// <summary>
        /// PrivateBytes is long, unlike the int pool sizes just above, so it needs no narrowing.
        /// Its text twin again starts as "-".
        /// </summary>
        private long _privateBytes;
        public long PrivateBytes
        {
            get
            {
                return _privateBytes;
            }
            set
            {
                SetValue<long>(
                    "PrivateBytes",
                    ref _privateBytes,
                    ref value,
                    null);
            }
        }
        public string PrivateBytesTooltip
        {
            get { return "Current number of bytes this process has allocated that cannot be shared with Read processes."; }
        }

        /// <summary>
        /// The four quota fields are int, and each has a string twin. Current and peak values are
        /// separate fields.
        /// </summary>
        private int _quotaNonPagedPoolUsage;
        public int QuotaNonPagedPoolUsage
        {
            get
            {
                return _quotaNonPagedPoolUsage;
            }
            set
            {
                SetValue<int>(
                    "QuotaNonPagedPoolUsage",
                    ref _quotaNonPagedPoolUsage,
                    ref value,
                    null);
            }
        }

        private string _quotaNonPagedPoolUsageFormatted;
        public string QuotaNonPagedPoolUsageFormatted
        {
            get
            {
                return _quotaNonPagedPoolUsageFormatted;
            }
            set
            {
                SetValue<string>(
                    "QuotaNonPagedPoolUsageFormatted",
                    ref _quotaNonPagedPoolUsageFormatted,
                    ref value,
                    null);
            }
        }
        public string QuotaNonPagedPoolUsageTooltip
        {
            get { return "Quota amount of nonpaged pool usage for a process."; }
        }

        /// <summary>
        /// Peak nonpaged quota. No check keeps it at or above QuotaNonPagedPoolUsage; a smaller
        /// peak is stored as given.
        /// </summary>
        private int _quotaPeakNonPagedPoolUsage;
        public int QuotaPeakNonPagedPoolUsage
        {
            get
            {
                return _quotaPeakNonPagedPoolUsage;
            }
            set
            {
                SetValue<int>(
                    "QuotaPeakNonPagedPoolUsage",
                    ref _quotaPeakNonPagedPoolUsage,
                    ref value,
                    null);
            }
        }

        private string _quotaPeakNonPagedPoolUsageFormatted;
        public string QuotaPeakNonPagedPoolUsageFormatted
        {
            get
            {
                return _quotaPeakNonPagedPoolUsageFormatted;
            }
            set
            {
                SetValue<string>(
                    "QuotaPeakNonPagedPoolUsageFormatted",
                    ref _quotaPeakNonPagedPoolUsageFormatted,
                    ref value,
                    null);
            }
        }

        private int _quotaPagedPoolUsage;
        public int QuotaPagedPoolUsage
        {
            get
            {
                return _quotaPagedPoolUsage;
            }
            set
            {
                SetValue<int>(
                    "QuotaPagedPoolUsage",
                    ref _quotaPagedPoolUsage,
                    ref value,
                    null);
            }
        }

        private string _quotaPagedPoolUsageFormatted;
        public string QuotaPagedPoolUsageFormatted
        {
            get
            {
                return _quotaPagedPoolUsageFormatted;
            }
            set
            {
                SetValue<string>(
                    "QuotaPagedPoolUsageFormatted",
                    ref _quotaPagedPoolUsageFormatted,
                    ref value,
                    null);
            }
        }
        public string QuotaPagedPoolUsageTooltip
        {
            get { return "Quota amount of paged pool usage for a process."; }
        }

        /// <summary>
        /// Peak paged quota. As with the nonpaged pair, a peak lower than QuotaPagedPoolUsage is
        /// accepted.
        /// </summary>
        private int _quotaPeakPagedPoolUsage;
        public int QuotaPeakPagedPoolUsage
        {
            get
            {
                return _quotaPeakPagedPoolUsage;
            }
            set
            {
                SetValue<int>(
                    "QuotaPeakPagedPoolUsage",
                    ref _quotaPeakPagedPoolUsage,
                    ref value,
                    null);
            }
        }

        private string _quotaPeakPagedPoolUsageFormatted;
        public string QuotaPeakPagedPoolUsageFormatted
        {
            get
            {
                return _quotaPeakPagedPoolUsageFormatted;
            }
            set
            {
                SetValue<string>(
                    "QuotaPeakPagedPoolUsageFormatted",
                    ref _quotaPeakPagedPoolUsageFormatted,
                    ref value,
                    null);
            }
        }

        /// <summary>
        /// ThreadCount is int with a text twin that starts as "-" from the constructor.
        /// </summary>
        private int _threadCount;
        public int ThreadCount
        {
            get
            {
                return _threadCount;
            }
            set
            {
                SetValue<int>(
                    "ThreadCount",
                    ref _threadCount,
                    ref value,
                    null);
            }
        }

        private string _threadCountFormatted;
        public string ThreadCountFormatted
        {
            get
            {
                return _threadCountFormatted;
            }
            set
            {
                SetValue<string>(
                    "ThreadCountFormatted",
                    ref _threadCountFormatted,
                    ref value,
                    null);
            }
        }
        public string ThreadCountTooltip
        {
            get { return "Number of threads currently active in this process. An instruction is the basic unit of execution in a processor, and a thread is the object that executes instructions. "; }
        }

        /// <summary>
        /// VirtualBytesFormatted gets its "-" from the constructor, while VirtualBytesPeakFormatted
        /// below gets it from a field initializer. Both are "-" before any caller can see the
        /// object.
        /// </summary>
        private string _virtualBytesFormatted;
        public string VirtualBytesFormatted
        {
            get
            {
                return _virtualBytesFormatted;
            }
            set
            {
                SetValue<string>(
                    "VirtualBytesFormatted",
                    ref _virtualBytesFormatted,
                    ref value,
                    null);
            }
        }

        private long _virtualBytes;
        public long VirtualBytes
        {
            get
            {
                return _virtualBytes;
            }
            set
            {
                SetValue<long>(
                    "VirtualBytes",
                    ref _virtualBytes,
                    ref value,
                    null);
            }
        }
        public string VirtualBytesTooltip
        {
            get { return "Current size, in bytes, of the virtual address space that the process is using."; }
        }

        /// <summary>
        /// The initializer runs before the constructor body, so moving this assignment into the
        /// constructor would not change the starting value.
        /// </summary>
        private string _virtualBytesPeakFormatted = "-";
        public string VirtualBytesPeakFormatted
        {
            get
            {
                return _virtualBytesPeakFormatted;
            }
            set
            {
                SetValue<string>(
                    "VirtualBytesPeakFormatted",
                    ref _virtualBytesPeakFormatted,
                    ref value,
                    null);
            }
        }

        /// <summary>
        /// Peak virtual size is stored independently of VirtualBytes, and a caller must update it
        /// itself.
        /// </summary>
        private long _virtualBytesPeak;
        public long VirtualBytesPeak
        {
            get
            {
                return _virtualBytesPeak;
            }
            set
            {
                SetValue<long>(
                    "VirtualBytesPeak",
                    ref _virtualBytesPeak,
                    ref value,
                    null);
            }
        }

        private string _workingSetFormatted;
        public string WorkingSetFormatted
        {
            get
            {
                return _workingSetFormatted;
            }
            set
            {
                SetValue<string>(
                    "WorkingSetFormatted",
                    ref _workingSetFormatted,
                    ref value,
                    null);
            }
        }

        /// <summary>
        /// WorkingSet, WorkingSetPeak and WorkingSetPrivate are three separate longs, each with its
        /// own text. The class never compares them, so any combination of values is stored as
        /// given.
        /// </summary>
        private long _workingSet;
        public long WorkingSet
        {
            get
            {
                return _workingSet;
            }
            set
            {
                SetValue<long>(
                    "WorkingSet",
                    ref _workingSet,
                    ref value,
                    null);
            }
        }
        public string WorkingSetTooltip
        {
            get { return "Maximum number, in bytes, in the working set of this process at any point in time. The working set is the set of memory pages touched recently by the threads in the process. If free memory in the computer is above a threshold, pages are left in the working set of a process even if they are not in use. When free memory falls below a threshold, pages are trimmed from working sets. If they are required, they are then soft-faulted back into the working set before they leave main memory."; }
        }

        private string _workingSetPeakFormatted = "-";
        public string WorkingSetPeakFormatted
        {
            get
            {
                return _workingSetPeakFormatted;
            }
            set
            {
                SetValue<string>(
                    "WorkingSetPeakFormatted",
                    ref _workingSetPeakFormatted,
                    ref value,
                    null);
            }
        }

        private long _workingSetPeak;
        public long WorkingSetPeak
        {
            get
            {
                return _workingSetPeak;
            }
            set
            {
                SetValue<long>(
                    "WorkingSetPeak",
                    ref _workingSetPeak,
                    ref value,
                    null);
            }
        }

        /// <summary>
        /// Another placeholder from a field initializer rather than the constructor. The effect is
        /// the same: "-" until a caller assigns text.
        /// </summary>
        private string _workingSetPrivateFormatted = "-";
        public string WorkingSetPrivateFormatted
        {
            get
            {
                return _workingSetPrivateFormatted;
            }
            set
            {
                SetValue<string>(
                    "WorkingSetPrivateFormatted",
                    ref _workingSetPrivateFormatted,
                    ref value,
                    null);
            }
        }

        private long _workingSetPrivate;
        public long WorkingSetPrivate
        {
            get
            {
                return _workingSetPrivate;
            }
            set
            {
                SetValue<long>(
                    "WorkingSetPrivate",
                    ref _workingSetPrivate,
                    ref value,
                    null);
            }
        }
        public string WorkingSetPrivateTooltip
        {
            get { return "Specific Working Set memory that cannot be shared with Read processes."; }
        }

        /// <summary>
        /// WriteOperationCount is not set in the constructor and starts at 0. Its text field below
        /// gets "-" from an initializer instead.
        /// </summary>
        private long _writeOperationCount;
        public long WriteOperationCount
        {
            get
            {
                return _writeOperationCount;
            }
            set
            {
                SetValue<long>(
                    "WriteOperationCount",
                    ref _writeOperationCount,
                    ref value,
                    null);
            }
        }

        private string _writeOperationCountFormatted = "-";
        public string WriteOperationCountFormatted
        {
            get
            {
                return _writeOperationCountFormatted;
            }
            set
            {
                SetValue<string>(
                    "WriteOperationCountFormatted",
                    ref _writeOperationCountFormatted,
                    ref value,
                    null);
            }
        }
        public string WriteOperationCountTooltip
        {
            get { return "Number of write operations performed."; }
        }

        /// <summary>
        /// Write transfer total as long. Its text twin is the last field given a placeholder in the
        /// constructor.
        /// </summary>
        private long _writeTransferCount;
        public long WriteTransferCount
        {
            get
            {
                return _writeTransferCount;
            }
            set
            {
                SetValue<long>(
                    "WriteTransferCount",
                    ref _writeTransferCount,
                    ref value,
                    null);
            }
        }

        private string _writeTransferCountFormatted;
        public string WriteTransferCountFormatted
        {
            get
            {
                return _writeTransferCountFormatted;
            }
            set
            {
                SetValue<string>(
                    "WriteTransferCountFormatted",
                    ref _writeTransferCountFormatted,
                    ref value,
                    null);
            }
        }
        /// <summary>
        /// Constant tooltip text. Like every tooltip here, it does not depend on the current values
        /// and is the same for every instance.
        /// </summary>
        public string WriteTransferCountTooltip
        {
            get { return "Amount of data written."; }
        }
        #endregion
    }
}
