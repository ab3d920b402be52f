/*
 * Property bag for one user session. ConnectTime and LastInputTime are nullable so an unknown time
 * can be null, while IdleTime defaults to zero.
 */
using System;

namespace Prisarex.AstronomyV2.WMI.Sessions
{
    public class SessionInfo
    {
        public string ClientName { get; set; }
        public string ConnectionState { get; set; }
        public DateTime? ConnectTime { get; set; }
        public string DomainName { get; set; }
        public TimeSpan IdleTime { get; set; }
        public DateTime? LastInputTime { get; set; }
        public int SessionId { get; set; }
        public string UserAccount { get; set; }
        public string UserName { get; set; }
        public string WindowStationName { get; set; }
    }
}
