/*
 * Code-behind for an AsyncUserControl view whose constructor only loads its markup.
 */
using Prisarex.Weather.Controls;

namespace Prisarex.Weather.Views;

public partial class WeatherAlertsView : AsyncUserControl {

    public WeatherAlertsView() { InitializeComponent(); }

}
