using Prisarex.Weather.ViewModels.Base;

namespace Prisarex.Weather.Services.Routing;

/// <summary>
/// Navigation between screens; the current screen is the last history entry.
/// </summary>
public interface IRouter
{
	ActivatableViewModelBase Current { get; }

	bool CanGoBack { get; }

	int HistoryCount { get; }

	IReadOnlyList<ActivatableViewModelBase> History { get; }

	event EventHandler<NavigationEventArgs>? Navigated;

	void Navigate(ActivatableViewModelBase content);

	void Navigate<T>() where T : ActivatableViewModelBase;

	void GoBack();

	void Clear();
}
