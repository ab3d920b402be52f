/*
 * Holds one set of registration details as bindable properties: a machine key, the first access
 * date, a name, a company and a serial. Each setter passes its own property name and the backing
 * field by reference to ModelBase.SetValue, so views bound to this object can be told when a value
 * changes.
 */
using System;
using Prisarex.AstronomyV2.UI.Enums;
using Prisarex.Extensions.MVVM.Commands;
using Prisarex.Extensions.MVVM.Models;

namespace Prisarex.AstronomyV2.UI.Controls.Main.Models
{
    public class RegistrationInfo : ModelBase
    {
        #region Fields
        private string _machineKey;
        private DateTime _firstAccessDate;
        private string _name;
        private string _company;
        private string _serial;
        #endregion
        #region Properties
        public string MachineKey
        {
            get => _machineKey;
            set => SetValue(nameof(MachineKey), ref _machineKey, ref value);
        }
        /// <summary>
        /// DateTime is a value type, so until it is assigned this holds DateTime.MinValue rather
        /// than null.
        /// </summary>
        public DateTime FirstAccessDate
        {
            get => _firstAccessDate;
            set => SetValue(nameof(FirstAccessDate), ref _firstAccessDate, ref value);
        }
        public string Name
        {
            get => _name;
            set => SetValue(nameof(Name), ref _name, ref value);
        }
        public string Company
        {
            get => _company;
            set => SetValue(nameof(Company), ref _company, ref value);
        }
        public string Serial
        {
            get => _serial;
            set => SetValue(nameof(Serial), ref _serial, ref value);
        }
        #endregion
    }
}
