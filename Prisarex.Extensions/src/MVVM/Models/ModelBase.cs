using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Prisarex.Extensions.MVVM.Models
{
    /// <summary>
    /// V1 base for models and view models: change notification through SetValue, named by a string,
    /// nameof or a property expression. onChanged runs after PropertyChanged when the value changed.
    /// </summary>
    public abstract class ModelBase : INotifyPropertyChanged
    {
        private bool _isActive;

        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsActive
        {
            get => _isActive;
            set => SetValue(nameof(IsActive), ref _isActive, ref value);
        }

        protected bool SetValue<T>(string propertyName, ref T field, ref T value, Action onChanged = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }
            field = value;
            OnPropertyChanged(propertyName);
            onChanged?.Invoke();
            return true;
        }

        protected bool SetValue<T>(Expression<Func<T>> property, ref T field, ref T value, Action onChanged = null)
        {
            return SetValue(((MemberExpression)property.Body).Member.Name, ref field, ref value, onChanged);
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
