using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Prisarex.Extensions.MVVM.V2.Commands;
using Prisarex.Extensions.MVVM.V2.Extensions;
using Prisarex.Extensions.V2;
using Prisarex.Weather.Assets;
using Prisarex.Weather.Controls.Modals.ModalContentDialog;
using Prisarex.Weather.Controls.Modals.ModalDialog;
using Prisarex.Weather.Helpers;
using Prisarex.Weather.Logging;
using Prisarex.Weather.Models.Implementation.Geocoding;
using Prisarex.Weather.ViewModels.Base;
using Prisarex.Weather.Stores;
using Prisarex.Weather.Models;
using Prisarex.Weather.Widgets.AddLocationModal;

namespace Prisarex.Weather.ViewModels;

/// <summary>
/// Mirrors Preferences.Locations in LocationItems, one item per saved location in the same order,
/// so that list indices from the view apply to both collections.
/// </summary>
public class LocationsViewModel : ViewModelBase
{
    /// <summary>
    /// The preferences store.
    /// </summary>
    public PreferencesStore Preferences { get; }

    /// <summary>
    /// The dialog store for managing modal dialogs.
    /// </summary>
    private readonly DialogStore _dialogStore;

    /// <summary>
    /// The logger for the locations view.
    /// </summary>
    private readonly ILogger _logger;

    /// <summary>
    /// The logger factory for the locations view.
    /// </summary>
    private readonly ILoggerFactory _loggerFactory;

    /// <summary>
    /// The dialog content model used by <see cref="ModalContentDialog"/>.
    /// </summary>
    public ModalContentDialogViewModel AddLocationDialog { get; }

    /// <summary>
    /// The display-ready location items bound to the locations list.
    /// </summary>
    public ObservableCollection<LocationItem> LocationItems { get; set; } = new();

    /// <summary>
    /// The command to open the add location panel.
    /// </summary>
    public System.Windows.Input.ICommand AddLocationCommand { get; }

    /// <summary>
    /// The command to delete the specified location.
    /// </summary>
    public RelayCommand<AddressLocationModel> DeleteLocationCommand { get; }

    /// <summary>
    /// The command to set the specified location as the current location.
    /// </summary>
    public RelayCommand<AddressLocationModel> SetCurrentLocationCommand { get; }

    /// <summary>
    /// The reordering handler exposed to the view for moving
    /// a location from one index to another.
    /// </summary>
    public Action<int, int> ReorderHandler { get; }

    /// <summary>
    /// Initializes a new instance of <see cref="LocationsViewModel"/>
    /// using constructor injection.
    /// </summary>
    /// <param name="preferences">The preferences store.</param>
    /// <param name="dialogStore">The dialog store.</param>
    /// <param name="logger">The logger for the locations view.</param>
    /// <param name="loggerFactory">The logger factory for creating typed loggers.</param>
    public LocationsViewModel(
        PreferencesStore preferences,
        DialogStore dialogStore,
        ILogger<LocationsViewModel> logger,
        ILoggerFactory loggerFactory)
    {
        Preferences = preferences ?? throw new ArgumentNullException(nameof(preferences));
        _dialogStore = dialogStore ?? throw new ArgumentNullException(nameof(dialogStore));
        _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        _loggerFactory = loggerFactory ?? throw new ArgumentNullException(nameof(loggerFactory));

        // bind the dialog model so the window can show overlay state
        AddLocationDialog = _dialogStore.ModalContentDialog;

        // The three commands and the reorder handler are created before LoadLocationItems, because
        // each item built there takes these command instances.
        AddLocationCommand = new RelayCommand(AddLocation);

        SetCurrentLocationCommand = new RelayCommand<AddressLocationModel>(
            SetCurrentLocation,
            CanSelectLocation);

        // The delete command starts the async confirmation without awaiting it, so Execute returns
        // while the dialog is still open.
        DeleteLocationCommand = new RelayCommand<AddressLocationModel>(
            x => DeleteLocationAsync(x).ConfigureAwait(false),
            CanDeleteLocation);

        ReorderHandler = ReorderLocations;

        // build the initial collection of display-ready location items
        LoadLocationItems();
    }

    /// <summary>
    /// Opens the add location panel with an inline search content view.
    /// </summary>
    private void AddLocation()
    {
        var viewModel = new AddLocationModalViewModel(
            Preferences,
            _loggerFactory.CreateLogger<AddLocationModalViewModel>());

        var content = new AddLocationModalView
        {
            DataContext = viewModel
        };

        var cancelCommand = new RelayCommand(CloseAddLocation);
        var cancelButton = new ModalContentDialogButton(
            DialogMessages.CancelButtonText,
            cancelCommand,
            isCancel: true);

        // Every path, including a failure, ends in CloseAddLocation, so the overlay never stays
        // open after the user confirms.
        var okCommand = new RelayCommand(() =>
        {
            try
            {
                var selected = viewModel.SelectedLocation;
                var locations = Preferences.Locations;

                if (selected is null)
                {
                    _logger.AddLocationNoSelection(LogEvents.AddLocationNoSelection);
                    CloseAddLocation();
                    return;
                }

                if (locations is null)
                {
                    _logger.AddLocationNullList(LogEvents.AddLocationNullList);
                    CloseAddLocation();
                    return;
                }

                // Duplicates are detected by Key, not by reference, so a new search result for an
                // already saved place is rejected.
                if (locations.Count(x => x.Key == selected.Key) > 0)
                {
                    _logger.LocationAlreadyExists(LogEvents.AddLocationAlreadyExists, selected.ToAddressString());
                    CloseAddLocation();
                    return;
                }

                // Adding to preferences first and then appending the item keeps both lists at the
                // same length and order.
                locations.Add(selected);

                AddLocationItem(selected);

                _logger.LocationAdded(LogEvents.AddLocationSuccess, selected.ToAddressString());

                CloseAddLocation();
            }
            catch (Exception ex)
            {
                _logger.AddLocationFailed(LogEvents.AddLocationUiAdd, ex);
                CloseAddLocation();
            }
        });

        // The starting state comes from the current selection; the subscription below keeps it in
        // step afterwards.
        var okButton = new ModalContentDialogButton(
            DialogMessages.ConfirmButtonText,
            okCommand,
            isEnabled: viewModel.SelectedLocation is not null);

        // OK is enabled only while a search result is selected.
        viewModel.Subscribe(x => x.SelectedLocation, value =>
        {
            okButton.IsEnabled = value is not null;
        });

        OpenAddLocation(
            DialogMessages.AddLocationTitle,
            content,
            okButton: okButton,
            cancelButton: cancelButton);
    }

    /// <summary>
    /// Opens the add location dialog with inline search content.
    /// </summary>
    /// <typeparam name="T">The content type.</typeparam>
    /// <param name="title">The dialog title.</param>
    /// <param name="content">The dialog content.</param>
    /// <param name="okButton">The confirm button.</param>
    /// <param name="cancelButton">The cancel button.</param>
    private void OpenAddLocation<T>(
        string title,
        T content,
        ModalContentDialogButton okButton,
        ModalContentDialogButton cancelButton)
    {
        AddLocationDialog.Title = title;
        AddLocationDialog.Content = content;
        // Cleared first so reopening the dialog does not pile up buttons from an earlier open;
        // cancel is added before OK.
        AddLocationDialog.Buttons.Clear();
        AddLocationDialog.Buttons.Add(cancelButton);
        AddLocationDialog.Buttons.Add(okButton);
        AddLocationDialog.IsOpen = true;
    }

    /// <summary>
    /// Closes the add location dialog.
    /// </summary>
    private void CloseAddLocation()
    {
        AddLocationDialog.IsOpen = false;
        // Title, content and buttons are reset so the next open starts empty and no longer holds
        // the previous search view.
        AddLocationDialog.Title = null;
        AddLocationDialog.Content = null;
        AddLocationDialog.Buttons.Clear();
    }

    /// <summary>
    /// Sets the specified location as the current location.
    /// </summary>
    /// <param name="model">The location to set as current.</param>
    private void SetCurrentLocation(AddressLocationModel model)
    {
        if (model is null)
        {
            _logger.SetLocationNull(LogEvents.SetCurrentLocationNull);
            return;
        }

        try
        {
            _logger.LocationSelected(LogEvents.SetCurrentLocationSuccess, model.ToAddressString());

            // The current location changes even when the list turns out to be null below.
            Preferences.CurrentLocation = model;

            // raise can-execute changes so all items re-evaluate their command states
            if (Preferences.Locations is null)
            {
                _logger.UpdateSelectionNullList(LogEvents.SetCurrentLocationNullList);
                return;
            }

            foreach (var item in Preferences.Locations)
            {
                // Exactly the items whose Key matches the new current location end up selected.
                item.IsSelected = item.Key == model.Key;
                // Both can-execute rules depend on CurrentLocation, so both commands must re-query
                // after it changes.
                SetCurrentLocationCommand.RaiseCanExecuteChanged();
                DeleteLocationCommand.RaiseCanExecuteChanged();
            }
        }
        catch (Exception ex)
        {
            _logger.SetLocationFailed(LogEvents.SetCurrentLocationUiUpdate, ex, model.ToAddressString());
            // Logged, then rethrown to the command caller.
            throw;
        }
    }

    /// <summary>
    /// Determines whether the specified location can be set as current.
    /// </summary>
    /// <param name="model">The location to evaluate.</param>
    /// <returns><see cref="bool"/></returns>
    private bool CanSelectLocation(
        AddressLocationModel model)
    {
        if (model is null)
        {
            return false;
        }

        // prevent selecting the already-current location
        return model != Preferences.CurrentLocation;
    }

    /// <summary>
    /// Deletes the specified location after confirmation.
    /// </summary>
    /// <param name="model">The location to delete.</param>
    private async Task DeleteLocationAsync(
        AddressLocationModel model)
    {
        // Checked before prompting, so a location that cannot be removed never shows the
        // confirmation.
        if (!CanDeleteLocation(model))
        {
            return;
        }

        if (model is null)
        {
            return;
        }

        ModalDialogViewModel vm = _dialogStore.ModalDialog;
        // Confirming runs the removal on the calling UI thread; the await resumes on the captured
        // context.
        await vm.ShowAsync(
            DialogMessages.RemoveLocationTitle,
            string.Format(DialogMessages.RemoveLocationMessage, model.ToAddressString()),
            [
                new ModalDialogButton(
                    DialogMessages.CancelButtonText,
                    static () => Task.CompletedTask,
                    vm.CloseAsync),
                new ModalDialogButton(
                    DialogMessages.ConfirmButtonText,
                    () => { DeleteLocationConfirmed(model); return Task.CompletedTask; },
                    vm.CloseAsync)
            ]).ConfigureAwait(true);
    }

    /// <summary>
    /// Removes the specified location once the user has confirmed the deletion.
    /// This runs on the UI thread because it also updates
    /// the bound location items collection.
    /// </summary>
    /// <param name="model">The location to remove from preferences.</param>
    private void DeleteLocationConfirmed(AddressLocationModel model)
    {
        // Checked again because the current location or the list may have changed while the dialog
        // was open.
        if (!CanDeleteLocation(model))
        {
            _logger.DeleteValidationFailed(LogEvents.DeleteLocationValidationFail, model.ToAddressString());
            return;
        }

        try
        {
            if (Preferences.Locations is null)
            {
                _logger.DeleteNullList(LogEvents.DeleteLocationNullList);
                return;
            }

            // Removal follows the list's equality; when nothing is removed, the display list is
            // left unchanged.
            if (Preferences.Locations.Remove(model))
            {
                RemoveLocationItem(model);
                _logger.LocationDeleted(LogEvents.DeleteLocationSuccess, model.ToAddressString());
            }
            else
            {
                _logger.DeleteNotFound(LogEvents.DeleteLocationNotFound, model.ToAddressString());
            }
        }
        catch (Exception ex)
        {
            _logger.DeleteLocationFailed(LogEvents.DeleteLocationUiRemove, ex, model.ToAddressString());
        }
    }

    /// <summary>
    /// Determines whether the specified location can be deleted.
    /// </summary>
    /// <param name="model">The location to evaluate.</param>
    /// <returns><see cref="bool"/></returns>
    private bool CanDeleteLocation(AddressLocationModel model)
    {
        if (model is null)
        {
            return false;
        }

        // prevent deletion if only one location remains
        var locations = Preferences.Locations;
        // At least one location always remains. With two saved locations, only the one that is not
        // current can be deleted.
        if (locations is null || locations.Count <= 1)
        {
            return false;
        }

        // prevent deleting the active current location
        return model != Preferences.CurrentLocation;
    }

    /// <summary>
    /// Reorders the locations from the specified source index to the destination index,
    /// keeping the displayed locations list and display-ready location items collection synchronized.
    /// </summary>
    /// <param name="fromIndex">The index of the drag source from the drag source locations list.</param>
    /// <param name="toIndex">The index of the drag destination from the drag-over event.</param>
    private void ReorderLocations(
        int fromIndex,
        int toIndex)
    {
        // Moves to the same index and negative indices are ignored.
        if (fromIndex == toIndex || fromIndex < 0 || toIndex < 0)
        {
            return;
        }

        // ensure both indices are within the display-ready location items collection
        if (fromIndex >= LocationItems.Count || toIndex >= LocationItems.Count)
        {
            return;
        }

        try
        {
            var movedItem = LocationItems[fromIndex];

            // use native ObservableCollection.Move for deterministic reorder behavior
            LocationItems.Move(fromIndex, toIndex);

            // update the backing preferences list so the new order is persisted
            if (Preferences.Locations is null || fromIndex >= Preferences.Locations.Count || toIndex >= Preferences.Locations.Count)
            {
                return;
            }

            // RemoveAt followed by Insert at toIndex matches ObservableCollection.Move. For
            // example, [A,B,C] moved from 0 to 2 becomes [B,C] and then [B,C,A].
            var movedLocation = Preferences.Locations[fromIndex];
            Preferences.Locations.RemoveAt(fromIndex);
            Preferences.Locations.Insert(toIndex, movedLocation);

            _logger.LogInformation("Location reordered from index {FromIndex} to {ToIndex}: {Location}",
                fromIndex, toIndex, movedLocation.ToAddressString());
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Failed to reorder location from index {FromIndex} to {ToIndex}",
                fromIndex, toIndex);
        }
    }

    /// <summary>
    /// Builds the initial collection of display-ready location items
    /// from the backing preferences locations list.
    /// </summary>
    private void LoadLocationItems()
    {
        // Cleared so that a rebuild does not duplicate items.
        LocationItems.Clear();

        var locations = Preferences.Locations;

        if (locations is null)
        {
            return;
        }

        locations.Apply(AddLocationItem);
    }

    /// <summary>
    /// Adds a new display-ready location item for the specified model.
    /// </summary>
    /// <param name="model">The location to add.</param>
    private void AddLocationItem(
        AddressLocationModel model)
    {
        // All items share the same two command instances, so one RaiseCanExecuteChanged refreshes
        // every row.
        LocationItems.Add(
            new LocationItem(
                location: model,
                setCurrentLocationCommand: SetCurrentLocationCommand,
                deleteLocationCommand: DeleteLocationCommand,
                showTextToolTips: Preferences.ShowTextToolTips));
    }

    /// <summary>
    /// Removes the display-ready location item for the specified model.
    /// </summary>
    /// <param name="model">The location to remove.</param>
    private void RemoveLocationItem(
        AddressLocationModel model)
    {
        // Matched with ==; if no item matches, nothing is removed.
        var item = LocationItems.FirstOrDefault(
            x => x.Location == model);

        if (item is null)
        {
            return;
        }

        LocationItems.Remove(item);
    }
}
