using System;
using System.Windows;
using Prisarex.AstronomyV2.UI.Controls.Base.ViewModels;
using Prisarex.AstronomyV2.UI.Controls.Connections.Commands;
using Prisarex.AstronomyV2.UI.Controls.Connections.Models;

namespace Prisarex.AstronomyV2.UI.Controls.Connections.ViewModels
{
    /// <summary>
    /// Properties window for one connection, for example "Properties for TCP 10.0.0.5:3389".
    /// </summary>
    public class ConnectionPropertiesViewModel : PropertiesViewModel<ConnectionModel>
    {
        private Style _stateImage;
        private double _zoomFactor = 1.0;

        public Style StateImage
        {
            get { return _stateImage; }
            set { SetValue("StateImage", ref _stateImage, ref value, null); }
        }

        /// <summary>
        /// Scale of the window's content; Zoom switches it between 1 and 1.5.
        /// </summary>
        public double ZoomFactor
        {
            get { return _zoomFactor; }
            set { SetValue("ZoomFactor", ref _zoomFactor, ref value, null); }
        }

        public ZoomCommand ZoomCmd { get; set; }

        public ConnectionPropertiesViewModel(ConnectionModel currentItem, Style stateImage) : base(currentItem)
        {
            StateImage = stateImage;
            ZoomCmd = new ZoomCommand(this);
            WindowIcon = new Uri("/Assets/images/get_info_16.png", UriKind.Relative);
            WindowTitle = string.Format("Properties for {0} {1}:{2}", currentItem.Protocol, currentItem.LocalAddress, currentItem.LocalPort);
        }

        public void Zoom()
        {
            ZoomFactor = ZoomFactor > 1.0 ? 1.0 : 1.5;
        }
    }
}
