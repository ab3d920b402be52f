using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Globalization;
using System.Resources;

namespace Prisarex.Weather.Services.Localization;

/// <summary>
/// Singleton service managing localization with change notification.
/// Supports a replaceable resource manager and custom resource suffixes.
/// </summary>
public sealed class LocalizationService : INotifyPropertyChanged
{
	private static readonly Lazy<LocalizationService> LazyInstance = new (() => new LocalizationService());

	private static readonly PropertyChangedEventArgs CurrentCultureChangedArgs = new (nameof(CurrentCulture));
	/// <summary>
	/// "Item[]" is the property name that indexer bindings watch, so raising it refreshes every
	/// this[key] binding.
	/// </summary>
	private static readonly PropertyChangedEventArgs ItemIndexerChangedArgs = new ("Item[]");
	private CultureInfo _currentCulture;
	private string? _customResourceSuffix;
	private readonly ConcurrentDictionary<(string key, string suffix), string> _cache = new();

	private LocalizationService()
	{
		_currentCulture = CultureInfo.CurrentUICulture;
	}

	/// <summary>
	/// Gets the singleton instance of the localization service.
	/// </summary>
	public static LocalizationService Instance => LazyInstance.Value;

	/// <summary>
	/// Gets or sets the resource manager used for localized string lookups.
	/// Setting this clears the cache and notifies listeners.
	/// </summary>
	public ResourceManager? ResourceManager
	{
		get => field;
		set
		{
			field = value;
			// Always clears the cache and notifies, even when the same manager is assigned again.
			_cache.Clear();
			PropertyChanged?.Invoke(this, ItemIndexerChangedArgs);
		}
	}

	/// <summary>
	/// Gets or sets the current culture used for resource lookups.
	/// Setting this updates the thread culture and notifies listeners.
	/// </summary>
	public CultureInfo CurrentCulture
	{
		get => _currentCulture;
		set
		{
			// Setting the same culture neither clears the cache nor notifies.
			if (Equals(_currentCulture, value))
			{
				return;
			}

			_currentCulture = value;
			CultureInfo.CurrentUICulture = value;
			// Also sets the default for threads created later, not only the calling thread.
			CultureInfo.DefaultThreadCurrentUICulture = value;

			_cache.Clear();
			PropertyChanged?.Invoke(this, CurrentCultureChangedArgs);
			PropertyChanged?.Invoke(this, ItemIndexerChangedArgs);
		}
	}

	/// <summary>
	/// Gets the localized string for the specified resource key.
	/// </summary>
	/// <param name="key">The resource key.</param>
	/// <returns>The localized string, or <c>[key]</c> if not found.</returns>
	public string this[string key]
	{
		get
		{
			if (ResourceManager is null)
			{
				return $"[{key}]";
			}

			// Cache by key plus the custom resource suffix or the culture name.
			string cacheSuffix = !string.IsNullOrEmpty(_customResourceSuffix) ? _customResourceSuffix : _currentCulture.Name;
			var cacheKey = (key, cacheSuffix);

			// The "[key]" placeholder is cached too, until the cache is next cleared. Under
			// concurrency the factory may run more than once for one key.
			return _cache.GetOrAdd(cacheKey, (tuple) =>
			{
				try
				{
					string? result = null;

					if (!string.IsNullOrEmpty(_customResourceSuffix))
					{
						if (ResourceManager is CustomResourceManager crm)
						{
							// The override is active only for this single lookup and is reset
							// right after, so other callers of the manager get normal culture
							// lookups.
							crm.SetCustomCulture(_customResourceSuffix);
							result = crm.GetString(tuple.key);
							crm.SetCustomCulture(null);
						}
						else
						{
							result = ResourceManager.GetString(tuple.key, _currentCulture);
						}
					}
					else
					{
						result = ResourceManager.GetString(tuple.key, _currentCulture);
					}

					return result ?? $"[{tuple.key}]";
				}
				catch
				{
					return $"[{tuple.key}]";
				}
			});
		}
	}

	/// <summary>
	/// Raised when a property value changes.
	/// </summary>
	public event PropertyChangedEventHandler? PropertyChanged;

	/// <summary>
	/// Gets the localized string for the specified key by calling the indexer.
	/// </summary>
	/// <param name="key">The resource key.</param>
	/// <returns>The localized string, or <c>[key]</c> if not found.</returns>
	public string GetString(string key) => this[key];

	/// <summary>
	/// Changes the application language to the specified culture.
	/// </summary>
	/// <param name="cultureName">The culture name (e.g. "en-US", "el").</param>
	/// <param name="customResourceSuffix">
	/// Optional custom resource suffix for non-standard resource naming. Pass <c>null</c> to clear.
	/// </param>
	/// <param name="onChange">Optional callback invoked after the language change is applied.</param>
	public void ChangeLanguage(string cultureName, string? customResourceSuffix = null, Action? onChange = null)
	{
		try
		{
			CurrentCulture = new CultureInfo(cultureName);
		}
		catch (CultureNotFoundException)
		{
			// An unknown culture name falls back to the invariant culture instead of throwing.
			CurrentCulture = CultureInfo.InvariantCulture;
		}
		finally
		{
			// This runs even when the culture is unchanged, so a suffix-only change still clears
			// the cache and refreshes bindings. Exceptions other than CultureNotFoundException
			// still pass through here before propagating.
			bool suffixChanged = _customResourceSuffix != customResourceSuffix;
			_customResourceSuffix = customResourceSuffix;
			_cache.Clear();
			// The callback runs before the indexer refresh is raised.
			onChange?.Invoke();
			PropertyChanged?.Invoke(this, ItemIndexerChangedArgs);

			// When the custom resource suffix changes, notify the
			// current-culture binding as well so UI updates.
			if (suffixChanged)
			{
				PropertyChanged?.Invoke(this, CurrentCultureChangedArgs);
			}
		}
	}

	/// <summary>
	/// Clears the localized string cache, forcing re-resolution on next access.
	/// </summary>
	public void ClearCache() => _cache.Clear();
}
