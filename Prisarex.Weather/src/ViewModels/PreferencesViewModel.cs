/*
 * Exposes the shared PreferencesStore to the preferences view and refuses construction with a null
 * store.
 */
using System;
using Prisarex.Weather.Stores;
using Prisarex.Weather.ViewModels.Base;

namespace Prisarex.Weather.ViewModels;

public class PreferencesViewModel : ViewModelBase
{
	public PreferencesStore Preferences { get; }
	
	public PreferencesViewModel(PreferencesStore preferences)
	{
		Preferences = preferences ?? throw new ArgumentNullException(nameof(preferences));
	}
}
