/*
 * Code-behind view whose constructor only builds its declared axaml markup.
 */
using Prisarex.Weather.Controls;

namespace Prisarex.Weather.Views;

public partial class PrecipitationView : AsyncUserControl
{
    public PrecipitationView()
    {
        InitializeComponent();
    }
}
