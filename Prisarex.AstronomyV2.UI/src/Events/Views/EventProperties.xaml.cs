/*
 * Window that builds a view model from the given events model, binds to it, and closes itself when
 * that view model raises WindowClosed.
 */
#region using

using Prisarex.AstronomyV2.UI.Controls.Custom.Window;
using Prisarex.AstronomyV2.UI.Controls.Events.Models;
using Prisarex.AstronomyV2.UI.Controls.Events.ViewModels;

#endregion

namespace Prisarex.AstronomyV2.UI.Controls.Events.Views
{
    public partial class EventProperties : CustomWindow
    {
        private readonly EventPropertiesViewModel _vm;
        public EventProperties(EventsModel eventsView)
        {
            _vm = new EventPropertiesViewModel(eventsView);
            // The view model asks for closing through an event and holds no reference to this
            // window.
            _vm.WindowClosed += (s, e) => Close();
            DataContext = _vm;
            InitializeComponent();
        }
    }
}
