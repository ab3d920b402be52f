/*
 * Sets up the application process. The static constructor makes sure only one copy runs by holding
 * a named system mutex, then builds and starts the dependency-injection host before any UI exists.
 * After XAML loads, the main view is bound to the host's root view model. Normal exit and the
 * three global exception hooks all go through the same steps: save preferences, release the mutex
 * and flush the log, with the emergency path also stopping the host.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Markup.Xaml;
using Avalonia.Themes.Fluent;
using Avalonia.Threading;
using Prisarex.Weather.Helpers;
using Prisarex.Weather.Services;
using Prisarex.Weather.Services.Localization;
using Prisarex.Weather.ViewModels;
using Prisarex.Weather.Views;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Serilog;

namespace Prisarex.Weather;

public class App : Application
{
	private const string MutexName = "{32c9406d-720d-4d33-95cc-3568b6fead34}";
	/// <summary>
	/// Null when the platform cannot create named mutexes; the release code then has nothing to
	/// free.
	/// </summary>
	private static readonly Mutex? SingleInstanceMutex;
	/// <summary>
	/// Set once in the static constructor. Guards exit-time cleanup so that only the process that
	/// owns the mutex saves preferences or releases it.
	/// </summary>
	private static readonly bool IsFirstInstance;

	/// <summary>
	/// Assigned only in the static constructor, and only for the first instance. It is read later
	/// to resolve services and to stop the host.
	/// </summary>
	public static IHost Host { get; }

	/// <summary>
	/// Runs before any other member of App is used. A second instance ends with exit code 0 before
	/// a host is built.
	/// </summary>
	static App()
	{
		IsFirstInstance = TryCreateSingleInstanceMutex(out SingleInstanceMutex);

		if (!IsFirstInstance)
		{
			Environment.Exit(0);
			return;
		}

		Host = CreateHostBuilder().Build();
		Host.Start();
	}

	/// <summary>
	/// The resource manager is assigned before XAML loading. The exception handlers attach only
	/// after loading succeeds, so failures during loading do not reach them.
	/// </summary>
	public override void Initialize()
	{
		LocalizationService.Instance.ResourceManager = new CustomResourceManager(
			typeof(Resources.Strings.Resources));
		AvaloniaXamlLoader.Load(this);
		SetupExceptionHandlers();
	}

	/// <summary>
	/// GetService returns null if RootViewModel is not registered. The view would then get a null
	/// DataContext.
	/// </summary>
	public override void OnFrameworkInitializationCompleted()
	{
		var rootViewModel = Host.Services.GetService<RootViewModel>();

		switch (ApplicationLifetime)
		{
			case IClassicDesktopStyleApplicationLifetime desktop:
				desktop.MainWindow = new MainWindowView { DataContext = rootViewModel };
				desktop.Exit += OnApplicationExit;
				break;

			// The single-view lifetime gets no Exit handler, so OnApplicationExit's saving and
			// mutex release run only under the desktop lifetime.
			case ISingleViewApplicationLifetime singleInstance:
				singleInstance.MainView = new RootView { DataContext = rootViewModel };
				break;
		}

		// Apply culture visuals on app load
		ApplicationHelper.ApplyCultureVisuals();

		base.OnFrameworkInitializationCompleted();
	}

	private static void SetupExceptionHandlers()
	{
		TaskScheduler.UnobservedTaskException += OnUnobservedTaskException;
		AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;
		Dispatcher.UIThread.UnhandledException += OnUIThreadException;
	}

	/// <summary>
	/// Any task whose exception nobody observes ends the process through the non-fatal cleanup
	/// path, which exits with code 1.
	/// </summary>
	private static void OnUnobservedTaskException(object? sender, UnobservedTaskExceptionEventArgs e)
	{
		Log.Fatal(e.Exception, "Unobserved task exception");
		CleanupAndExit(e.Exception, isFatal: false);
		e.SetObserved();
	}

	/// <summary>
	/// Cleanup runs only when the runtime reports the process is terminating. Other reports are
	/// only logged.
	/// </summary>
	private static void OnUnhandledException(object? sender, UnhandledExceptionEventArgs e)
	{
		var exception = e.ExceptionObject as Exception;
		Log.Fatal(exception, "Unhandled exception - terminating: {IsTerminating}", e.IsTerminating);

		if (!e.IsTerminating)
			return;

		CleanupAndExit(exception, isFatal: true);
	}

	/// <summary>
	/// An exception escaping a UI-thread dispatcher callback is logged at Error level, then takes
	/// the same non-fatal cleanup and exit path.
	/// </summary>
	private static void OnUIThreadException(object? sender, DispatcherUnhandledExceptionEventArgs e)
	{
		Log.Error(e.Exception, "UI thread unhandled exception");
		CleanupAndExit(e.Exception, isFatal: false);
		e.Handled = true;
	}

	/// <summary>
	/// Builds a fixed-size modal window in code and shows it centred on the main window. Any
	/// failure is logged instead of being rethrown from the async void handler.
	/// </summary>
	private async void OnNativeAboutClickAsync(object? sender, EventArgs e)
	{
		try
		{
			// Returns quietly when there is no desktop lifetime or no main window to own the
			// dialog.
			if (ApplicationLifetime is not IClassicDesktopStyleApplicationLifetime desktop
				|| desktop.MainWindow is null)
				return;

			var aboutWindow = new Window
			{
				Title = "About OneSky Forecast",
				Width = 320,
				Height = 180,
				CanResize = false,
				WindowStartupLocation = WindowStartupLocation.CenterOwner,
				Content = new StackPanel
				{
					VerticalAlignment = Avalonia.Layout.VerticalAlignment.Center,
					HorizontalAlignment = Avalonia.Layout.HorizontalAlignment.Center,
					Spacing = 8,
					Children =
					{
						new TextBlock
						{
							Text = "OneSky Forecast",
							FontSize = 18,
							FontWeight = Avalonia.Media.FontWeight.Bold,
							HorizontalAlignment = Avalonia.Layout.HorizontalAlignment.Center
						},
						new TextBlock
						{
							Text = "Version 1.6.4",
							FontSize = 14,
							HorizontalAlignment = Avalonia.Layout.HorizontalAlignment.Center
						}
					}
				}
			};

			// ConfigureAwait(true) resumes on the UI thread after the dialog closes.
			await aboutWindow.ShowDialog(desktop.MainWindow).ConfigureAwait(true);
		}
		catch (Exception ex)
		{
			Log.Error(ex, "Failed to show About dialog");
		}
	}

	/// <summary>
	/// Unlike the emergency path, this does not stop or dispose the host.
	/// </summary>
	private static void OnApplicationExit(object? sender, ControlledApplicationLifetimeExitEventArgs e)
	{
		Log.Information("Application exiting normally");

		if (!IsFirstInstance)
			return;

		SavePreferences();
		ReleaseMutex();
		Log.CloseAndFlush();
	}

	/// <summary>
	/// Each helper it calls catches its own errors, so one failing step does not skip the ones
	/// after it.
	/// </summary>
	private static void CleanupAndExit(Exception? exception, bool isFatal)
	{
		try
		{
			Log.Warning("Performing emergency cleanup due to exception");

			// Preferences are saved first, while the host's services can still be resolved; then the
			// host stops and the mutex is released; the log is flushed last so messages from every
			// step are written.
			SavePreferences();
			StopHost();
			ReleaseMutex();

			if (isFatal)
				WriteCrashFile(exception);

			Log.CloseAndFlush();
		}
		catch (Exception cleanupEx)
		{
			Console.WriteLine($"Cleanup failed: {cleanupEx}");
		}

		// The host, mutex and logger are gone, so the process ends here rather than running on; a
		// fatal exception is left to the runtime, which ends the process itself.
		if (!isFatal)
			Environment.Exit(1);
	}

	/// <summary>
	/// A missing PreferencesStore is skipped without error, but "Preferences saved" is still
	/// logged.
	/// </summary>
	private static void SavePreferences()
	{
		try
		{
			var preferencesStore = Host.Services.GetService<Stores.PreferencesStore>();
			if (preferencesStore != null)
			{
				PreferencesPersistenceHelper.SavePreferences(preferencesStore);
			}
			Log.Information("Preferences saved");
		}
		catch (Exception ex)
		{
			Log.Error(ex, "Failed to save preferences");
		}
	}

	/// <summary>
	/// Mutex.ReleaseMutex throws if the calling thread does not own the mutex. That case lands in
	/// the catch and is logged.
	/// </summary>
	private static void ReleaseMutex()
	{
		if (!IsFirstInstance || SingleInstanceMutex == null)
			return;

		try
		{
			SingleInstanceMutex.ReleaseMutex();
			SingleInstanceMutex.Dispose();
		}
		catch (Exception ex)
		{
#pragma warning disable CA1848
			Log.Error(ex, "Failed to release mutex");
#pragma warning restore CA1848
		}
	}

	private static void WriteCrashFile(Exception? exception)
	{
		try
		{
			var logDir = ApplicationHelper.LogDirectory;
			Directory.CreateDirectory(logDir);

			// The file name uses the local time in yyyyMMdd-HHmmss form, so two crashes in the
			// same second write to the same file.
			var crashFile = Path.Combine(logDir, $"crash-{DateTime.Now:yyyyMMdd-HHmmss}.txt");
			var content = $"Fatal error at {DateTime.Now:yyyy-MM-dd HH:mm:ss}\n\n{exception}";

			File.WriteAllText(crashFile, content);
			Log.Information("Crash file written to {CrashFile}", crashFile);
		}
		catch (Exception ex)
		{
			Console.WriteLine($"Failed to write crash file: {ex}");
		}
	}

	private static void StopHost()
	{
		try
		{
			// Blocks the calling thread for up to five seconds while hosted services stop. The
			// host is disposed afterwards.
			Host.StopAsync(TimeSpan.FromSeconds(5)).GetAwaiter().GetResult();
			Host.Dispose();
			Log.Information("Host stopped successfully");
		}
		catch (Exception ex)
		{
#pragma warning disable CA1848
			Log.Error(ex, "Failed to stop host");
#pragma warning restore CA1848
		}
	}

	/// <summary>
	/// Passing true asks for initial ownership. createdNew is false when another process already
	/// has a mutex with this name. If named mutexes are unsupported, the process counts as first
	/// and is not guarded.
	/// </summary>
	private static bool TryCreateSingleInstanceMutex(out Mutex? mutex)
	{
		try
		{
			mutex = new Mutex(true, MutexName, out bool createdNew);
			return createdNew;
		}
		catch (PlatformNotSupportedException)
		{
			mutex = null;
			return true;
		}
	}

	/// <summary>
	/// Uses the default host builder and adds the app's core services and view models through
	/// extension methods.
	/// </summary>
	private static IHostBuilder CreateHostBuilder() =>
		Microsoft.Extensions.Hosting.Host.CreateDefaultBuilder()
			.ConfigureServices((context, services) =>
			{
				services
					.RegisterCoreServices()
					.RegisterViewModels();
			});
}
