using System;
using Prisarex.Models.V2.Enums;
using System.Management;

namespace Prisarex.WMI.V2.Services
{
    /// <summary>
    /// This class is used to control services and retrieve their state.
    /// </summary>
    public class ServiceOperation
    {
        /// <summary>
        /// Method to start a service.
        /// </summary>
        /// <param name="managementScope">The ManagementScope instance we are using.</param>
        /// <param name="serviceName">The name of the service.</param>
        /// <remarks>The remote machine name is contained in the ManagementScope object created for remote computers.</remarks>
        public static void StartService(ManagementScope managementScope, string serviceName)
        {
            ServiceAction(managementScope, serviceName, ServiceActions.StartService);
        }


        /// <summary>
        /// Method to stop a service.
        /// </summary>
        /// <param name="managementScope">The ManagementScope instance we are using.</param>
        /// <param name="serviceName">The name of the service.</param>
        /// <remarks>The remote machine name is contained in the ManagementScope object created for remote computers.</remarks>
        public static void StopService(ManagementScope managementScope, string serviceName)
        {
            ServiceAction(managementScope, serviceName, ServiceActions.StopService);
        }


        /// <summary>
        /// Method to pause a service.
        /// </summary>
        /// <param name="managementScope">The ManagementScope instance we are using.</param>
        /// <param name="serviceName">The name of the service.</param>
        /// <remarks>The remote machine name is contained in the ManagementScope object created for remote computers.</remarks>
        public static void PauseService(ManagementScope managementScope, string serviceName)
        {
            ServiceAction(managementScope, serviceName, ServiceActions.PauseService);
        }


        /// <summary>
        /// Method to resume a service.
        /// </summary>
        /// <param name="managementScope">The ManagementScope instance we are using.</param>
        /// <param name="serviceName">The name of the service.</param>
        /// <remarks>The remote machine name is contained in the ManagementScope object created for remote computers.</remarks>
        public static void ResumeService(ManagementScope managementScope, string serviceName)
        {
            ServiceAction(managementScope, serviceName, ServiceActions.ResumeService);
        }


        /// <summary>
        /// Method to retrieve the current state of the service.
        /// </summary>
        /// <param name="managementScope">The ManagementScope instance we are using.</param>
        /// <param name="serviceName">The name of the service.</param>
        /// <remarks>The remote machine name is contained in the ManagementScope object created for remote computers.</remarks>
        public static string GetServiceState(ManagementScope managementScope, string serviceName)
        {
            var result = "";


            // Matches the key Name, not DisplayName; a null name yields an empty quoted value and
            // no match.
            var objectQuery = new ObjectQuery("SELECT * FROM Win32_Service Where Name='" + serviceName?.Replace("\\", "\\\\").Replace("'", "\\'") + "'");
            using var searcher = new ManagementObjectSearcher(managementScope, objectQuery);
            try
            {
                // An empty string is returned when no service matches or the query fails, since
                // errors are swallowed.
                foreach (var o in searcher.Get())
                {
                    var mo = (ManagementObject)o;
                    // With a unique key at most one row is expected; the last row would win
                    // otherwise.
                    result = mo.GetPropertyValue("State").ToString();
                }
            }
            catch
            {
                // ignored
            }

            return result;
        }


        //////////////////////////////////////////////////////////////////////
        // Local methods supporting the Remote methods from above.
        //////////////////////////////////////////////////////////////////////

        /// <summary>
        /// Method to perform an action on a service.
        /// </summary>
        /// <param name="managementScope">The ManagementScope instance we are using.</param>
        /// <param name="serviceName">The name of the service.</param>
        /// <param name="serviceAction">The action to take for the service.</param>
        /// <remarks>The remote machine name is contained in the ManagementScope object created for remote computers.</remarks>
        private static void ServiceAction(ManagementScope managementScope, string serviceName, ServiceActions serviceAction)
        {
            // Backslashes are escaped before quotes so the inserted quote escapes are not doubled.
            var objectQuery = new ObjectQuery("SELECT * FROM Win32_Service Where Name='" + serviceName?.Replace("\\", "\\\\").Replace("'", "\\'") + "'");
            using var searcher = new ManagementObjectSearcher(managementScope, objectQuery);
            var queryString = string.Empty;

            // The action is mapped to a Win32_Service method name before querying, so an unknown
            // action throws before any remote work.
            switch (serviceAction)
            {
                case ServiceActions.StartService:
                    queryString = "StartService";
                    break;
                case ServiceActions.StopService:
                    queryString = "StopService";
                    break;
                case ServiceActions.PauseService:
                    queryString = "PauseService";
                    break;
                case ServiceActions.ResumeService:
                    queryString = "ResumeService";
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(serviceAction), serviceAction, null);
            }

            // The query executes here, outside the try, so connection failures propagate to the
            // caller while method failures below do not.
            using var objects = searcher.Get();
            try
            {
                foreach (var o in objects)
                {
                    var mo = (ManagementObject)o;
                    // The return code of the invoked method is discarded; a refused start or stop
                    // is not reported to the caller.
                    mo.InvokeMethod(queryString, null);
                }
            }
            catch
            {
                // ignored
            }
        }
    }
}
