using System;
using Prisarex.Extensions.MVVM.Models;

namespace Prisarex.AstronomyV2.UI.Controls.Sessions.Models
{
    /// <summary>
    /// One terminal-services session of the target. ClientIP is the address of the server that
    /// holds the session, which the send-message, disconnect and logoff calls open.
    /// </summary>
    public class SessionModel : ModelBase
    {
        #region Fields
        private int _sessionId;
        private string _userAccount;
        private string _clientName;
        private string _windowStationName;
        private string _connectionState;
        private string _connectionStateTooltip;
        private string _connectTime;
        private string _idleTime;
        private double _cpu;
        private string _workingSet;
        private long _handleCount;
        private long _threadCount;
        private string _clientIP;
        #endregion

        #region Properties
        public Int32 SessionId
        {
            get => _sessionId;
            set => SetValue(nameof(SessionId), ref _sessionId, ref value);
        }
        public String UserAccount
        {
            get => _userAccount;
            set => SetValue(nameof(UserAccount), ref _userAccount, ref value);
        }
        public String ClientName
        {
            get => _clientName;
            set => SetValue(nameof(ClientName), ref _clientName, ref value);
        }
        public String WindowStationName
        {
            get => _windowStationName;
            set => SetValue(nameof(WindowStationName), ref _windowStationName, ref value);
        }
        public String ConnectionState
        {
            get => _connectionState;
            set => SetValue(nameof(ConnectionState), ref _connectionState, ref value);
        }
        public String ConnectionStateTooltip
        {
            get => _connectionStateTooltip;
            set => SetValue(nameof(ConnectionStateTooltip), ref _connectionStateTooltip, ref value);
        }
        public String ConnectTime
        {
            get => _connectTime;
            set => SetValue(nameof(ConnectTime), ref _connectTime, ref value);
        }
        public String IdleTime
        {
            get => _idleTime;
            set => SetValue(nameof(IdleTime), ref _idleTime, ref value);
        }
        /// <summary>
        /// Share of all processors used by the session since the previous sample, in percent.
        /// </summary>
        public Double CPU
        {
            get => _cpu;
            set => SetValue(nameof(CPU), ref _cpu, ref value);
        }
        public String WorkingSet
        {
            get => _workingSet;
            set => SetValue(nameof(WorkingSet), ref _workingSet, ref value);
        }
        public Int64 HandleCount
        {
            get => _handleCount;
            set => SetValue(nameof(HandleCount), ref _handleCount, ref value);
        }
        public Int64 ThreadCount
        {
            get => _threadCount;
            set => SetValue(nameof(ThreadCount), ref _threadCount, ref value);
        }
        public String ClientIP
        {
            get => _clientIP;
            set => SetValue(nameof(ClientIP), ref _clientIP, ref value);
        }
        #endregion
    }
}
