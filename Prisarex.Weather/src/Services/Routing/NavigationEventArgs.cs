using System;
using Prisarex.Weather.ViewModels.Base;

namespace Prisarex.Weather.Services.Routing;

/// <summary>
/// Provides data for the <see cref="Router.Navigated"/> event.
/// </summary>
public sealed class NavigationEventArgs : EventArgs
{
	/// <summary>
	/// Gets the previously active view model, or <c>null</c> if there was no prior screen.
	/// </summary>
	public ActivatableViewModelBase? Previous { get; }

	/// <summary>
	/// Gets the currently active view model, or <c>null</c> if the history was cleared.
	/// </summary>
	public ActivatableViewModelBase? Current { get; }

	/// <summary>
	/// Initializes a new instance of the <see cref="NavigationEventArgs"/> class.
	/// </summary>
	/// <param name="previous">The previously active view model, or <c>null</c>.</param>
	/// <param name="current">The currently active view model, or <c>null</c>.</param>
	public NavigationEventArgs(ActivatableViewModelBase? previous, ActivatableViewModelBase? current)
	{
		// Both values may be null: Previous before the first navigation, Current after Clear. On
		// GoBack and Clear, Previous has already been disposed by the time handlers run.
		Previous = previous;
		Current = current;
	}
}
