using System;
using System.Collections.Generic;
using Microsoft.Extensions.Logging;
using Prisarex.Extensions.MVVM.V2.Models;
using Prisarex.Extensions.V2;
using Prisarex.Weather.Logging;
using Prisarex.Weather.ViewModels.Base;

namespace Prisarex.Weather.Services.Routing;

/// <summary>
/// Default <see cref="IRouter"/> implementation.
/// Keeps a navigation history list; the current screen is the last entry.
/// </summary>
public sealed class Router : ModelBase, IRouter, IDisposable
{
	/// <summary>
	/// Upper bound on history entries. The navigation that makes 51 entries drops and disposes the
	/// oldest entry, which is never the one being navigated to.
	/// </summary>
	private const int MaxHistory = 50;

	private readonly List<ActivatableViewModelBase> _entries = [];
	private readonly IServiceProvider _serviceProvider;
	private readonly ILogger<Router>? _logger;
	private bool _disposed;

	/// <summary>
	/// Gets or sets the currently active view model.
	/// </summary>
	public ActivatableViewModelBase Current
	{
		// Null before the first navigation and after Clear, even though the type is non-nullable.
		get => field!;
		private set => NotifyOfChange(value, ref field);
	}

	/// <summary>
	/// Gets a value indicating whether there is a previous screen to return to.
	/// </summary>
	public bool CanGoBack => _entries.Count > 1;

	/// <summary>
	/// Gets the number of entries in the navigation history.
	/// </summary>
	public int HistoryCount => _entries.Count;

	/// <summary>
	/// Gets the read-only navigation history (index 0 = oldest, last = current).
	/// </summary>
	public IReadOnlyList<ActivatableViewModelBase> History => _entries.AsReadOnly();

	/// <summary>
	/// Raised after the current screen changes.
	/// </summary>
	public event EventHandler<NavigationEventArgs>? Navigated;

	/// <summary>
	/// Initializes a new instance of the <see cref="Router"/> class.
	/// </summary>
	/// <param name="serviceProvider">Service provider used to resolve view models (with full DI).</param>
	/// <exception cref="ArgumentNullException">
	/// Thrown when <paramref name="serviceProvider"/> is null.
	/// </exception>
	public Router(IServiceProvider serviceProvider)
	{
		_serviceProvider = serviceProvider ?? throw new ArgumentNullException(nameof(serviceProvider));
		// Logging is optional. Without a registered logger, _logger stays null and every log call
		// is skipped.
		_logger = _serviceProvider.GetService(typeof(ILogger<Router>)) as ILogger<Router>;

		_logger?.ServiceStarted(4201);
	}

	/// <summary>
	/// Navigates to a view model instance. Pushes it onto the history.
	/// Navigating to the same instance is ignored.
	/// </summary>
	/// <param name="content">The view model instance to navigate to.</param>
	public void Navigate(ActivatableViewModelBase content)
	{
		// Only a reference check. Navigating to the current instance again neither grows the
		// history nor raises Navigated.
		if (ReferenceEquals(Current, content))
		{
			_logger?.NavigationIgnored(4203);
			return;
		}

		if (content is IRouted routed)
		{
			// The router is attached before the instance becomes current and before Navigated is
			// raised.
			routed.Router = this;
		}

		ActivatableViewModelBase? previous = Current;

		_entries.Add(content);

		// Trimming runs after the add, so at most one entry is over the limit here.
		if (_entries.Count > MaxHistory)
		{
			ActivatableViewModelBase oldest = _entries[0];
			_entries.RemoveAt(0);
			if (!_entries.Exists(e => ReferenceEquals(e, oldest)))
			{
				DisposeViewModel(oldest);
			}
			_logger?.NavigationHistoryExceeded(4204, MaxHistory);
		}

		// Current changes only after the history is final, so property-change listeners and
		// Navigated handlers see the trimmed list.
		Current = content;
		_logger?.NavigatedTo(4205, content.GetType().Name);

		Navigated?.Invoke(this, new NavigationEventArgs(previous, Current));
	}

	/// <summary>
	/// Resolves a view model from DI and navigates to it.
	/// </summary>
	/// <typeparam name="T">The view model type to navigate to.</typeparam>
	/// <exception cref="InvalidOperationException">
	/// Thrown when the service provider cannot create an instance of <typeparamref name="T"/>.
	/// </exception>
	public void Navigate<T>() where T : ActivatableViewModelBase
	{
		if (_serviceProvider.GetService(typeof(T)) is not T vm)
		{
			_logger?.ViewModelResolveFailed(4206, typeof(T).Name);
			throw new InvalidOperationException($"Can't create instance for {typeof(T).Name}");
		}

		Navigate(vm);
	}

	/// <summary>
	/// Returns to the previous screen by removing the current one from history.
	/// </summary>
	public void GoBack()
	{
		if (!CanGoBack)
		{
			_logger?.GoBackIgnored(4207);
			return;
		}

		// The popped screen, unless still in history, is disposed before Current moves back.
		ActivatableViewModelBase removed = _entries[^1];
		_entries.RemoveAt(_entries.Count - 1);
		if (!_entries.Exists(e => ReferenceEquals(e, removed)))
		{
			DisposeViewModel(removed);
		}

		ActivatableViewModelBase? previous = Current;
		// CanGoBack required two or more entries, so at least one remains here.
		Current = _entries.Count > 0 ? _entries[^1] : null!;

		_logger?.NavigatedBack(4208, Current?.GetType().Name ?? "null");
		Navigated?.Invoke(this, new NavigationEventArgs(previous, Current));
	}

	/// <summary>
	/// Clears the navigation history, disposes all view models, and sets <see cref="Current"/> to null.
	/// </summary>
	public void Clear()
	{
		// Every entry is disposed before the list is emptied. Previous is read afterwards, so it
		// refers to a disposed instance.
		_entries.Apply(DisposeViewModel);
		_entries.Clear();
		ActivatableViewModelBase? previous = Current;
		Current = null!;

		_logger?.NavigationHistoryCleared(4209);
		Navigated?.Invoke(this, new NavigationEventArgs(previous, null));
	}

	private void DisposeViewModel(ActivatableViewModelBase? vm)
	{
		if (vm is not IDisposable disposable)
		{
			return;
		}

		disposable.Dispose();
		_logger?.ViewModelDisposed(4210, vm.GetType().Name);
	}

	/// <inheritdoc />
	public void Dispose()
	{
		// Repeated calls are ignored. The first call clears and disposes the whole history.
		if (_disposed)
		{
			return;
		}

		Clear();
		_disposed = true;

		_logger?.ServiceDisposed(4202);
	}
}
