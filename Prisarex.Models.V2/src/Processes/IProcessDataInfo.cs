using Prisarex.Models.V2.Enums;

namespace Prisarex.Models.V2.Processes;

/// <summary>
/// One process with its static and accounting data; the counters are cumulative values, not rates.
/// </summary>
public interface IProcessDataInfo
{
  /// <summary>
  /// The command line used to start a specific process,  if applicable.
  /// </summary>
  string CommandLine {get; set;}

  /// <summary>
  /// Text describing the process.
  /// </summary>
  string Description { get; set; }

  /// <summary>
  /// Full path of the executable file, when it can be read.
  /// </summary>
  string ExecutablePath { get; set; }

  /// <summary>
  /// Process handle of the process. Similar to "ProcessId"
  /// </summary>
  string Handle { get; set; }

   /// <summary>
   /// Determines if a process is running inside of a Windows store app.
   /// </summary>
   bool IsImmersiveProcess { get; set; }

   /// <summary>
   /// The time in kernel mode, in milliseconds
   /// </summary>
   long KernelModeTime { get; set; }

   /// <summary>
   /// Maximum working set size. The current maximum number of 4 K bytes pages that a process can use in
   /// main memory at one time.
   /// </summary>
   int MaximumWorkingSetSize { get; set; }

   /// <summary>
   /// Minimum working set
   /// </summary>
   int MinimumWorkingSetSize { get; set; }

   /// <summary>
   /// The executable name of the process
   /// </summary>
   string Name { get; set; }

   /// <summary>
   /// Count of I/O operations other than reads and writes.
   /// </summary>
   long OtherOperationCount { get; set; }

   /// <summary>
   /// Bytes moved by I/O that is neither a read nor a write.
   /// </summary>
   long OtherTransferCount { get; set; }

   /// <summary>
   /// The account that owns the process.
   /// </summary>
   string Owner { get; set; }

   /// <summary>
   /// The number of page faults that the process generates
   /// </summary>
   int PageFaults { get; set; }

   /// <summary>
   /// The process ID of the parent process
   /// </summary>
   int ParentProcessId { get; set; }

   /// <summary>
   /// Unique identifier of the process
   /// </summary>
   int ProcessId { get; set; }

   /// <summary>
   /// Number of processors available to run the threads in the process.
   /// 1 bit = processor 0
   /// 2 bits = processor 1
   /// 4 bit's = processor 2
   /// 8 bits = processor 3
   /// value of 5 means CPU 1 and CPU 3 are available for use.
   /// </summary>
   int ProcessorAffinity { get; set; }

   /// <summary>
   /// Number of bytes in the non-paged pool currently used by the process.
   /// </summary>
   int QuotaNonPagedPoolUsage { get; set; }

   /// <summary>
   /// Number of bytes in the paged pool currently used by the process.
   /// </summary>
   int QuotaPagedPoolUsage { get; set; }

   /// <summary>
   /// Peak number of bytes allocated by the system for the process in the non-paged pool.
   /// </summary>
   int QuotaPeakNonPagedPoolUsage { get; set; }

   /// <summary>
   /// The number of bytes allocated by the system for the process in the paged pool.
   /// </summary>
   int QuotaPeakPagedPoolUsage { get; set; }

   /// <summary>
   /// Read counts and bytes since the process started, as longs so they do not overflow.
   /// </summary>
   long ReadOperationCount { get; set; }

   long ReadTransferCount { get; set; }

   /// <summary>
   /// The session the process runs in, which ties it to a user session.
   /// </summary>
   int SessionId { get; set; }

   /// <summary>
   /// The current status of the process: running or suspended.
   /// </summary>
   ThreadStatus Status { get; set; }

   /// <summary>
   /// The time in user mode, in milliseconds
   /// </summary>
   long UserModeTime { get; set; }

   /// <summary>
   /// Write counts and bytes since the process started.
   /// </summary>
   long WriteOperationCount { get; set; }

   long WriteTransferCount { get; set; }
}
