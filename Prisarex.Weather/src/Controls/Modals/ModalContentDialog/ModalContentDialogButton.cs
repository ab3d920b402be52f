using System.Windows.Input;
using Prisarex.Extensions.MVVM.V2.Models;

namespace Prisarex.Weather.Controls.Modals.ModalContentDialog;

/// <summary>
/// A button of the content dialog; IsEnabled can change while the dialog is open.
/// </summary>
public sealed class ModalContentDialogButton : ModelBase
{
    public ModalContentDialogButton(string text, ICommand command, bool isCancel = false, bool isEnabled = true)
    {
        Text = text;
        Command = command;
        IsCancel = isCancel;
        IsEnabled = isEnabled;
    }

    public string Text { get; }

    public ICommand Command { get; }

    public bool IsCancel { get; }

    public bool IsEnabled { get => field; set => NotifyOfChange(value, ref field); }
}
