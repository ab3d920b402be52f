using Prisarex.Weather.Controls;

namespace Prisarex.Weather.Views;

/// <summary>
/// Represents a humidity view user control that displays humidity-related data.
/// </summary>
public partial class HumidityView : AsyncUserControl
{
   #region Constructors and Destructor

   /// <inheritdoc />
   public HumidityView()
   {
      // Loads the markup; the charts and side panel exist only after this call.
      this.InitializeComponent();
   }

   #endregion
}
