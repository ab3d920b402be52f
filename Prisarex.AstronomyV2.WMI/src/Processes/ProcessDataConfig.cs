namespace Prisarex.AstronomyV2.WMI.Processes
{
    /// <summary>
    /// Each flag is named after a Win32_Process property, and the summaries describe that property,
    /// not the flag. All flags default to false. ProcessDataCollection passes this object both to
    /// BuildWMIQueryFromConfig and to GetProcessData, so it shapes the query and the reading of its
    /// rows.
    /// </summary>
    public class ProcessDataConfig
    {
        #region Properties

        /// <summary>
        /// Textual description of the object
        /// </summary>
        public bool Description { get; set; }

        /// <summary>
        /// Command line used to start a specific process, if applicable.
        /// </summary>
        public bool CommandLine { get; set; }

        /// <summary>
        /// Path to the executable file of the process.
        /// </summary>
        public bool ExecutablePath { get; set; }

        /// <summary>
        /// Handle is the Win32_Process property that carries the process identifier as a string.
        /// </summary>
        public bool Handle { get; set; }

        /// <summary>
        /// Percentage of elapsed time that the process threads have spent executing code in privileged mode.
        /// When a Windows system service is called, the service will often run in kernel mode. This property
        /// is also a measurement of the amount of time the thread spent executing operating system services.
        /// </summary>
        public bool KernelModeTime { get; set; }

        /// <summary>
        /// Number of bytes that is the maximum working set size of the process. The working set of a process
        /// is the set of memory pages visible to the process in physical RAM.
        /// </summary>
        public bool MaximumWorkingSetSize { get; set; }

        /// <summary>
        /// Number of bytes that is the minimum working set size of the process. The working set of a process
        /// is the number of memory pages visible to the process in physical RAM.
        /// These pages are resident and available for an application to use without triggering a page fault.
        /// </summary>
        public bool MinimumWorkingSetSize { get; set; }

        /// <summary>
        /// Name of the process executable
        /// </summary>
        public bool Name { get; set; }

        /// <summary>
        /// Number of input and output operations performed by process that are either not read or write operations
        /// or data being read or written (for example, device I/O).
        /// </summary>
        public bool OtherOperationCount { get; set; }

        /// <summary>
        /// Amount, in bytes, of I/O operations performed by process that are neither read and write operations (for
        /// example, a control function). This property does not count the data used with write and read operation counts.
        /// </summary>
        public bool OtherTransferCount { get; set; }

        /// <summary>
        /// Number of page faults encountered by the process's thread(s) since initiation. A page fault occurs when a thread
        /// refers to a virtual memory page that is not in its working set in main memory. This will not cause the page to be
        /// fetched from disk if it is on the standby list and hence already in main memory, or if it is in use by another process
        /// with whom the page is shared.
        /// </summary>
        public bool PageFaults { get; set; }

        /// <summary>
        /// Unique identifier of the process that creates a process. Process identifier numbers are reused, so they only identify
        /// a process for the lifetime of that process. It is possible that the process identified by ParentProcessId is terminated,
        /// so ParentProcessId may not refer to a running process. It is also possible that ParentProcessId incorrectly refers to a
        /// process that reuses a process identifier. You can use the CreationDate property to determine whether the specified parent
        /// was created after the process represented by this Win32_Process instance was created.
        /// </summary>
        public bool ParentProcessId { get; set; }

        /// <summary>
        /// Identifier of the process
        /// </summary>
        public bool ProcessId { get; set; }

        /// <summary>
        /// Quota amount of non-paged pool that can be used by the process. Quota is the amount of memory that any process can borrow
        /// and it is assigned by Windows. Non-paged memory is not swapped out to the disk.
        /// </summary>
        public bool QuotaNonPagedPoolUsage { get; set; }

        /// <summary>
        /// Quota amount of paged pool that can be used by the process. Quota is the amount of memory that any process can borrow and
        /// it is assigned by Windows. Paged memory can be swapped out to the page file on the disk.
        /// </summary>
        public bool QuotaPagedPoolUsage { get; set; }

        /// <summary>
        /// Peak quota amount of non-paged pool usage of the process. Quota is the amount of memory that any process can borrow and it
        /// is assigned by Windows. Non-paged memory is not swapped out to the disk.
        /// </summary>
        public bool QuotaPeakNonPagedPoolUsage { get; set; }

        /// <summary>
        /// Peak quota amount of paged pool usage of the process. Quota is the amount of memory that any process can borrow and it is
        /// assigned by Windows. Paged memory can be swapped out to the page file on the disk.
        /// </summary>
        public bool QuotaPeakPagedPoolUsage { get; set; }

        /// <summary>
        /// Number of read operations independent of the size of the data requested performed by the process.
        /// </summary>
        public bool ReadOperationCount { get; set; }

        /// <summary>
        /// Amount of bytes read by this process in read operations.
        /// </summary>
        public bool ReadTransferCount { get; set; }

        /// <summary>
        /// Number of write operations independent of the size of the data being written performed by the process.
        /// </summary>
        public bool WriteOperationCount { get; set; }

        /// <summary>
        /// Amount of data written by the process in write operations.
        /// </summary>
        public bool WriteTransferCount { get; set; }

        /// <summary>
        /// Percentage of elapsed time that the process threads have spent executing code in user mode.
        /// </summary>
        public bool UserModeTime { get; set; }
        #endregion Properties
    }
}
