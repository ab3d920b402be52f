/*
 * Runs as a tray program that keeps other programs from taking the foreground window. Startup
 * installs a global low-level keyboard hook, then uses a named mutex to detect an earlier
 * instance, and a second instance exits with code 1. The first instance creates a FocusController,
 * which starts locking at once, reads the Run registry value to seed the startup checkbox, and
 * builds the tray menu. The hook pauses locking during Alt+Tab, and OnExit stops the controller,
 * removes the hook and frees the mutex.
 */
namespace Prisarex.DontInterruptMe
{
	using System;
	using System.Drawing;
	using System.IO;
	using System.Reflection;
	using System.Runtime.InteropServices;
	using System.Security.Principal;
	using System.Threading;
	using System.Windows;
	using Microsoft.Win32;
	using NativeMethods.Events;
	using Forms = System.Windows.Forms;

	public partial class App
	{
		private static Mutex _instanceMutex;

		private static Int32 _hookHandle;
		/// <summary>
		/// Kept in a static field so the delegate passed to native code isn't collected while the
		/// hook is installed.
		/// </summary>
		private static EventHelper.HookProc _altTabCallBack;

		private static FocusController _focusController;

		private static Boolean _isEnabled;
		private Boolean _runOnStartup;
		private Boolean _isAdministrator;

		private void StartUp()
		{
			// The hook goes in before the instance check, so a second instance also installs one;
			// OnExit removes it in both cases.
			SetHook();

			if ( StartInstance() )
			{
				// Shutdown only queues the exit; without the return this second instance would
				// still lock focus, add a tray icon and unlock the first instance's lock in OnExit.
				Current.Shutdown( 1 );
				return;
			}

			_isEnabled       = true;
			_isAdministrator = IsAdministrator();
			_focusController = new FocusController();

			var keyStr  = Environment.Is64BitOperatingSystem ? Constants.InstallPath64 : Constants.InstallPath;
			var rootKey = Registry.LocalMachine.OpenSubKey( keyStr );

			// If the Run key can't be opened, rootKey is null and the startup item stays
			// unchecked.
			_runOnStartup = ( rootKey?.GetValue( Constants.InstallKey ) != null );

			CreateTaskBarMenu();
		}

		/// <summary>
		/// Returns true when another process already owns the mutex, meaning this is a second
		/// instance. The creator's zero-timeout wait succeeds because a mutex is reentrant, and the
		/// wait fails at once when another process holds it.
		/// </summary>
		private static Boolean StartInstance()
		{
			_instanceMutex = new Mutex( true, Constants.ApplicationKey );

			try
			{
				return ( _instanceMutex.WaitOne( TimeSpan.Zero, true ) == false );
			}
			catch ( AbandonedMutexException )
			{
				// An abandoned mutex means an earlier owner ended without releasing it, and this
				// process carries on as the running instance.
				KillInstance();
				return false;
			}
			catch ( Exception )
			{
				_instanceMutex.Close();
				return false;
			}
		}

		/// <summary>
		/// Only exit code 0 releases ownership. A second instance exits with 1 and never owned the
		/// mutex, so it just closes its handle. Release errors are ignored so the close still
		/// happens.
		/// </summary>
		private static void KillInstance( Int32 code = 0 )
		{
			if ( _instanceMutex == null )
				return;

			if ( code == 0 )
			{
				try
				{
					_instanceMutex.ReleaseMutex();
				}
				catch ( Exception )
				{
					// We don't care here
				}
			}

			_instanceMutex.Close();
		}

		private void CreateTaskBarMenu()
		{
			var notifyIcon = new Forms.NotifyIcon();
			// Pack URI into this assembly's resources; if no stream comes back, no tray icon or
			// menu is created.
			var iconSource = GetResourceStream( new Uri( $"/{this.GetType().Assembly.GetName().Name};component/Assets/layers_256.ico", UriKind.Relative ) );

			if ( iconSource == null )
				return;

			notifyIcon.Icon    = new Icon( iconSource.Stream, 16, 16 );
			notifyIcon.Visible = true;
			notifyIcon.Text    = "Don't Interrupt Me!";

			var contextMenu = new Forms.ContextMenu();

			notifyIcon.ContextMenu = contextMenu;

			var menuItem = new Forms.MenuItem( "Enabled" ) { Checked = _isEnabled };

			menuItem.Click += ( s, e ) =>
			                  {
			                  	_isEnabled = !_isEnabled;

			                  	if ( _isEnabled )
			                  		_focusController?.Start();
			                  	else
			                  		_focusController?.Stop();

			                  	( (Forms.MenuItem)s ).Checked = _isEnabled;
			                  };

			contextMenu.MenuItems.Add( menuItem );

			// Writing under HKEY_LOCAL_MACHINE needs administrator rights, so the item is greyed
			// out for other users.
			menuItem = new Forms.MenuItem( "Run on Startup" )
			           {
			           	Enabled = _isAdministrator,
			           	Checked = _runOnStartup
			           };

			menuItem.Click += ( s, e ) =>
			                  {
			                  	_runOnStartup = !_runOnStartup;

			                  	var keyStr = Environment.Is64BitOperatingSystem ? Constants.InstallPath64 : Constants.InstallPath;
			                  	var path   = GetBasePath();
			                  	var value  = $@"{path}\{Constants.InstallExe}";

			                  	var rootKey = Registry.LocalMachine.OpenSubKey( keyStr, true );

			                  	if ( rootKey == null )
			                  		return;

			                  	if ( _runOnStartup )
			                  		rootKey.SetValue( Constants.InstallKey, value, RegistryValueKind.String );
			                  	else
			                  		rootKey.DeleteValue( Constants.InstallKey, false );

			                  	( (Forms.MenuItem)s ).Checked = _runOnStartup;
			                  };

			contextMenu.MenuItems.Add( menuItem );
			contextMenu.MenuItems.Add( "-" );

			menuItem       =  new Forms.MenuItem( "About" );
			menuItem.Click += ( s, e ) => AboutInformation();

			contextMenu.MenuItems.Add( menuItem );
			contextMenu.MenuItems.Add( "-" );

			menuItem       =  new Forms.MenuItem( "Exit" );
			menuItem.Click += ( s, e ) => Current.Shutdown();

			contextMenu.MenuItems.Add( menuItem );
		}

		private static void AboutInformation()
		{
			var version = Assembly.GetExecutingAssembly().GetName().Version;

			MessageBox.Show( $@"   ""Don't Interrupt Me!""{Environment.NewLine}   by Prisarex Systems, LLC.{Environment.NewLine}   Version: {version}{Environment.NewLine}{Environment.NewLine}   {Constants.ProductUrl}{Environment.NewLine}",
				Constants.ProductTitle,
				MessageBoxButton.OK,
				MessageBoxImage.Information,
				MessageBoxResult.OK,
				MessageBoxOptions.DefaultDesktopOnly );
		}

		private static void SetHook()
		{
			_altTabCallBack = AltTabProcessor;
			// With no module and thread 0, the low-level hook receives key events from every
			// thread on the desktop.
			_hookHandle     = EventHelper.SetWindowsHookEx( EventHookTypes.WH_KEYBOARD_LL, _altTabCallBack, IntPtr.Zero, 0 );
		}

		private static Int32 AltTabProcessor( Int32 code, nint wParam, nint lParam )
		{
			if ( code >= 0 )
			{
				// The struct carries the key event, and a set high bit (0x8000) from GetKeyState
				// means Alt (VK_MENU) is held.
				var hookStruct = (KBLLHOOKSTRUCT)Marshal.PtrToStructure( lParam, typeof(KBLLHOOKSTRUCT) );

				// Focus locking pauses while Alt is down and Tab is pressed, and any other key
				// event resumes it while Enabled is checked.
				if ( ( ( EventHelper.GetKeyState( (Int32)VirtualKeyCode.VK_MENU ) & 0x8000 ) != 0 ) && ( hookStruct.KeyCode == (UInt32)VirtualKeyCode.VK_TAB ) )
					_focusController?.Stop();
				else if ( _isEnabled )
					_focusController?.Start();
			}

			// Each event is passed to the next hook, so no key is swallowed here.
			return EventHelper.CallNextHookEx( _hookHandle, code, wParam, lParam );
		}

		private static String GetBasePath()
		{
			var assembly = Assembly.GetExecutingAssembly();

			return Path.GetDirectoryName( assembly.Location );
		}

		public static Boolean IsAdministrator()
		{
			var identity  = WindowsIdentity.GetCurrent();
			var principal = new WindowsPrincipal( identity );

			return principal.IsInRole( WindowsBuiltInRole.Administrator );
		}

		protected override void OnStartup( StartupEventArgs e )
		{
			StartUp();

			base.OnStartup( e );
		}

		protected override void OnExit( ExitEventArgs e )
		{
			_focusController?.Stop();

			EventHelper.UnhookWindowsHookEx( _hookHandle );

			KillInstance( e.ApplicationExitCode );

			base.OnExit( e );
		}
	}
}
