using System;
using System.Collections.Generic;

namespace Prisarex.AstronomyV2.UI.Controls.Connections.Controllers
{
    public static class ConnectionController
    {
        /// <summary>
        /// Maps a state as netstat prints it to the TCP state. UDP lines carry no state and give
        /// Closed, as does any text not listed.
        /// </summary>
        public static Enums.TCPState GetTcpState(string state)
        {
            switch ((state ?? "").Trim().ToUpperInvariant())
            {
                case "LISTENING":
                case "LISTEN":
                    return Enums.TCPState.Listen;
                case "ESTABLISHED":
                    return Enums.TCPState.Established;
                case "SYN_SENT":
                    return Enums.TCPState.SynSend;
                case "SYN_RECEIVED":
                    return Enums.TCPState.SynReceived;
                case "FIN_WAIT_1":
                    return Enums.TCPState.FinWait1;
                case "FIN_WAIT_2":
                    return Enums.TCPState.FinWait2;
                case "CLOSE_WAIT":
                    return Enums.TCPState.CloseWait;
                case "LAST_ACK":
                    return Enums.TCPState.LastAck;
                case "TIME_WAIT":
                    return Enums.TCPState.TimedWait;
                default:
                    return Enums.TCPState.Closed;
            }
        }

        /// <summary>
        /// Splits "address:port" at the last colon, so "[::]:135" gives "[::]" and "135", and "*:*"
        /// gives "*" and "*".
        /// </summary>
        public static void SplitEndpoint(string endpoint, out string address, out string port)
        {
            int idx = endpoint.LastIndexOf(':');
            address = idx < 0 ? endpoint : endpoint.Substring(0, idx);
            port = idx < 0 ? "" : endpoint.Substring(idx + 1);
        }

        /// <summary>
        /// Reads the lines of netstat -ano: TCP lines have five fields (protocol, local, foreign,
        /// state, PID), UDP lines four (no state). Headers and blank lines are skipped.
        /// </summary>
        public static List<string[]> ParseNetstat(IEnumerable<string> lines)
        {
            var rows = new List<string[]>();
            foreach (string line in lines)
            {
                string[] f = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (f.Length == 5 && f[0].Equals("TCP", StringComparison.OrdinalIgnoreCase))
                    rows.Add(f);
                else if (f.Length == 4 && f[0].Equals("UDP", StringComparison.OrdinalIgnoreCase))
                    rows.Add(new[] { f[0], f[1], f[2], "", f[3] });
            }
            return rows;
        }
    }
}
