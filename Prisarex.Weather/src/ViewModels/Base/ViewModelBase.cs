using Prisarex.Extensions.MVVM.V2.Models;

namespace Prisarex.Weather.ViewModels.Base;

/// <summary>
/// Base of every view model: change notification from ModelBase, and a single disposal that runs
/// OnDisposing once.
/// </summary>
public abstract class ViewModelBase : ModelBase, IDisposable
{
	private bool _disposed;

	public void Dispose()
	{
		if (_disposed)
			return;

		_disposed = true;
		OnDisposing();
		GC.SuppressFinalize(this);
	}

	protected virtual void OnDisposing()
	{
	}
}
