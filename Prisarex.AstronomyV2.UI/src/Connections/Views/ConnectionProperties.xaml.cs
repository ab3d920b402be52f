/*
 * Shows the properties of one connection in a window. The constructor converts the connection's
 * state to a TCP state through ConnectionController and looks up a matching Style resource. It
 * passes the model and that style to the view model, which becomes the DataContext. The view
 * model's WindowClosed event closes the window, so closing is driven from the view model.
 */
namespace Prisarex.AstronomyV2.UI.Controls.Connections.Views
{
    using Controllers;
    using Custom.Window;
    using ViewModels;
    using Models;
    using System.Windows;

    /// <summary>
    /// Interaction logic for ConnectionProperties.xaml
    /// </summary>
    public partial class ConnectionProperties : CustomWindow
    {
        private readonly ConnectionPropertiesViewModel _vm;

        public ConnectionProperties(ConnectionModel currentConnectionView)
        {
            // This must run before GetTcpStateImagePath, because FindResource searches this
            // window's resources, and those declared in its XAML exist only after loading.
            InitializeComponent();

            var tcpState = ConnectionController.GetTcpState(currentConnectionView.State);
            var tcpStateImagePath = GetTcpStateImagePath(tcpState);

            _vm = new ConnectionPropertiesViewModel(currentConnectionView, tcpStateImagePath);
            // This lets the view model close the window without holding a reference to it.
            _vm.WindowClosed += (s, e) => Close();

            DataContext = _vm;
        }
        
        /// <summary>
        /// Maps each of ten TCP states to a Style resource keyed "TCPState_" plus the state name,
        /// e.g. Established gives "TCPState_Established". FindResource throws if that key is not
        /// found, and the as cast gives null if the resource is not a Style.
        /// </summary>
        public Style GetTcpStateImagePath(Enums.TCPState tcpstate)
        {
            Style style = null;
            switch (tcpstate)
            {
                case Enums.TCPState.CloseWait:
                    style = FindResource("TCPState_CloseWait") as Style;
                    break;
                case Enums.TCPState.Closed:
                    style = FindResource("TCPState_Closed") as Style;
                    break;
                case Enums.TCPState.Established:
                    style = FindResource("TCPState_Established") as Style;
                    break;
                case Enums.TCPState.FinWait1:
                    style = FindResource("TCPState_FinWait1") as Style;
                    break;
                case Enums.TCPState.FinWait2:
                    style = FindResource("TCPState_FinWait2") as Style;
                    break;
                case Enums.TCPState.LastAck:
                    style = FindResource("TCPState_LastAck") as Style;
                    break;
                case Enums.TCPState.Listen:
                    style = FindResource("TCPState_Listen") as Style;
                    break;
                case Enums.TCPState.SynReceived:
                    style = FindResource("TCPState_SynReceived") as Style;
                    break;
                case Enums.TCPState.SynSend:
                    style = FindResource("TCPState_SynSend") as Style;
                    break;
                case Enums.TCPState.TimedWait:
                    style = FindResource("TCPState_TimedWait") as Style;
                    break;
            }
            // Null when no case matched, so any TCP state outside the ten listed passes null to
            // the view model.
            return style;
        }
    }
}
