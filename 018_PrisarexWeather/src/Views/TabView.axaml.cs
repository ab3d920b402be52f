using System.Diagnostics.CodeAnalysis;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
namespace Prisarex.Weather.Views;
public partial class TabView : UserControl
{
   public TabView()
   {
      // Must run first so the compiled XAML tree exists before use.
      InitializeComponent();
   }
   /// <summary>
   /// Excluded from coverage; passing false skips XAML loading, leaving the control empty.
   /// </summary>
   [ExcludeFromCodeCoverage]
   public void InitializeComponent(bool loadXaml = true)
   {
      if (loadXaml)
      {
         AvaloniaXamlLoader.Load(this);
      }
   }
}
