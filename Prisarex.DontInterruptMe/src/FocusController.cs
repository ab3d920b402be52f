/*
 * Locks the foreground so other processes can't take it. A 300 ms dispatcher timer queues Evaluate
 * on the thread pool, and when the foreground changes to a process's titled main window, it calls
 * LockSetForegroundWindow. _isStarted turns repeated Start or Stop calls into no-ops, and
 * _isRunning skips a tick while an evaluation is in progress.
 */
namespace Prisarex.DontInterruptMe
{
	using System;
	using System.Threading.Tasks;
	using System.Windows.Threading;
	using NativeMethods.Extensions.Windows;
	using NativeMethods.Windows;

	public class FocusController
	{
		private readonly DispatcherTimer _timer;

		private IntPtr  _currentHandle;
		private Boolean _isRunning;
		private Boolean _isStarted;

		public FocusController()
		{
			_isRunning = false;
			_isStarted = false;
			_timer     = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds( 300 ) };

			_timer.Tick +=  ( s, e ) => Task.Run( EvaluateAsync );

			Start();
		}

		public void Start()
		{
			if ( _isStarted )
				return;

			_timer.IsEnabled = true;
			_timer.Start();

			_isStarted = true;
		}

		public void Stop()
		{
			if ( _isStarted == false )
				return;

			_timer.Stop();
			_timer.IsEnabled = false;
			_isStarted       = false;
			// Clearing the handle makes the first tick after Start treat the current window as
			// new, so it locks again.
			_currentHandle   = IntPtr.Zero;

			WindowHelper.LockSetForegroundWindow( LockSetForeground.LSFW_UNLOCK );
		}

		private void Evaluate()
		{
			if ( _isRunning )
				return;

			_isRunning = true;

			var window = WindowHelper.GetForegroundWindow();

			if ( _currentHandle == window )
			{
				_isRunning = false;
				return;
			}

			_currentHandle = window;

			if ( _currentHandle == IntPtr.Zero )
			{
				_isRunning = false;
				return;
			}

			// A foreground window that isn't some process's main window, or that has an empty
			// title, gets no lock, and its handle stays recorded until focus moves.
			var process = Array.Find( MainWindowProcessHelper.GetMainWindowProcesses(),
				x => x.MainWindowHandle == _currentHandle );

			if ( ( process == null ) || string.IsNullOrEmpty( process.MainWindowTitle ) )
			{
				_isRunning = false;
				return;
			}

			WindowHelper.LockSetForegroundWindow( LockSetForeground.LSFW_LOCK );
			_isRunning = false;
		}

		private async Task EvaluateAsync()
		{
			await Task.Run( () => Evaluate() );
		}
	}
}
