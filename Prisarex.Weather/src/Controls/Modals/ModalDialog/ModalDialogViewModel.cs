using System.Collections.ObjectModel;
using Avalonia.Threading;
using Prisarex.Weather.ViewModels.Base;

namespace Prisarex.Weather.Controls.Modals.ModalDialog;

/// <summary>
/// The shared message dialog: a title, a message and its buttons over the whole window.
/// </summary>
public class ModalDialogViewModel : ViewModelBase
{
    public string? Title { get => field; set => NotifyOfChange(value, ref field); }

    public string? Message { get => field; set => NotifyOfChange(value, ref field); }

    public bool IsOpen { get => field; set => NotifyOfChange(value, ref field); }

    public ObservableCollection<ModalDialogButton> Buttons { get; } = [];

    public Task ShowAsync(string title, string message, IEnumerable<ModalDialogButton> buttons) =>
        Dispatcher.UIThread.InvokeAsync(() =>
        {
            Title = title;
            Message = message;
            Buttons.Clear();
            foreach (var button in buttons)
                Buttons.Add(button);
            IsOpen = true;
        }).GetTask();

    public Task CloseAsync() =>
        Dispatcher.UIThread.InvokeAsync(() =>
        {
            IsOpen = false;
            Buttons.Clear();
        }).GetTask();
}
