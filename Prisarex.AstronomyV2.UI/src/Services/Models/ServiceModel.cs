/*
 * Describes one service as a bindable row. It holds the process ID, process name, start mode,
 * account, display name, description, a numeric state, and a WPF Style and tooltip that go with
 * that state. Every property setter passes through ModelBase.SetValue, so a view refreshes when
 * any field changes.
 */
using System;
using System.ComponentModel;
using System.Windows;
using Prisarex.Extensions.MVVM.Commands;
using Prisarex.Extensions.MVVM.Models;

namespace Prisarex.AstronomyV2.UI.Controls.Services.Models
{
    public class ServiceModel : ModelBase
    {
        #region Fields
        private int _pid;
        private string _procName;
        private string _startMode;
        private string _account;
        /// <summary>
        /// Holds a WPF Style object rather than a name, so the row's look can be swapped as State
        /// changes.
        /// </summary>
        private Style _stateStyle;
        private int _state;
        /// <summary>
        /// Backs StateTooltip; unlike the other fields, its name has no leading underscore.
        /// </summary>
        private string  stateTooltip;
        private string _displayName;
        private string _description;
        #endregion
        #region Properties
        public Int32 PID
        {
            get => _pid;
            set => SetValue(nameof(PID), ref _pid, ref value);
        }
        public String ProcName
        {
            get => _procName;
            set => SetValue(nameof(ProcName), ref _procName, ref value);
        }
        public String StartMode
        {
            get => _startMode;
            set => SetValue(nameof(StartMode), ref _startMode, ref value);
        }
        public String Account
        {
            get => _account;
            set => SetValue(nameof(Account), ref _account, ref value);
        }
        public Style StateStyle
        {
            get => _stateStyle;
            set => SetValue(nameof(StateStyle), ref _stateStyle, ref value);
        }
        public Int32 State
        {
            get => _state;
            set => SetValue(nameof(State), ref _state, ref value);
        }
        public String StateTooltip
        {
            get => stateTooltip;
            set => SetValue(nameof(StateTooltip), ref stateTooltip, ref value);
        }
        public String DisplayName
        {
            get => _displayName;
            set => SetValue(nameof(DisplayName), ref _displayName, ref value);
        }
        public String Description
        {
            get => _description;
            set => SetValue(nameof(Description), ref _description, ref value);
        }

        #endregion
    }
}
