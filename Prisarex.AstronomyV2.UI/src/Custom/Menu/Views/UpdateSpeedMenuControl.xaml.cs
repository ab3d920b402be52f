/*
 * Wraps the update-speed view model in a control whose two dependency properties forward new
 * values to it. The constructor makes the view model the DataContext, so the items' MenuSpeedCmd
 * bindings resolve, and supplies its items as ItemsSource.
 */
using Prisarex.AstronomyV2.UI.Enums;

namespace Prisarex.AstronomyV2.UI.Controls.Custom.Menu.Views
{
    using System;
    using System.Windows;
    using ViewModels;

    /// <summary>
    /// Interaction logic for UpdateSpeedMenuControl.xaml
    /// </summary>
    public partial class UpdateSpeedMenuControl
    {
        /// <summary>
        /// This matches the view model's own default, so both start on the same speed.
        /// </summary>
        private const UpdateSpeed UpdateSpeedDefault = UpdateSpeed.TwoSeconds;

        private readonly UpdateSpeedControlViewModel _vm;

        #region Update Speed
        public UpdateSpeed UpdateSpeed
        {
            get { return (UpdateSpeed)GetValue(UpdateSpeedProperty); }
            set { SetValue(UpdateSpeedProperty, value); }
        }

        public static readonly DependencyProperty UpdateSpeedProperty =
            DependencyProperty.Register("UpdateSpeed", typeof(UpdateSpeed),
                typeof(UpdateSpeedMenuControl), new PropertyMetadata(UpdateSpeedDefault, UpdateSpeedChanged));

        /// <summary>
        /// WPF calls this only when the value actually changes. It updates only the view model's
        /// speed and Value, without refreshing the ticks or calling the callback.
        /// </summary>
        public static void UpdateSpeedChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            UpdateSpeedMenuControl control = d as UpdateSpeedMenuControl;
            if (control != null)
                if (e.NewValue != null) control._vm.UpdateSpeed = (UpdateSpeed)e.NewValue;
        }
        #endregion

        #region Update CallBack
        public Action<int> UpdateCallBack
        {
            get { return (Action<int>)GetValue(UpdateCallBackProperty); }
            set { SetValue(UpdateCallBackProperty, value); }
        }

        public static readonly DependencyProperty UpdateCallBackProperty =
            DependencyProperty.Register("UpdateCallBack", typeof(Action<int>),
                typeof(UpdateSpeedMenuControl), new UIPropertyMetadata(null, UpdateCallBackChanged));

        /// <summary>
        /// A null new value is ignored, so clearing the property leaves the previous callback in
        /// place.
        /// </summary>
        public static void UpdateCallBackChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            UpdateSpeedMenuControl control = d as UpdateSpeedMenuControl;
            if (control != null)
                if (e.NewValue != null) control._vm.UpdateCallBack = e.NewValue as Action<int>;
        }
        #endregion

        public UpdateSpeedMenuControl()
        {
            // This runs before InitializeComponent and reads the properties' current values,
            // normally the defaults; values set in markup arrive later through the change
            // callbacks.
            _vm = new UpdateSpeedControlViewModel(UpdateSpeed, UpdateCallBack);
            InitializeComponent();

            DataContext = _vm;
            ItemsSource = _vm.MenuItems;
        }
    }
}
