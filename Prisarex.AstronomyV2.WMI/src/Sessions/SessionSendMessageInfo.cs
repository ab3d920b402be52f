/*
 * Plain property bag with user, session, machine, title, message text, two display numbers, a flag
 * and a ReturnValue slot; it has no behavior.
 */
namespace Prisarex.AstronomyV2.WMI.Sessions
{
    public class SessionSendMessageInfo
    {
        public string UserName { get; set; }
        public int SessionId { get; set; }
        public string MachineName { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
        public int Time { get; set; }
        public int Style { get; set; }
        public bool Vital { get; set; }
        public int ReturnValue { get; set; }
    }
}
