/*
 * Code-behind for the main window, which builds the view model, adds its ribbon tab and tab
 * control to the layout, and wires window events to it. Construction runs in a fixed order: styles
 * are applied, the window is sized to the screen, the view model becomes the DataContext and its
 * UI pieces are attached. A half-second timer then starts, and the registration check runs last.
 * Ribbon, help, log and about handlers either forward to the view model or open child windows
 * inside MainContent through ChildWindowHelper.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Controls.Ribbon;
using Prisarex.AstronomyV2.UI.Controls.Main.Controllers;
using Prisarex.AstronomyV2.UI.Controls.Main.ViewModels;
using Prisarex.AstronomyV2.UI.Controls.Main.Views;
using Prisarex.AstronomyV2.UI.Enums;
using Prisarex.AstronomyV2.UI.Helpers;

namespace Prisarex.AstronomyV2.UI.Controls.Main.Views
{
    /// <summary>
    /// Interaction logic for Main.xaml
    /// </summary>
    public partial class Main : Window
    {
        #region Fields
        /// <summary>
        /// Created once in the constructor and used as DataContext, as the binding source for the
        /// ribbon tab and by every handler below.
        /// </summary>
        private readonly MainViewModel _vm;
        /// <summary>
        /// Polls the window position every 500 ms for as long as the window lives.
        /// </summary>
        private readonly DispatcherTimer _statusTimer;
        #endregion

        #region Constructor
        public Main()
        {
            // Styles are updated before InitializeComponent, so the XAML that follows is loaded
            // with the high-quality styles already in place.
            ApplicationHelper.UpdateStyles(GraphicsQuality.High, null);
            InitializeComponent();
            ScaleWindow();
            _vm              = new MainViewModel(InvalidateVisual);
            DataContext      = _vm;
            RibbonTab ribbonTab = _vm.DispatcherRibbonTabMenuControl;
            ribbonTab.Header = "Views";
            // The tab's Visibility follows the view model's ControlVisibility, and because the
            // mode is TwoWay, changes made on the tab are written back.
            ribbonTab.SetBinding(VisibilityProperty, new Binding("ControlVisibility") { Source = _vm, Mode = BindingMode.TwoWay });
            MainRibbon.Items.Add(ribbonTab);
            tabControlPlaceHolder.Children.Add(_vm.DispatcherTabControl);
            _statusTimer          = new DispatcherTimer();
            _statusTimer.Interval = TimeSpan.FromMilliseconds(500.0);
            // Reports Top and Left on each tick, so the view model sees moves within about half a
            // second.
            _statusTimer.Tick     += (param0, param1) => _vm.CheckWindowPosition(Top, Left);
            _statusTimer.Start();
            securePassword.PasswordChar       = '●';
            MouseLeftButtonDown               += _vm.MouseLeftButtonDownHandler;
            txtMaxBeforeDecimal.PreviewTextInput += _vm.FloatingPointPreviewTextInput;
            // Closing the window ends an open connection (admin mapping, temp files).
            Closed += (s, e) => _vm.MainWindowClosedCmd.Execute(null);
            CheckRegistration();
        }
        #endregion

        #region Private interface methods
        /// <summary>
        /// When the EULA for this key and version was accepted before, only the title and
        /// registration are refreshed. Otherwise the EULA window opens; accepting it stores the
        /// registration and then refreshes, and declining shuts the application down.
        /// </summary>
        private void CheckRegistration()
        {
            Action onSuccess = () =>
            {
                RegistrationController.SetRegistration("{457A1758-3EED-4641-AE57-50F84D3DA5A2}", "Version 2", true);
                _vm.UpdateApplicationTitleAndRegistration();
            };
            Action onFailure = () => Application.Current.Shutdown();
            if (RegistrationController.AcceptedEULA("{457A1758-3EED-4641-AE57-50F84D3DA5A2}", "Version 2"))
            {
                _vm.UpdateApplicationTitleAndRegistration();
                return;
            }
            ChildWindowHelper.OpenChildWindow(new EULAWindow(onSuccess, onFailure, true), MainContent);
        }
        /// <summary>
        /// Shrinks the window to fit the primary screen, leaving 40 units of height spare, but
        /// never below MinWidth or MinHeight. For example, on a 1366×768 screen with Height 800 and
        /// MinHeight 600, the usable height is 728, so Height becomes Math.Max(728, 600) = 728. A
        /// Width of 1200 is left unchanged.
        /// </summary>
        private void ScaleWindow()
        {
            double screenWidth  = SystemParameters.PrimaryScreenWidth;
            double screenHeight = SystemParameters.PrimaryScreenHeight - 40;
            if (screenWidth < Width)
            {
                Width = Math.Max(screenWidth, MinWidth);
            }
            if (screenHeight < Height)
            {
                Height = Math.Max(screenHeight, MinHeight);
            }
        }
        /// <summary>
        /// Collapses the first row of the ribbon's root grid to zero height. The check only applies
        /// when that first visual child is a Grid.
        /// </summary>
        private void RibbonLoaded(object sender, RoutedEventArgs e)
        {
            if (VisualTreeHelper.GetChild((DependencyObject)sender, 0) is Grid grid)
            {
                grid.RowDefinitions[0].Height = new GridLength(0.0);
            }
        }
        /// <summary>
        /// Marking the event handled keeps the ribbon's context menu from opening.
        /// </summary>
        private void RibbonContextMenuOpening(object      sender,
                                              ContextMenuEventArgs e)
        {
            e.Handled = true;
        }
        /// <summary>
        /// Makes the toggle buttons of one ribbon group act as a single choice. Buttons whose Label
        /// matches the clicked one are checked, and every other button is unchecked. The command
        /// runs only when the matching button was not already checked, so clicking the current
        /// choice does nothing. Setting Handled stops the default toggle from unchecking it. The
        /// foreach cast requires every item in the group to be a RibbonToggleButton.
        /// </summary>
        private void RibbonGroupSingleSelectMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (sender is RibbonToggleButton button)
            {
                if (button.Parent is RibbonGroup ribbonGroup)
                {
                    foreach (RibbonToggleButton checkButton in ribbonGroup.Items)
                    {
                        if (checkButton.Label == button.Label)
                        {
                            if (checkButton.IsChecked == false)
                            {
                                checkButton.IsChecked = true;
                                if (button.Command != null)
                                {
                                    button.Command.Execute(button.CommandParameter);
                                }
                            }
                            continue;
                        }
                        checkButton.IsChecked = false;
                    }
                }
            }
            e.Handled = true;
        }
        /// <summary>
        /// Passes the gallery's selected value to the view model as an integer count of decimals.
        /// Convert.ToInt32 turns a null selection into 0.
        /// </summary>
        private void RibbonGalleryDecimalSelectionChanged(object                              sender,
                                                          RoutedPropertyChangedEventArgs<object> e)
        {
            if (sender is RibbonGallery gallery)
            {
                _vm.SetFloatingPoint(Convert.ToInt32(gallery.SelectedValue));
            }
        }
        private void InfoButtonClick(object            sender,
                                     RoutedEventArgs e)
        {
            Action onDispose = () => _vm.UpdateApplicationTitleAndRegistration();
            ChildWindowHelper.OpenChildWindow(new AboutUs(this, onDispose), MainContent);
        }
        /// <summary>
        /// Pressing Return in the text box starts a connection using the password box's
        /// SecurePassword.
        /// </summary>
        private void TextBoxKeyUp(object          sender,
                                  KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                _vm.Connect(securePassword.SecurePassword);
            }
        }
        private void LogButtonClick(object            sender,
                                    RoutedEventArgs e)
        {
            ChildWindowHelper.OpenChildWindow(new LogViewControl(_vm.Log), MainContent);
        }
        /// <summary>
        /// Copies the embedded help file into the profile temp folder and opens it through
        /// Process.Start, so the shell's file association chooses the viewer. A message box is
        /// shown if the resource is missing or the file does not exist after the copy.
        /// </summary>
        private void OpenHelp(object     sender,
                              RoutedEventArgs e)
        {
            Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Prisarex.AstronomyV2.UI.Assets.Help.AstronomyV2Help.chm");
            Action onFail = () => MessageBox.Show("The help file is currently unavailable!\n", "Not going to happen", MessageBoxButton.OK, MessageBoxImage.Hand);
            if (stream != null)
            {
                string tempHelpFileName = App.GlobalVars.ProfileTempPath + "\\AstronomyV2Help.chm";
                try
                {
                    using (FileStream fs = new FileStream(tempHelpFileName, FileMode.OpenOrCreate))
                    {
                        stream.CopyTo(fs);
                    }
                    if (File.Exists(tempHelpFileName))
                    {
                        Process.Start(tempHelpFileName);
                        return;
                    }
                    onFail();
                }
                catch { }
                return;
            }
            onFail();
        }
        #endregion
    }
}
