using System.Collections.ObjectModel;
using Prisarex.Weather.ViewModels.Base;

namespace Prisarex.Weather.Controls.Modals.ModalContentDialog;

/// <summary>
/// The shared dialog that shows any content (a view) with its buttons over the whole window.
/// </summary>
public class ModalContentDialogViewModel : ViewModelBase
{
    public string? Title { get => field; set => NotifyOfChange(value, ref field); }

    public object? Content { get => field; set => NotifyOfChange(value, ref field); }

    public bool IsOpen { get => field; set => NotifyOfChange(value, ref field); }

    public ObservableCollection<ModalContentDialogButton> Buttons { get; } = [];
}
