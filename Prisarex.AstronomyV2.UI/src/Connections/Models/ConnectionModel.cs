using System;
using Prisarex.Extensions.MVVM.Models;

namespace Prisarex.AstronomyV2.UI.Controls.Connections.Models
{
    /// <summary>
    /// One line of the target's netstat -ano listing. The grid shows the properties in this order.
    /// </summary>
    public class ConnectionModel : ModelBase
    {
        #region Fields
        private string _protocol;
        private string _localAddress;
        private int _localPort;
        private string _foreignAddress;
        private string _foreignPort;
        private string _state;
        private int _pid;
        private string _procName;
        #endregion

        #region Properties
        public String Protocol
        {
            get => _protocol;
            set => SetValue(nameof(Protocol), ref _protocol, ref value);
        }
        public String LocalAddress
        {
            get => _localAddress;
            set => SetValue(nameof(LocalAddress), ref _localAddress, ref value);
        }
        public Int32 LocalPort
        {
            get => _localPort;
            set => SetValue(nameof(LocalPort), ref _localPort, ref value);
        }
        public String ForeignAddress
        {
            get => _foreignAddress;
            set => SetValue(nameof(ForeignAddress), ref _foreignAddress, ref value);
        }
        public String ForeignPort
        {
            get => _foreignPort;
            set => SetValue(nameof(ForeignPort), ref _foreignPort, ref value);
        }
        /// <summary>
        /// The state as netstat prints it (LISTENING, ESTABLISHED, TIME_WAIT...); empty for UDP.
        /// </summary>
        public String State
        {
            get => _state;
            set => SetValue(nameof(State), ref _state, ref value);
        }
        public Int32 PID
        {
            get => _pid;
            set => SetValue(nameof(PID), ref _pid, ref value);
        }
        public String ProcName
        {
            get => _procName;
            set => SetValue(nameof(ProcName), ref _procName, ref value);
        }
        #endregion
    }
}
