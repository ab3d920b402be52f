/*
 * Holds one modal dialog view model and one modal content dialog view model, both supplied at
 * construction and exposed read-only so callers share the same instances.
 */
using Prisarex.Weather.Controls.Modals.ModalContentDialog;
using Prisarex.Weather.Controls.Modals.ModalDialog;

namespace Prisarex.Weather.Stores;

public sealed class DialogStore
{
    public DialogStore(ModalDialogViewModel modalDialog, ModalContentDialogViewModel modalContentDialog)
    {
        ModalDialog        = modalDialog;
        ModalContentDialog = modalContentDialog;
    }
    
    public ModalDialogViewModel        ModalDialog        { get; }
    public ModalContentDialogViewModel ModalContentDialog { get; }
}
