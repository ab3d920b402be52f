/*
 * Refreshes one display model per process from a WMI performance-counter sample and a WMI
 * process-data sample, and turns a flat process list into a parent/child tree plus readable text
 * for priority, thread state and wait reason codes. On the first sample for a model (IDProcess
 * still -1), GetProcessView fills fields that stay fixed for the process's life and queues slow
 * owner and file-description lookups on the shared thread queue. Every sample then updates the
 * counters switched on in the two config objects. Rates and percentages come from the current raw
 * value and timestamp compared with the previous ones saved on the model, so the model's timestamp
 * is written last. CPU totals build up across calls through ref parameters, one call per process
 * in a sample.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Prisarex.AstronomyV2.UI.Controls.Custom.ThreadQueue.Models;
using Prisarex.AstronomyV2.UI.Controls.Processes.Models;
using Prisarex.AstronomyV2.UI.Helpers;
using Prisarex.AstronomyV2.WMI;
using Prisarex.Models.V2.Enums;
using Prisarex.AstronomyV2.WMI.OperatingSystem;
using Prisarex.AstronomyV2.WMI.Processes;

namespace Prisarex.AstronomyV2.UI.Controls.Processes.Controllers
{
    /// <summary>
    /// Stateless helpers; all per-process state lives in the models passed in, and shared settings
    /// are read from App.GlobalVars.
    /// </summary>
    public static class ProcessController
    {
        /// <summary>
        /// Updates currentProcessView in place for one process in one sample. The two config
        /// objects decide which fields are touched. The three totals are only added to, never
        /// reset, so the caller sets them to zero before looping over a sample's processes.
        /// appendProcessList is invoked once per model, on its first sample, and may be null.
        /// </summary>
        public static void GetProcessView(int processId, string machineName, Prisarex.AstronomyV2.WMI.Processes.ProcessPerfDataInfo procPerfData, ProcessPerfDataConfig procPerfDataConfig, ProcessDataInfo procData, ProcessDataConfig procDataConfig, System.Management.ManagementScope mScope, OperatingSystemStaticInfo oSstatic, Action<ProcessModel> appendProcessList, ref ProcessModel currentProcessView, ref double totalCPU, ref double totalPrivCPU, ref double totalUserCPU)
        {
            // The "_Total" counter instance aggregates every process, so it is neither shown as a
            // row nor added to the CPU totals.
            if (procPerfData.Name != "_Total")
            {
                // C# does not let a lambda capture a ref parameter, so the model reference is
                // copied into a local that the queued callbacks can write to after this method has
                // returned.
                ProcessModel currentProcessViewDelegate = currentProcessView;

                // IDProcess of -1 marks a model that has never been filled; this block runs once
                // per model and sets values that do not change while the process lives.
                if (currentProcessView.IDProcess == -1)
                {
                    currentProcessView.IDProcess = processId;
                    // Placeholder shown until the queued owner lookup's CallBack replaces it.
                    currentProcessView.Owner = "Loading...";
                    currentProcessView.File = (!string.IsNullOrEmpty(procData.Description) ? procData.Description : "(none)");

                    // The owner query over mScope goes through the shared thread queue: Work
                    // passes its result to onCallBack, and CallBack receives it as an object and
                    // writes Owner, using "(none)" when the result is null, empty or not a string.
                    App.GlobalVars.ThreadQueueManager.Queue.Add(new ThreadQueueItem()
                    {
                        Work = onCallBack =>
                        {
                            string owner = ProcessOperation.GetProcessOwner(mScope, procPerfData.IDProcess);
                            onCallBack(owner);
                            return;
                        },
                        CallBack = result =>
                        {
                            string owner = result as string;
                            currentProcessViewDelegate.Owner = (!string.IsNullOrEmpty(owner) ? owner : "(none)");
                            return;
                        }
                    }
                    );

                    if (procDataConfig.Handle)
                    {
                        currentProcessView.Handle = procData.Handle;
                    }

                    currentProcessView.ParentProcessId = procData.ParentProcessId;

                    // Runs after ID, file, handle and parent id are set, so the list receives an
                    // already filled model.
                    if (appendProcessList != null)
                    {
                        appendProcessList(currentProcessView);
                    }
                }

                // Set on every call that reaches here, not only the first one.
                currentProcessView.IsActive = true;

                // Filled only while empty; writing "(none)" for an empty WMI value keeps the field
                // non-empty, so later samples skip it.
                if (procDataConfig.CommandLine && string.IsNullOrEmpty(currentProcessView.CommandLine))
                {
                    currentProcessView.CommandLine = (!string.IsNullOrEmpty(procData.CommandLine) ? procData.CommandLine : "(none)");
                }

                // Runs while ExecutablePath is empty, and the "(none)" fallback further down makes
                // it non-empty, so the description lookup, platform and name below are worked out
                // once per model. Name is set only inside this block, so with this flag off it is
                // never assigned here.
                if (procDataConfig.ExecutablePath && string.IsNullOrEmpty(currentProcessView.ExecutablePath))
                {
                    currentProcessView.ExecutablePath = procData.ExecutablePath;

                    if (!string.IsNullOrEmpty(currentProcessView.ExecutablePath))
                    {
                        // The lookup below reads the file itself, so the path reported by the
                        // target machine is first rewritten with machineName.
                        string newpath = StringHelper.ConvertDirectoryToRemotePath(machineName, currentProcessView.ExecutablePath);
                        currentProcessView.Description = "Loading...";

                        // Same Work/CallBack split as the owner lookup; the description stays
                        // "Loading..." until CallBack runs and falls back to "(none)" on null or
                        // empty.
                        App.GlobalVars.ThreadQueueManager.Queue.Add(new ThreadQueueItem()
                        {
                            Work = onCallBack =>
                            {
                                string desc = GeneralOperation.GetFileDescription(newpath);
                                onCallBack(desc);
                                return;
                            },
                            CallBack = result =>
                            {
                                string desc = result as string;
                                currentProcessViewDelegate.Description = (!string.IsNullOrEmpty(desc)) ? desc : "(none)";
                                return;
                            }
                        });
                    }
                    else
                    {
                        // With no executable path, PIDs 0 and 4 get fixed descriptions and every
                        // other process gets "(none)".
                        switch (currentProcessView.IDProcess)
                        {
                            case 0: currentProcessView.Description = "Percentage of idle time of all processors"; break;
                            case 4: currentProcessView.Description = "NT Kernel and System"; break;
                            default: currentProcessView.Description = "(none)"; break;
                        }
                    }

                    // A "32-bit" OS always gives x86. Any other architecture gives x64 unless
                    // IsPath32Bit reports the path as 32-bit. This runs before the "(none)"
                    // substitution, so IsPath32Bit sees the real path or an empty string.
                    string platform = "x86";
                    if (oSstatic.Architecture != "32-bit")
                    {
                        platform = "x64";
                        if (NetworkHelper.IsPath32Bit(currentProcessView.ExecutablePath))
                        {
                            platform = "x86";
                        }
                    }
                    currentProcessView.Platform = platform;

                    // Making the path non-empty is what keeps the enclosing block from running
                    // again on later samples.
                    if (string.IsNullOrEmpty(currentProcessView.ExecutablePath))
                    {
                        currentProcessView.ExecutablePath = "(none)";
                    }

                    // The display name starts from the counter instance name. PID 0 is checked
                    // first, so it never gets the suffix. Any x86 process gets " *32", e.g.
                    // "notepad" becomes "notepad *32", which on a 32-bit OS applies to every
                    // process except PID 0.
                    string descName = procPerfData.Name;


                    if (currentProcessView.IDProcess == 0)
                    {
                        descName = "System Idle Process";
                    }
                    else if (currentProcessView.Platform == "x86")
                    {
                        descName += " *32";
                    }

                    currentProcessView.Name = descName;

                }

                // Elapsed time is recomputed on every sample, with no change check.
                if (procPerfDataConfig.ElapsedTime)
                {
                    SetElapsedTime(procPerfData, currentProcessView);
                }

                // The text is rebuilt only when the priority differs from the stored one;
                // description and value are updated together so they stay in step.
                if (procPerfDataConfig.PriorityBase)
                {
                    if(currentProcessView.PriorityBase != procPerfData.PriorityBase)
                    {
                        currentProcessView.PriorityDescription = ProcessController.GetPriorityDescription(procPerfData.PriorityBase);
                        currentProcessView.PriorityBase = procPerfData.PriorityBase;
                    }
                }

                // Same change-check pattern for handle and thread counts: "#,##0" adds group
                // separators, e.g. 1234567 becomes "1,234,567" with the culture's separator, and
                // nothing is reformatted while the count is unchanged.
                if (procPerfDataConfig.HandleCount)
                {
                    if (currentProcessView.HandleCount != procPerfData.HandleCount)
                    {
                        currentProcessView.HandleCountFormatted = procPerfData.HandleCount.ToString("#,##0");
                        currentProcessView.HandleCount = procPerfData.HandleCount;
                    }
                }

                if (procPerfDataConfig.ThreadCount)
                {
                    if (currentProcessView.ThreadCount != procPerfData.ThreadCount)
                    {
                        currentProcessView.ThreadCountFormatted = procPerfData.ThreadCount.ToString("#,##0");
                        currentProcessView.ThreadCount = procPerfData.ThreadCount;
                    }
                }

                // Kernel and user mode times are in 100-nanosecond units; multiplying by 10^-7
                // gives seconds for ConvertHms, e.g. 25,000,000 becomes 2.5 seconds.
                if (procDataConfig.KernelModeTime)
                {
                    if (currentProcessView.KernelModeTime != procData.KernelModeTime)
                    {
                        currentProcessView.KernelModeTimeFormatted = DateHelper.ConvertHms(procData.KernelModeTime * Math.Pow(10, -7));
                        currentProcessView.KernelModeTime = procData.KernelModeTime;
                    }
                }

                if (procDataConfig.UserModeTime)
                {
                    if (currentProcessView.UserModeTime != procData.UserModeTime)
                    {
                        currentProcessView.UserModeTimeFormatted = DateHelper.ConvertHms(procData.UserModeTime * Math.Pow(10, -7));
                        currentProcessView.UserModeTime = procData.UserModeTime;
                    }
                }

                // CPU time is the sum of user and kernel time, computed only when both flags are
                // on. Each is cast to long before adding, e.g. 30,000,000 + 20,000,000 =
                // 50,000,000, which is 5 seconds.
                if (procDataConfig.KernelModeTime && procDataConfig.UserModeTime)
                {
                    long rawTimeSpan = (long)procData.UserModeTime + (long)procData.KernelModeTime;
                    if (currentProcessView.CPUTime != rawTimeSpan)
                    {
                        currentProcessView.CPUTimeFormatted = DateHelper.ConvertHms(rawTimeSpan * Math.Pow(10, -7));
                        currentProcessView.CPUTime = rawTimeSpan;
                    }
                }

                // PID 0 is excluded: its percentages are not computed and nothing is added to the
                // totals for it. Each total only grows when its own flag is on.
                if (processId != 0)
                {
                    // The logical processor count is passed to every percentage calculation.
                    int iProcessorCount = App.GlobalVars.LogicalProcessorCount;

                    if (procPerfDataConfig.PercentPrivilegedTime)
                    {
                        SetPercentPrivilegedTime(procPerfData, currentProcessView, iProcessorCount);
                        totalPrivCPU += currentProcessView.PercentPrivilegedTime;
                    }

                    if (procPerfDataConfig.PercentUserTime)
                    {
                        SetPercentUserTime(procPerfData, currentProcessView, iProcessorCount);
                        totalUserCPU += currentProcessView.PercentUserTime;
                    }

                    if (procPerfDataConfig.PercentProcessorTime)
                    {
                        SetPercentProcessorTime(procPerfData, currentProcessView, iProcessorCount);
                        totalCPU += currentProcessView.PercentProcessorTime;
                    }
                }


                // Rate counters pass the new raw value and timestamp, the previous raw value and
                // timestamp saved on the model, and 10,000,000, the number of 100-ns ticks in one
                // second, matching TimestampSys100Ns. The raw value is saved only after the call,
                // so the call sees the previous sample. The other I/O counters below follow the
                // same order.
                if (procPerfDataConfig.IODataBytesPerSec)
                {
                    currentProcessView.IODataBytesPerSec = MSPerformanceAlgorithms.CalculatePerfCounter(procPerfData.IODataBytesPerSec, procPerfData.TimestampSys100Ns, currentProcessView.IODataBytesPerSecRaw, currentProcessView.TimestampSys100Ns, 10000000L);
                    currentProcessView.IODataBytesPerSecRaw = procPerfData.IODataBytesPerSec;
                    currentProcessView.IODataBytesPerSecFormatted = currentProcessView.IODataBytesPerSec.ToString("#,##0");
                }

                if (procPerfDataConfig.IODataOperationsPerSec)
                {
                    currentProcessView.IODataOperationsPerSec = MSPerformanceAlgorithms.CalculatePerfCounter(procPerfData.IODataOperationsPerSec, procPerfData.TimestampSys100Ns, currentProcessView.IODataOperationsPerSecRaw, currentProcessView.TimestampSys100Ns, 10000000L);
                    currentProcessView.IODataOperationsPerSecRaw = procPerfData.IODataOperationsPerSec;
                    currentProcessView.IODataOperationsPerSecFormatted = currentProcessView.IODataOperationsPerSec.ToString("#,##0");
                }

                if (procPerfDataConfig.IOOtherBytesPerSec)
                {
                    currentProcessView.IOOtherBytesPerSec = MSPerformanceAlgorithms.CalculatePerfCounter(procPerfData.IOOtherBytesPerSec, procPerfData.TimestampSys100Ns, currentProcessView.IOOtherBytesPerSecRaw, currentProcessView.TimestampSys100Ns, 10000000L);
                    currentProcessView.IOOtherBytesPerSecRaw = procPerfData.IOOtherBytesPerSec;
                    currentProcessView.IOOtherBytesPerSecFormatted = currentProcessView.IOOtherBytesPerSec.ToString("#,##0");
                }

                if (procPerfDataConfig.IOOtherOperationsPerSec)
                {
                    currentProcessView.IOOtherOperationsPerSec = MSPerformanceAlgorithms.CalculatePerfCounter(procPerfData.IOOtherOperationsPerSec, procPerfData.TimestampSys100Ns, currentProcessView.IOOtherOperationsPerSecRaw, currentProcessView.TimestampSys100Ns, 10000000L);
                    currentProcessView.IOOtherOperationsPerSecRaw = procPerfData.IOOtherOperationsPerSec;
                    currentProcessView.IOOtherOperationsPerSecFormatted = currentProcessView.IOOtherOperationsPerSec.ToString("#,##0");
                }

                if (procPerfDataConfig.IOReadBytesPerSec)
                {
                    currentProcessView.IOReadBytesPerSec = MSPerformanceAlgorithms.CalculatePerfCounter(procPerfData.IOReadBytesPerSec, procPerfData.TimestampSys100Ns, currentProcessView.IOReadBytesPerSecRaw, currentProcessView.TimestampSys100Ns, 10000000L);
                    currentProcessView.IOReadBytesPerSecRaw = procPerfData.IOReadBytesPerSec;
                    currentProcessView.IOReadBytesPerSecFormatted = currentProcessView.IOReadBytesPerSec.ToString("#,##0");
                }

                if (procPerfDataConfig.IOReadOperationsPerSec)
                {
                    currentProcessView.IOReadOperationsPerSec = MSPerformanceAlgorithms.CalculatePerfCounter(procPerfData.IOReadOperationsPerSec, procPerfData.TimestampSys100Ns, currentProcessView.IOReadOperationsPerSecRaw, currentProcessView.TimestampSys100Ns, 10000000L);
                    currentProcessView.IOReadOperationsPerSecRaw = procPerfData.IOReadOperationsPerSec;
                    currentProcessView.IOReadOperationsPerSecFormatted = currentProcessView.IOReadOperationsPerSec.ToString("#,##0");
                }

                if (procPerfDataConfig.IOWriteBytesPerSec)
                {
                    currentProcessView.IOWriteBytesPerSec = MSPerformanceAlgorithms.CalculatePerfCounter(procPerfData.IOWriteBytesPerSec, procPerfData.TimestampSys100Ns, currentProcessView.IOWriteBytesPerSecRaw, currentProcessView.TimestampSys100Ns, 10000000L);
                    currentProcessView.IOWriteBytesPerSecRaw = procPerfData.IOWriteBytesPerSec;
                    currentProcessView.IOWriteBytesPerSecFormatted = currentProcessView.IOWriteBytesPerSec.ToString("#,##0");
                }

                if (procPerfDataConfig.IOWriteOperationsPerSec)
                {
                    currentProcessView.IOWriteOperationsPerSec = MSPerformanceAlgorithms.CalculatePerfCounter(procPerfData.IOWriteOperationsPerSec, procPerfData.TimestampSys100Ns, currentProcessView.IOWriteOperationsPerSecRaw, currentProcessView.TimestampSys100Ns, 10000000L);
                    currentProcessView.IOWriteOperationsPerSecRaw = procPerfData.IOWriteOperationsPerSec;
                    currentProcessView.IOWriteOperationsPerSecFormatted = currentProcessView.IOWriteOperationsPerSec.ToString("#,##0");
                }

                // Cumulative operation and transfer counts from procData are reformatted with
                // separators only when they change.
                if (procDataConfig.OtherOperationCount)
                {
                    if (currentProcessView.OtherOperationCount != procData.OtherOperationCount)
                    {
                        currentProcessView.OtherOperationCountFormatted = procData.OtherOperationCount.ToString("#,##0");
                        currentProcessView.OtherOperationCount = procData.OtherOperationCount;
                    }
                }

                if (procDataConfig.ReadOperationCount)
                {
                    if (currentProcessView.ReadOperationCount != procData.ReadOperationCount)
                    {
                        currentProcessView.ReadOperationCountFormatted = procData.ReadOperationCount.ToString("#,##0");
                        currentProcessView.ReadOperationCount = procData.ReadOperationCount;
                    }
                }

                if (procDataConfig.OtherTransferCount)
                {
                    if (currentProcessView.OtherTransferCount != procData.OtherTransferCount)
                    {
                        currentProcessView.OtherTransferCountFormatted = procData.OtherTransferCount.ToString("#,##0");
                        currentProcessView.OtherTransferCount = procData.OtherTransferCount;
                    }
                }

                if (procDataConfig.ReadTransferCount)
                {
                    if (currentProcessView.ReadTransferCount != procData.ReadTransferCount)
                    {
                        currentProcessView.ReadTransferCountFormatted = procData.ReadTransferCount.ToString("#,##0");
                        currentProcessView.ReadTransferCount = procData.ReadTransferCount;
                    }
                }

                if (procDataConfig.WriteTransferCount)
                {
                    if (currentProcessView.WriteTransferCount != procData.WriteTransferCount)
                    {
                        currentProcessView.WriteTransferCountFormatted = procData.WriteTransferCount.ToString("#,##0");
                        currentProcessView.WriteTransferCount = procData.WriteTransferCount;
                    }
                }

                if (procDataConfig.WriteOperationCount)
                {
                    if (currentProcessView.WriteOperationCount != procData.WriteOperationCount)
                    {
                        currentProcessView.WriteOperationCountFormatted = procData.WriteOperationCount.ToString("#,##0");
                        currentProcessView.WriteOperationCount = procData.WriteOperationCount;
                    }
                }

                if (procPerfDataConfig.PageFaultsPerSec)
                {
                    // The raw page-fault value is cast to long for the calculation and saved
                    // afterwards, as the previous value for the next sample.
                    currentProcessView.PageFaultsPerSec = MSPerformanceAlgorithms.CalculatePerfCounter((long)procPerfData.PageFaultsPerSec, procPerfData.TimestampSys100Ns, currentProcessView.PageFaultsPerSecRaw, currentProcessView.TimestampSys100Ns, 10000000L);
                    currentProcessView.PageFaultsPerSecFormatted = currentProcessView.PageFaultsPerSec.ToString("#,##0");
                    currentProcessView.PageFaultsPerSecRaw = procPerfData.PageFaultsPerSec;
                }

                if (procDataConfig.PageFaults)
                {
                    if (currentProcessView.PageFaults != procData.PageFaults)
                    {
                        currentProcessView.PageFaultsFormatted = procData.PageFaults.ToString("#,##0");
                        currentProcessView.PageFaults = procData.PageFaults;
                    }
                }

                // Memory sizes are reformatted on every sample, with no change check, using the
                // app-wide unit, decimal and width settings.
                if (procPerfDataConfig.PageFileBytes)
                {
                    currentProcessView.PageFileBytesFormatted = StringHelper.FormatUnitValue(procPerfData.PageFileBytes, App.GlobalVars.MemUnits, App.GlobalVars.FloatingPoint, App.GlobalVars.MaxBeforeDecimal, true);
                    currentProcessView.PageFileBytes = procPerfData.PageFileBytes;
                }

                if (procPerfDataConfig.PageFileBytesPeak)
                {
                    currentProcessView.PageFileBytesPeakFormatted = StringHelper.FormatUnitValue(procPerfData.PageFileBytesPeak, App.GlobalVars.MemUnits, App.GlobalVars.FloatingPoint, App.GlobalVars.MaxBeforeDecimal, true);
                    currentProcessView.PageFileBytesPeak = procPerfData.PageFileBytesPeak;
                }

                if (procPerfDataConfig.PoolNonpagedBytes)
                {
                    currentProcessView.PoolNonpagedBytesFormatted = StringHelper.FormatUnitValue(procPerfData.PoolNonpagedBytes, App.GlobalVars.MemUnits, App.GlobalVars.FloatingPoint, App.GlobalVars.MaxBeforeDecimal, true);
                    currentProcessView.PoolNonpagedBytes = procPerfData.PoolNonpagedBytes;
                }

                if (procPerfDataConfig.PoolPagedBytes)
                {
                    currentProcessView.PoolPagedBytesFormatted = StringHelper.FormatUnitValue(procPerfData.PoolPagedBytes, App.GlobalVars.MemUnits, App.GlobalVars.FloatingPoint, App.GlobalVars.MaxBeforeDecimal, true);
                    currentProcessView.PoolPagedBytes = procPerfData.PoolPagedBytes;
                }

                if (procPerfDataConfig.PrivateBytes)
                {
                    currentProcessView.PrivateBytesFormatted = StringHelper.FormatUnitValue(procPerfData.PrivateBytes, App.GlobalVars.MemUnits, App.GlobalVars.FloatingPoint, App.GlobalVars.MaxBeforeDecimal, true);
                    currentProcessView.PrivateBytes = procPerfData.PrivateBytes;
                }

                // Quota pool values use plain "#,##0" formatting rather than the memory unit
                // formatting used above.
                if (procDataConfig.QuotaNonPagedPoolUsage)
                {
                    if (currentProcessView.QuotaNonPagedPoolUsage != procData.QuotaNonPagedPoolUsage)
                    {
                        currentProcessView.QuotaNonPagedPoolUsageFormatted = procData.QuotaNonPagedPoolUsage.ToString("#,##0");
                        currentProcessView.QuotaNonPagedPoolUsage = procData.QuotaNonPagedPoolUsage;
                    }
                }

                if (procDataConfig.QuotaPagedPoolUsage)
                {
                    if (currentProcessView.QuotaPagedPoolUsage != procData.QuotaPagedPoolUsage)
                    {
                        currentProcessView.QuotaPagedPoolUsageFormatted = procData.QuotaPagedPoolUsage.ToString("#,##0");
                        currentProcessView.QuotaPagedPoolUsage = procData.QuotaPagedPoolUsage;
                    }
                }

                if (procDataConfig.QuotaPeakNonPagedPoolUsage)
                {
                    if (currentProcessView.QuotaPeakNonPagedPoolUsage != procData.QuotaPeakNonPagedPoolUsage)
                    {
                        currentProcessView.QuotaPeakNonPagedPoolUsageFormatted = procData.QuotaPeakNonPagedPoolUsage.ToString("#,##0");
                        currentProcessView.QuotaPeakNonPagedPoolUsage = procData.QuotaPeakNonPagedPoolUsage;
                    }
                }

                if (procDataConfig.QuotaPeakPagedPoolUsage)
                {
                    if (currentProcessView.QuotaPeakPagedPoolUsage != procData.QuotaPeakPagedPoolUsage)
                    {
                        currentProcessView.QuotaPeakPagedPoolUsageFormatted = procData.QuotaPeakPagedPoolUsage.ToString("#,##0");
                        currentProcessView.QuotaPeakPagedPoolUsage = procData.QuotaPeakPagedPoolUsage;
                    }
                }

                if (procPerfDataConfig.WorkingSet)
                {
                    currentProcessView.WorkingSetFormatted = StringHelper.FormatUnitValue(procPerfData.WorkingSet, App.GlobalVars.MemUnits, App.GlobalVars.FloatingPoint, App.GlobalVars.MaxBeforeDecimal, true);
                    currentProcessView.WorkingSet = procPerfData.WorkingSet;
                }

                if (procPerfDataConfig.WorkingSetPeak)
                {
                    currentProcessView.WorkingSetPeakFormatted = StringHelper.FormatUnitValue(procPerfData.WorkingSetPeak, App.GlobalVars.MemUnits, App.GlobalVars.FloatingPoint, App.GlobalVars.MaxBeforeDecimal, true);
                    currentProcessView.WorkingSetPeak = procPerfData.WorkingSetPeak;
                }

                // Private working set is read only when oSstatic.Version is 6 or higher. Below
                // that it shows "-" whatever the flag says.
                if (oSstatic.Version >= 6)
                {
                    if (procPerfDataConfig.WorkingSetPrivate)
                    {
                        currentProcessView.WorkingSetPrivateFormatted = StringHelper.FormatUnitValue(procPerfData.WorkingSetPrivate, App.GlobalVars.MemUnits, App.GlobalVars.FloatingPoint, App.GlobalVars.MaxBeforeDecimal, true);
                        currentProcessView.WorkingSetPrivate = procPerfData.WorkingSetPrivate;
                    }
                }
                else
                {
                    currentProcessView.WorkingSetPrivateFormatted = "-";
                }

                if (procPerfDataConfig.VirtualBytes)
                {
                    currentProcessView.VirtualBytesFormatted = StringHelper.FormatUnitValue(procPerfData.VirtualBytes, App.GlobalVars.MemUnits, App.GlobalVars.FloatingPoint, App.GlobalVars.MaxBeforeDecimal, true);
                    currentProcessView.VirtualBytes = procPerfData.VirtualBytes;
                }

                if (procPerfDataConfig.VirtualBytesPeak)
                {
                    currentProcessView.VirtualBytesPeakFormatted = StringHelper.FormatUnitValue(procPerfData.VirtualBytesPeak, App.GlobalVars.MemUnits, App.GlobalVars.FloatingPoint, App.GlobalVars.MaxBeforeDecimal, true);
                    currentProcessView.VirtualBytesPeak = procPerfData.VirtualBytesPeak;
                }

                // Written last because every rate and percentage above reads
                // model.TimestampSys100Ns as the previous sample's time. Writing it earlier would
                // make the old and new timestamps equal. With this flag off the timestamp never
                // advances, so every calculation keeps comparing against the same stored time.
                if (procPerfDataConfig.Timestamp_Sys100NS)
                {
                    currentProcessView.TimestampSys100Ns = procPerfData.TimestampSys100Ns;
                }
            }

            return;
        }

        /// <summary>
        /// Fills procHierarchy for pid from the flat procData list. Every matched entry is removed
        /// from procData, so the caller's list shrinks and each entry is placed in the tree at most
        /// once.
        /// </summary>
        public static void ListProcesses(int pid, ProcessGrouping type, List<ProcessDataInfo> procData, ProcessHierarchicalModel procHierarchy)
        {
            // Copies id and name from the first entry with this pid and removes it. If pid is
            // absent, the node is left as it was and nothing is removed.
            Action process = () =>
            {
                var item = procData.FirstOrDefault(p => p.ProcessId == pid);

                if(item != null)
                {
                    procHierarchy.IDProcess = item.ProcessId;
                    procHierarchy.Name = item.Name;
                    procData.Remove(item);
                }

                return;
            };

            // With children, the node is taken first, then entries whose ParentProcessId is pid
            // are gathered from what remains, added in ascending id order and expanded
            // recursively. Because the parent is already removed, an entry listing itself as
            // parent (e.g. PID 0 with parent 0) is not its own child, and a two-way parent loop
            // stops at the entry already taken. Example: {4 parent 0, 100 parent 4, 200 parent 4}
            // with pid 4 gives node 4 with children 100 and 200, and leaves the list empty.
            if (type == ProcessGrouping.WithChildren)
            {
                process();
                var children = procData.Where(p => p.ParentProcessId == pid).ToList();
                if (children.Any())
                {
                    foreach (var proc in children.OrderBy(x => x.ProcessId))
                    {
                        // The child node starts with id and name; the recursive call sets the same
                        // values again through process and removes the entry.
                        ProcessHierarchicalModel newPhm = new ProcessHierarchicalModel()
                        {
                            IDProcess = proc.ProcessId,
                            Name = proc.Name
                        };
                        procHierarchy.Children.Add(newPhm);
                        ListProcesses(proc.ProcessId, ProcessGrouping.WithChildren, procData, newPhm);
                    }
                }
            }
            else
            {
                // Any other grouping fills only the root node and leaves Children untouched.
                process();
            }
        }

        /// <summary>
        /// Recomputes ElapsedTime from the object timestamp and the raw elapsed value, passing
        /// 10,000,000 as the frequency, and formats it as hours, minutes and seconds.
        /// </summary>
        public static void SetElapsedTime(Prisarex.AstronomyV2.WMI.Processes.ProcessInfoBase info, ProcessModelBase model)
        {
            model.ElapsedTimeFormatted = DateHelper.ConvertHms(model.ElapsedTime);
            model.ElapsedTime = MSPerformanceAlgorithms.CalculatePerfElapsedTime(info.TimestampObject, info.ElapsedTime, 10000000);
        }

        /// <summary>
        /// Passes the new raw value and timestamp, the previous raw value and model timestamp, and
        /// the processor count. It then rounds to FloatingPoint decimals with banker's rounding,
        /// e.g. with 1 decimal 12.25 becomes 12.2 and 12.75 becomes 12.8. The raw value is stored
        /// last, and GetProcessView must call this before it updates the model timestamp.
        /// </summary>
        public static void SetPercentPrivilegedTime(Prisarex.AstronomyV2.WMI.Processes.ProcessInfoBase info, ProcessModelBase model, int iProcessorCount)
        {
            model.PercentPrivilegedTime = MSPerformanceAlgorithms.CalculatePerf100NsecTimer(info.PercentPrivilegedTime, info.TimestampSys100Ns, model.PercentPrivilegedTimeRaw, model.TimestampSys100Ns, iProcessorCount);
            model.PercentPrivilegedTime = Math.Round(model.PercentPrivilegedTime, App.GlobalVars.FloatingPoint, MidpointRounding.ToEven);
            model.PercentPrivilegedTimeFormatted = StringHelper.FormatPrecision(model.PercentPrivilegedTime, App.GlobalVars.FloatingPoint);
            model.PercentPrivilegedTimeRaw = info.PercentPrivilegedTime;
        }

        /// <summary>
        /// Same steps as privileged time, applied to the user-time counter and its raw value.
        /// </summary>
        public static void SetPercentUserTime(Prisarex.AstronomyV2.WMI.Processes.ProcessInfoBase info, ProcessModelBase model, int iProcessorCount)
        {
            model.PercentUserTime = MSPerformanceAlgorithms.CalculatePerf100NsecTimer(info.PercentUserTime, info.TimestampSys100Ns, model.PercentUserTimeRaw, model.TimestampSys100Ns, iProcessorCount);
            model.PercentUserTime = Math.Round(model.PercentUserTime, App.GlobalVars.FloatingPoint, MidpointRounding.ToEven);
            model.PercentUserTimeFormatted = StringHelper.FormatPrecision(model.PercentUserTime, App.GlobalVars.FloatingPoint);
            model.PercentUserTimeRaw = info.PercentUserTime;
        }

        /// <summary>
        /// Same steps again for total processor time; GetProcessView adds the rounded result to
        /// totalCPU.
        /// </summary>
        public static void SetPercentProcessorTime(Prisarex.AstronomyV2.WMI.Processes.ProcessInfoBase info, ProcessModelBase model, int iProcessorCount)
        {
            model.PercentProcessorTime = MSPerformanceAlgorithms.CalculatePerf100NsecTimer(info.PercentProcessorTime, info.TimestampSys100Ns, model.PercentProcessorTimeRaw, model.TimestampSys100Ns, iProcessorCount);
            model.PercentProcessorTime = Math.Round(model.PercentProcessorTime, App.GlobalVars.FloatingPoint, MidpointRounding.ToEven);
            model.PercentProcessorTimeFormatted = StringHelper.FormatPrecision(model.PercentProcessorTime, App.GlobalVars.FloatingPoint);
            model.PercentProcessorTimeRaw = info.PercentProcessorTime;
        }

        /// <summary>
        /// Maps a base priority number to a label. Unlisted values, e.g. 9, fall back to "Normal",
        /// the same as 8.
        /// </summary>
        public static string GetPriorityDescription(int priority)
        {
            string priorityDescription = "Normal";
            switch (priority)
            {
                case 0: priorityDescription = "None"; break;
                case 4: priorityDescription = "Low"; break;
                case 6: priorityDescription = "Below Normal"; break;
                case 8: priorityDescription = "Normal"; break;
                case 10: priorityDescription = "Above Normal"; break;
                case 13: priorityDescription = "High"; break;
                case 24: priorityDescription = "Realtime"; break;
            }
            return priorityDescription;
        }

        /// <summary>
        /// Maps thread state codes 0 to 7 to labels; any other value, e.g. 8, returns "Running".
        /// </summary>
        public static string GetThreadStateDescription(int state)
        {
            string consider = "Running";
            switch (state)
            {
                case 0: consider = "Initialized"; break;
                case 1: consider = "Ready"; break;
                case 2: consider = "Running"; break;
                case 3: consider = "Standby"; break;
                case 4: consider = "Terminated"; break;
                case 5: consider = "Wait"; break;
                case 6: consider = "Transition"; break;
                case 7: consider = "Unknown"; break;
            }
            return consider;
        }

        /// <summary>
        /// Tooltip text for the same state codes; unlisted values return an empty string.
        /// </summary>
        public static string GetThreadStateTooltip(int state)
        {
            string description = "";
            switch (state)
            {
                case 0: description = "Thread is started."; break;
                case 1: description = "Waiting for a processor because none are free."; break;
                case 2: description = "Using a processor."; break;
                case 3: description = "About to use a processor."; break;
                case 4: description = "Thread has been ended."; break;
                case 5: description = "Not ready for a processor because the thread is waiting for a peripheral operation to complete or a resource to become free."; break;
                case 6: description = "Waiting for a resource to execute, such as waiting for the thread's execution stack to be paged in from disk."; break;
                case 7: description = "State of the thread cannot be determined by the system."; break;
            }
            return description;
        }

        /// <summary>
        /// Codes 0–6 and 7–13 map to the same seven labels; codes 14–19 have their own labels, and
        /// anything else, including negatives, returns an empty string.
        /// </summary>
        public static string GetThreadWaitReason(int reasonCode)
        {
            string description = "";
            switch (reasonCode)
            {
                case 0: description = "Executive"; break;
                case 1: description = "Free page"; break;
                case 2: description = "Page In"; break;
                case 3: description = "Pool allocation"; break;
                case 4: description = "Execution delay"; break;
                case 5: description = "Suspended condition"; break;
                case 6: description = "User request"; break;
                case 7: description = "Executive"; break;
                case 8: description = "Free page"; break;
                case 9: description = "Page In"; break;
                case 10: description = "Pool allocation"; break;
                case 11: description = "Execution delay"; break;
                case 12: description = "Suspended condition"; break;
                case 13: description = "User request"; break;
                case 14: description = "Event Pair High."; break;
                case 15: description = "Event Pair Low."; break;
                case 16: description = "LPC Receive"; break;
                case 17: description = "LPC Reply"; break;
                case 18: description = "Virtual Memory"; break;
                case 19: description = "Page Out"; break;
            }
            return description;
        }
    }
}
