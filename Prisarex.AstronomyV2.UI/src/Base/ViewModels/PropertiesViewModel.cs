using System;
using Prisarex.Extensions.MVVM.Models;

namespace Prisarex.AstronomyV2.UI.Controls.Base.ViewModels
{
    /// <summary>
    /// Base of the properties windows: the item shown, the window's title and icon (bound by
    /// CustomWindow), and WindowClosed, which the window answers by closing.
    /// </summary>
    public abstract class PropertiesViewModel<T> : ModelBase
    {
        private string _windowTitle;
        private Uri _windowIcon;

        public event EventHandler WindowClosed;

        protected PropertiesViewModel(T currentItem)
        {
            CurrentItem = currentItem;
        }

        public T CurrentItem { get; }

        public string WindowTitle
        {
            get => _windowTitle;
            set => SetValue(nameof(WindowTitle), ref _windowTitle, ref value);
        }

        public Uri WindowIcon
        {
            get => _windowIcon;
            set => SetValue(nameof(WindowIcon), ref _windowIcon, ref value);
        }

        public void OnWindowClosed(object sender, EventArgs e) => WindowClosed?.Invoke(sender, e);
    }
}
