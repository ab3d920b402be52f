/*
 * Top-level view model holding the router and the app-wide stores for the root view; constructing
 * it navigates the router to the tab view model at once.
 */
using System;
using Prisarex.Weather.Services.Routing;
using Prisarex.Weather.Stores;
using Prisarex.Weather.ViewModels.Base;

namespace Prisarex.Weather.ViewModels;

public class RootViewModel : ViewModelBase
{
	public IRouter Router { get; }
	
	public PreferencesStore PreferencesStore { get; }

	public StatusStore StatusStore { get => field; set => NotifyOfChange(value, ref field); }

	public DialogStore DialogStore { get => field; set => NotifyOfChange(value, ref field); }

	/// <summary>
	/// The current condition's day or night sets the night tint.
	/// </summary>
	public WeatherDataStore WeatherDataStore { get; }

	public RootViewModel(IRouter router, PreferencesStore preferencesStore, StatusStore statusStore, DialogStore dialogStore, WeatherDataStore weatherDataStore)
	{
		Router = router ?? throw new ArgumentNullException(nameof(router));
		
		// Navigation runs before the stores are assigned, so these store properties are still
		// unset during that call. Only the router is null-checked; the stores are taken as given.
		Router.Navigate<TabViewModel>();
		
		PreferencesStore = preferencesStore;
		StatusStore = statusStore;
		DialogStore = dialogStore;
		WeatherDataStore = weatherDataStore;
	}
}
