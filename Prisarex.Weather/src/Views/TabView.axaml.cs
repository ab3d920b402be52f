/*
 * Avalonia user control whose constructor loads its XAML-defined content.
 */
using System.Diagnostics.CodeAnalysis;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
namespace Prisarex.Weather.Views;
public partial class TabView : UserControl
{
   public TabView()
   {
      InitializeComponent();
   }
}
