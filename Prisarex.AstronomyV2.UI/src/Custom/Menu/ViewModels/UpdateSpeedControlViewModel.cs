/*
 * Backs an update-speed menu by building six fixed menu items, ticking the one that matches the
 * current speed, and reporting that speed to an optional callback. The speed is stored as the
 * UpdateSpeed enum and also as its integer Value. Every item's command binds to MenuSpeedCmd. The
 * constructor must set Value before BuildUI, and must build the items before Update, because Reset
 * walks MenuItems.
 */
using Prisarex.AstronomyV2.UI.Controls.Custom.Menu.Commands;
using Prisarex.Extensions.MVVM.Models;

namespace Prisarex.AstronomyV2.UI.Controls.Custom.Menu.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Controls;
    using System.Windows.Data;
    using Enums;

    public class UpdateSpeedControlViewModel : ModelBase
    {
        private UpdateSpeed _updateSpeed;

        public UpdateSpeed UpdateSpeed
        {
            get { return _updateSpeed; }
            set
            {
                _updateSpeed = value;
                // Setting the speed only keeps Value in step; the items and the callback are
                // refreshed only when Update runs.
                Value = (int)_updateSpeed;
            }
        }

        public int Value { get; internal set; }

        public List<MenuItem> MenuItems { get; set; }

        public Action<int> UpdateCallBack { get; set; }

        public MenuSpeedCommand MenuSpeedCmd { get; set; }

        public UpdateSpeedControlViewModel(UpdateSpeed updateSpeed = UpdateSpeed.TwoSeconds, Action<int> updateCallBack = null)
        {
            UpdateSpeed = updateSpeed;
            UpdateCallBack = updateCallBack;

            MenuSpeedCmd = new MenuSpeedCommand(this);
            BuildUI();

            Update();
        }

        public void Reset()
        {
            Array values = Enum.GetValues(typeof(UpdateSpeed));
            // Item i is paired with the i-th value returned by Enum.GetValues, so the enum needs
            // at least as many values as there are items, in the same order as the menu.
            for (int i = 0; i < MenuItems.Count; i++)
            {
                bool isCurrent = (int) values.GetValue(i) == Value;
                MenuItem item = MenuItems[i];
                item.IsChecked = isCurrent;
                // The current speed is shown ticked and disabled so it cannot be picked again,
                // while every other item is unticked and enabled.
                item.IsEnabled = !isCurrent;
            }
        }

        public void Update()
        {
            Reset();
            // The callback is optional; when none is set, only the items are refreshed.
            UpdateCallBack?.Invoke(Value);
        }

        private void BuildUI()
        {
            // One OneWay binding is shared by all items, and its path resolves against each item's
            // DataContext, which the view sets to this view model.
            Binding mSpeedCmdBinding = new Binding("MenuSpeedCmd") { Mode = BindingMode.OneWay };
            MenuItems = new List<MenuItem>();

            // IsCheckable is false so a click does not toggle the tick, which Reset sets instead;
            // CommandParameter is the integer speed this item stands for.
            MenuItem m1 = new MenuItem() { Header = "Paused", IsCheckable = false, IsEnabled = true, CommandParameter = 0 };
            m1.SetBinding(MenuItem.CommandProperty, mSpeedCmdBinding);
            MenuItems.Add(m1);

            MenuItem m2 = new MenuItem() { Header = "1 Second", IsCheckable = false, IsEnabled = true, CommandParameter = 1 };
            m2.SetBinding(MenuItem.CommandProperty, mSpeedCmdBinding);
            MenuItems.Add(m2);

            MenuItem m3 = new MenuItem() { Header = "2 Seconds", IsCheckable = false, IsEnabled = true, CommandParameter = 2 };
            m3.SetBinding(MenuItem.CommandProperty, mSpeedCmdBinding);
            MenuItems.Add(m3);

            MenuItem m5 = new MenuItem() { Header = "3 Seconds", IsCheckable = false, IsEnabled = true, CommandParameter = 3 };
            m5.SetBinding(MenuItem.CommandProperty, mSpeedCmdBinding);
            MenuItems.Add(m5);

            MenuItem m7 = new MenuItem() { Header = "4 Seconds", IsCheckable = false, IsEnabled = true, CommandParameter = 4 };
            m7.SetBinding(MenuItem.CommandProperty, mSpeedCmdBinding);
            MenuItems.Add(m7);

            MenuItem m9 = new MenuItem() { Header = "5 Seconds", IsCheckable = false, IsEnabled = true, CommandParameter = 5 };
            m9.SetBinding(MenuItem.CommandProperty, mSpeedCmdBinding);
            MenuItems.Add(m9);
        }
    }
}
