/*
 * Backs the send-message window for one session. The constructor copies the session's user account
 * and window-station name into bindable fields, builds the close and send commands, and sets the
 * title. SendMessageToRecipient opens the Cassia terminal server at the session's ClientIP and
 * finds the session by SessionId. It then shows a message box there whose body names the sending
 * user and machine and whose title holds the local send time. The window closes after every
 * attempt, sent or not, because errors are caught before Close runs.
 */
using Prisarex.AstronomyV2.UI.Controls.Sessions.Commands;
using Prisarex.AstronomyV2.UI.Controls.Sessions.Models;
using Prisarex.AstronomyV2.UI.Controls.Sessions.Views;
using Prisarex.Extensions.MVVM.Models;

namespace Prisarex.AstronomyV2.UI.Controls.Sessions.ViewModels
{
    public class SendMessageViewModel : ModelBase
    {
        public SendMessage ParentView { get; set; }
        private SessionModel _currentView;

        public SessionModel CurrentView
        {
            get { return _currentView; }
            set { SetValue("CurrentView", ref _currentView, ref value, null); }
        }

        private string _windowTitle;

        public string WindowTitle
        {
            get { return _windowTitle; }
            set { SetValue("WindowTitle", ref _windowTitle, ref value, null); }
        }

        private string _message;

        public string Message
        {
            get { return _message; }
            set { SetValue("Message", ref _message, ref value, null); }
        }

        private string _clientName;

        public string ClientName
        {
            get { return _clientName; }
            set { SetValue("ClientName", ref _clientName, ref value, null); }
        }

        private string _clientMachine;

        public string ClientMachine
        {
            get { return _clientMachine; }
            set { SetValue("ClientMachine", ref _clientMachine, ref value, null); }
        }

        public CloseCommand CloseCmd { get; set; }
        public SendMessageCommand SendMessageCmd { get; set; }

        public SendMessageViewModel(SendMessage parent, SessionModel currentSession)
        {
            ParentView = parent;
            CurrentView = currentSession;
            ClientName = currentSession.UserAccount;
            ClientMachine = currentSession.WindowStationName;
            CloseCmd=new CloseCommand(this);
            SendMessageCmd=new SendMessageCommand(this);
            WindowTitle = "Send a message to " + CurrentView.WindowStationName;
        }

        public void SendMessageToRecipient()
        {
            try
            {
                Cassia.TerminalServicesManager manager = new Cassia.TerminalServicesManager();
                using (Cassia.ITerminalServer server = manager.GetRemoteServer(CurrentView.ClientIP))
                {
                    server.Open();

                    Cassia.ITerminalServicesSession session = server.GetSession(CurrentView.SessionId);
                    // The title holds only the bracketed local short date and time, and it starts
                    // with a space.
                    string msgTitle = " (" + System.DateTime.Now.ToShortDateString() + " at " + System.DateTime.Now.ToShortTimeString()+")";
                    // Names the sending operator's own machine.
                    string client = System.Environment.MachineName;
                    // The message is trimmed but not checked again. Text made only of spaces
                    // passes CanExecute and arrives here as an empty body after the header line.
                    string msgBody = "Message from " + System.Environment.UserName + " (" + client + ")\n\n" + Message.Trim();
                    session.MessageBox(msgBody, msgTitle, Cassia.RemoteMessageBoxIcon.Asterisk);
                    server.Close();
                }
            }
            catch
            {
                //skip
            }
            Close();
        }

        /// <summary>
        /// Close goes through ParentView, so it needs the parent window that the constructor
        /// stores.
        /// </summary>
        public void Close()
        {
            ParentView.Close();
        }
    }
}
