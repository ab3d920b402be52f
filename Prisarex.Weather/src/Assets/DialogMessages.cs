/*
 * Supplies the texts for the add-location and remove-location dialogs and their cancel and confirm
 * buttons, looking each one up by key in the shared localization instance every time it is read.
 */
using Prisarex.Weather.Services.Localization;

namespace Prisarex.Weather.Assets;

public static class DialogMessages
{
    public static string RemoveLocationTitle =>
        LocalizationService.Instance["RemoveLocationTitle"];

    public static string RemoveLocationMessage =>
        LocalizationService.Instance["RemoveLocationMessage"];
    
    public static string AddLocationTitle =>
        LocalizationService.Instance["AddLocationTitle"];

    /// <summary>
    /// This is the only property whose lookup key differs from its own name.
    /// </summary>
    public static string CancelButtonText => LocalizationService.Instance["Cancel"];

    public static string ConfirmButtonText =>
        LocalizationService.Instance["ConfirmButtonText"];
}
