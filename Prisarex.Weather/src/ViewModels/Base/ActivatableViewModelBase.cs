using System.ComponentModel;

namespace Prisarex.Weather.ViewModels.Base;

/// <summary>
/// A view model that runs OnActivated each time IsActive turns true.
/// </summary>
public abstract class ActivatableViewModelBase : ViewModelBase, IActivatableViewModel
{
	protected ActivatableViewModelBase()
	{
		PropertyChanged += OnActivePropertyChanged;
	}

	private void OnActivePropertyChanged(object? sender, PropertyChangedEventArgs e)
	{
		if (e.PropertyName == nameof(IsActive) && IsActive)
			OnActivated();
	}

	protected virtual void OnActivated()
	{
	}

	protected override void OnDisposing()
	{
		PropertyChanged -= OnActivePropertyChanged;
		base.OnDisposing();
	}
}
