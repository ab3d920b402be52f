/*
 * Backs a modal that searches for a location and lets the user pick one. Editing Query
 * re-evaluates whether the search command may run, and the command calls SearchAsync. SearchAsync
 * asks the OpenStreetMap helper for address matches in the current UI culture and fills Results
 * with entries deduplicated by coordinates. A busy flag, checked by both CanSearch and
 * SearchAsync, blocks a second search while one is running, and a finally block resets it.
 * Exceptions from a search are caught in the command and logged rather than propagated.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;

using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

using Prisarex.Extensions.MVVM.V2.Commands;
using Prisarex.Extensions.V2;
using Prisarex.Weather.Helpers.Services;
using Prisarex.Weather.Logging;
using Prisarex.Weather.Models.Implementation.Geocoding;
using Prisarex.Weather.Services.Localization;
using Prisarex.Weather.Stores;

namespace Prisarex.Weather.Widgets.AddLocationModal;

/// <summary>
/// View model for the modal that searches for and selects a location to add.
/// </summary>
public class AddLocationModalViewModel : Prisarex.Extensions.MVVM.V2.Models.ModelBase {
    #region Fields
    private readonly ILogger<AddLocationModalViewModel> _logger;
    private readonly RelayCommandAsync _searchCommand;
    private bool _isSearching;
    #endregion

    #region Properties
    public PreferencesStore Preferences {
        get => field;
        private set => NotifyOfChange(value, ref field);
    }

    public string? Query {
        get => field;
        set {
            NotifyOfChange(value, ref field);
            // Raising CanExecuteChanged on each edit lets bound controls enable or disable
            // searching as the text switches between blank and non-blank.
            _searchCommand.RaiseCanExecuteChanged();
        }
    }

    public AddressLocationModel? SelectedLocation {
        get => field;
        set => NotifyOfChange(value, ref field);
    }

    public ICommand SearchCommand { get; }

    public ObservableCollection<AddressLocationModel> Results { get; } = [];
    #endregion

    #region Constructors
    public AddLocationModalViewModel(
        PreferencesStore preferences,
        ILogger<AddLocationModalViewModel>? logger
    ) {
        // A null store is rejected, while a missing logger falls back to a no-op logger so logging
        // calls never need null checks.
        Preferences = preferences ?? throw new ArgumentNullException(nameof(preferences));
        _logger = logger ?? NullLogger<AddLocationModalViewModel>.Instance;

        _searchCommand = new RelayCommandAsync(
            async () => {
                try {
                    // Any exception from SearchAsync ends here and is logged as event 4105 instead
                    // of escaping the command.
                    await SearchAsync().ConfigureAwait(continueOnCapturedContext: false);
                } catch (Exception ex) {
                    _logger.SearchFailed(
                        eventId: 4105,
                        ex: ex,
                        query: Query ?? string.Empty,
                        country: "Not Specified"
                    );
                }
            },
            CanSearch
        );

        SearchCommand = _searchCommand;
    }
    #endregion

    #region Internal Methods
    /// <summary>
    /// Determines whether a search can be started.
    /// </summary>
    private bool CanSearch() {
        // A query of only spaces counts as empty, so "   " gives false.
        return !_isSearching && !string.IsNullOrWhiteSpace(Query);
    }

    /// <summary>
    /// Searches for address locations matching the current query and fills the results.
    /// </summary>
    private async Task SearchAsync() {
        // Trimming means " Paris " is sent and logged as "Paris".
        string? query = Query?.Trim();

        // Repeats the CanSearch rules when the method is entered, logging a skip instead of
        // starting a second request.
        if (string.IsNullOrWhiteSpace(query) || _isSearching) {
            _logger.SearchSkipped(eventId: 4104);
            return;
        }

        _isSearching = true;
        _logger.SearchStarted(
            eventId: 4101,
            query: query,
            country: "Not Specified"
        );

        try {
            // Clearing before the request means earlier results and the selection are gone even if
            // this search finds nothing or throws.
            Results.Clear();
            SelectedLocation = null;

            string lang = LocalizationService.Instance.CurrentCulture.Name;
            // Resuming on the captured context keeps the later Results updates on that context.
            AddressLocationModel[]? addressLocations = await OpenStreetMapHelper
                .BuildAddressLocationsAsync(
                    query: query!,
                    lang: lang,
                    countryCodes: null,
                    logger: _logger
                )
                .ConfigureAwait(continueOnCapturedContext: true);

            if (addressLocations is null || addressLocations.Length == 0) {
                _logger.SearchNoResults(
                    eventId: 4103,
                    query: query!,
                    country: "Not Specified"
                );
                return;
            }

            // Distinct by (Lat, Lng) first to get a clean stream
            addressLocations
                .DistinctBy(x => (x.Latitude, x.Longitude))
                .Apply(x => Results.Add(x));

            // The count is taken before deduplication: five matches with two sharing coordinates
            // log 5 while Results holds 4.
            _logger.SearchCompleted(
                eventId: 4102,
                count: addressLocations.Length,
                query: query!,
                country: "Not Specified"
            );
        } finally {
            // Resetting in finally keeps a failed or empty search from leaving the busy flag set.
            _isSearching = false;
        }
    }
    #endregion
}
