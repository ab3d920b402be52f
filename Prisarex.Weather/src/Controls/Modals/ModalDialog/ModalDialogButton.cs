using System.Windows.Input;
using Prisarex.Extensions.MVVM.V2.Commands;

namespace Prisarex.Weather.Controls.Modals.ModalDialog;

/// <summary>
/// A button of the message dialog: its command runs the action, then closes the dialog.
/// </summary>
public sealed class ModalDialogButton
{
    public ModalDialogButton(string text, Func<Task> action, Func<Task> close)
    {
        Text = text;
        Command = new RelayCommandAsync(async () =>
        {
            await action().ConfigureAwait(true);
            await close().ConfigureAwait(true);
        });
    }

    public string Text { get; }

    public ICommand Command { get; }
}
