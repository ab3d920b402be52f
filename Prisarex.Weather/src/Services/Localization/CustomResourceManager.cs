using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Resources;
using System.Threading;

namespace Prisarex.Weather.Services.Localization;

/// <summary>
/// Custom ResourceManager that can load culture-specific resource sets
/// named {BaseName}.{culture}.resources from the main assembly's embedded resources.
/// </summary>
public class CustomResourceManager : ResourceManager
{
	/// <summary>
	/// Holds null for cultures with no resource or a failed load, so those lookups are not retried.
	/// </summary>
	private readonly Dictionary<string, ResourceSet?> _customResourceSets = new ();
	/// <summary>
	/// Guards _customResourceSets, since lookups can arrive from several threads.
	/// </summary>
	private readonly Lock _lock = new ();
	private string? _activeCustomCulture;

	/// <summary>
	/// Initializes a new instance of the <see cref="CustomResourceManager"/> class.
	/// </summary>
	/// <param name="resourceSource">The type to use as the resource source.</param>
	public CustomResourceManager(Type resourceSource)
		: base(resourceSource)
	{
	}

	/// <summary>
	/// Sets the active custom culture for resource lookup.
	/// When set, GetString(name) will load from the culture-specific resource set.
	/// </summary>
	/// <param name="cultureName">The culture name (e.g., "el", "fr-FR"), or null to clear.</param>
	public void SetCustomCulture(string? cultureName)
	{
		// Null or empty turns the override off, and lookups go back to the base manager.
		_activeCustomCulture = cultureName;
	}

	/// <summary>
	/// Gets a string resource. If a custom culture is active, looks up from
	/// the culture-specific resource set instead of the main ResourceManager.
	/// </summary>
	/// <param name="name">The resource name.</param>
	/// <returns>The localized string, or null if not found.</returns>
	public override string? GetString(string name)
	{
		// If custom culture is active, load from that culture's resource set.
		if (!string.IsNullOrEmpty(_activeCustomCulture))
		{
			ResourceSet? customSet = GetCustomResourceSet(_activeCustomCulture);
			// Falls back to the base manager, which uses the current UI culture, when the set is
			// missing or lacks the key.
			return customSet?.GetString(name) ?? base.GetString(name);
		}

		return base.GetString(name);
	}

	/// <summary>
	/// Gets a string resource with a specific culture.
	/// If a custom culture is active overrides the requested culture.
	/// </summary>
	/// <param name="name">The resource name.</param>
	/// <param name="culture">The culture (overridden by active custom culture).</param>
	/// <returns>The localized string, or null if not found.</returns>
	public override string? GetString(string name, CultureInfo? culture)
	{
		if (!string.IsNullOrEmpty(_activeCustomCulture))
		{
			// The passed culture is ignored while an override is active.
			return GetString(name); // Custom culture overrides the passed culture
		}

		return base.GetString(name, culture);
	}

	/// <summary>
	/// Gets or loads the culture-specific ResourceSet for the given culture name.
	/// Looks in the main assembly for {BaseName}.{culture}.resources.
	/// </summary>
	/// <param name="cultureName">The culture name.</param>
	/// <returns>The ResourceSet, or null if not found.</returns>
	private ResourceSet? GetCustomResourceSet(string cultureName)
	{
		using var _ = _lock.EnterScope();

		if (_customResourceSets.TryGetValue(cultureName, out ResourceSet? cached))
		{
			return cached;
		}

		try
		{
			// Load the culture-specific .resources from the main assembly.
			System.Reflection.Assembly? assembly = MainAssembly;
			// For culture "el", this looks for "<BaseName>.el.resources".
			string resourceName = BaseName + "." + cultureName + ".resources";
			using Stream? stream = assembly?.GetManifestResourceStream(resourceName);

			if (stream is not null)
			{
				var resourceSet = new ResourceSet(stream);
				_customResourceSets[cultureName] = resourceSet;
				return resourceSet;
			}
		}
		catch
		{
			// Fall through to null.
		}

		_customResourceSets[cultureName] = null;
		return null;
	}
}
