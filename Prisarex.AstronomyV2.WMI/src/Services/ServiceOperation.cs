/*
 * Reads Win32_Service instances into ServiceInfo objects and runs start, stop, pause and resume on
 * services found by display name. The four public actions only pick an action for ServiceAction.
 * ServiceAction queries by DisplayName and invokes the matching Win32_Service method on every
 * match. GetServiceState queries State the same way. All three paths swallow exceptions, so
 * failures show up only as an empty result or an unchanged service.
 */
using System;
using System.Collections.Generic;
using System.Management;
using Prisarex.AstronomyV2.WMI;

namespace Prisarex.AstronomyV2.WMI.Services
{
    /// <summary>
    /// Holds no state; each action and state call creates and disposes its own searcher, while
    /// GetServices uses one supplied by the caller.
    /// </summary>
    public class ServiceOperation
    {
           /// <summary>
        /// Gets the services
        /// </summary>
        /// <param name="searcher"></param>
        /// <returns></returns>
        public static List<ServiceInfo> GetServices(ManagementObjectSearcher searcher)
        {
            // Returned even if enumeration fails partway; services read before the exception stay
            // in the list.
            List<ServiceInfo> result = new List<ServiceInfo>();
            try
            {
                // The searcher belongs to the caller and is not disposed here, which lets
                // ServiceInfoCollection reuse it on every Refresh.
                foreach (ManagementBaseObject wmiService in searcher.Get())
                {
                    ServiceInfo data = new ServiceInfo();
                    // Each property is copied only when WMI returns it non-null, so ProcessId 0
                    // can mean either a reported 0 or no value.
                    if (wmiService["AcceptPause"] != null)
                        data.AcceptPause = Convert.ToBoolean(wmiService["AcceptPause"]);

                    if (wmiService["AcceptStop"] != null)
                        data.AcceptStop = Convert.ToBoolean(wmiService["AcceptStop"]);

                    if (wmiService["DisplayName"] != null)
                        data.DisplayName = wmiService["DisplayName"].ToString();

                    if (wmiService["Description"] != null)
                        data.Description = wmiService["Description"].ToString();

                    if (wmiService["ProcessId"] != null)
                        data.ProcessId = Convert.ToInt32(wmiService["ProcessId"]);

                    if (wmiService["StartMode"] != null)
                        data.StartMode = wmiService["StartMode"].ToString();

                    if (wmiService["StartName"] != null)
                        data.StartName = wmiService["StartName"].ToString();

                    if (wmiService["State"] != null)
                        data.State = wmiService["State"].ToString();

                    if (wmiService["ServiceType"] != null)
                        data.ServiceType = wmiService["ServiceType"].ToString();

                    result.Add(data);
                }
            }
            catch 
            { }
            
            return result;
        }

        #region Service Operations
         /// <summary>
        /// Starts a service
        /// </summary>
        /// <param name="serviceName"></param>
        public static void StartService(ManagementScope managementScope, string serviceName)
        {
            ServiceAction(managementScope, serviceName, Enums.ServiceActions.Start);
        }


        /// <summary>
        /// Stops a service
        /// </summary>
        /// <param name="serviceName"></param>
        public static void StopService(ManagementScope managementScope, string serviceName)
        {
            ServiceAction(managementScope, serviceName, Enums.ServiceActions.Stop);
        }

        /// <summary>
        /// Pauses a service
        /// </summary>
        /// <param name="serviceName"></param>
        public static void PauseService(ManagementScope managementScope, string serviceName)
        {
            ServiceAction(managementScope, serviceName, Enums.ServiceActions.Pause);
        }

        /// <summary>
        /// Resumes a service
        /// </summary>
        /// <param name="serviceName"></param>
        public static void ResumeService(ManagementScope managementScope, string serviceName)
        {
            ServiceAction(managementScope, serviceName, Enums.ServiceActions.Resume);
        }

        /// <summary>
        /// Gets the current state of a service
        /// </summary>
        /// <param name="serviceName"></param>
        /// <returns></returns>
        public static string GetServiceState(ManagementScope managementScope, string serviceName)
        {
            // Stays empty when no service has this display name or the query fails.
            string result = "";
            // A null name is treated as empty, and backslashes and quotes are escaped in the same
            // order as in ServiceInfoCollection so the filter stays one string literal.
            WqlObjectQuery query = new WqlObjectQuery("SELECT State FROM Win32_Service Where DisplayName='" + (serviceName ?? "").Replace("\\", "\\\\").Replace("'", "\\'") + "'");
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(managementScope, query);
            try
            {
                foreach (ManagementObject info in searcher.Get())
                {
                    // If several services share the display name, the last one enumerated wins.
                    result = info["State"].ToString();
                }
            }
            catch
            { }
            finally
            {
                // Disposed in finally because this method created the searcher, including on the
                // swallowed-exception path.
                searcher.Dispose();
            }

            return result;
        }
        #endregion

        #region Process
        /// <summary>
        /// Maps the action to a Win32_Service method name and calls it on each service whose
        /// DisplayName matches. With no match nothing happens, and the method's return code is
        /// discarded, so callers learn nothing about success.
        /// </summary>
        private static void ServiceAction(ManagementScope managementScope, string serviceName, Enums.ServiceActions serviceAction)
        {
            WqlObjectQuery query = new WqlObjectQuery("SELECT * FROM Win32_Service Where DisplayName='" + (serviceName ?? "").Replace("\\", "\\\\").Replace("'", "\\'") + "'");
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(managementScope, query);
            string methodName = "";

            switch (serviceAction)
            {
                case Enums.ServiceActions.Start:
                    methodName = "StartService";
                    break;
                case Enums.ServiceActions.Stop:
                    methodName = "StopService";
                    break;
                case Enums.ServiceActions.Pause:
                    methodName = "PauseService";
                    break;
                case Enums.ServiceActions.Resume:
                    methodName = "ResumeService";
                    break;
            }

            try
            {
                foreach (ManagementObject service in searcher.Get())
                {
                    // Null means no input arguments; the call waits for WMI to return before the
                    // next service is handled.
                    service.InvokeMethod(methodName, null);
                }
            }
            catch
            { }
            finally
            {
                searcher.Dispose();
            }
        }
        #endregion
    }
}
