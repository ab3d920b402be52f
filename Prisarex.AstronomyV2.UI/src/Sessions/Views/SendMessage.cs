/*
 * Opens a child window for sending a message to the given session, with its view model taking both
 * the window and the session.
 */
using System.Windows.Controls;
using Prisarex.AstronomyV2.UI.Controls.Custom.Window;
using Prisarex.AstronomyV2.UI.Controls.Sessions.Models;
using Prisarex.AstronomyV2.UI.Controls.Sessions.ViewModels;

namespace Prisarex.AstronomyV2.UI.Controls.Sessions.Views
{
    public partial class SendMessage : CustomChildWindow
    {
        public SendMessage(SessionModel currentSession)
        {
            InitializeComponent();
            _vm = new SendMessageViewModel(this, currentSession);
            DataContext = _vm;
        }

        private readonly SendMessageViewModel _vm;
    }
}
