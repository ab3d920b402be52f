/*
 * Hooks assembly resolution before the WPF App runs, so dependencies not found on disk load from
 * this assembly's manifest resources. A missing resource returns null, and the load fails as
 * usual.
 */
namespace Prisarex.DontInterruptMe._Runtime
{
	using System;
	using System.Globalization;
	using System.Reflection;

	public class ApplicationWrapper
	{
		[STAThread]
		public static void Main()
		{
			AppDomain.CurrentDomain.AssemblyResolve += OnResolveAssembly;
			new App().Run();
		}

		private static Assembly OnResolveAssembly( Object sender, ResolveEventArgs args )
		{
			var assemblyName = new AssemblyName( args.Name );

			var path  = string.Concat( assemblyName.Name, ".dll" );
			// Satellite assemblies get a culture folder prefix: for example, culture de and name
			// Lib give de\Lib.dll.
			if ( assemblyName.CultureInfo.Equals( CultureInfo.InvariantCulture ) == false )
				path = string.Format( @"{0}\{1}", assemblyName.CultureInfo, path );

			using ( var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream( path ) )
			{
				if ( stream == null )
					return null;

				var assemblyRawBytes = new Byte[ stream.Length ];
				stream.Read( assemblyRawBytes, 0, assemblyRawBytes.Length );
				return Assembly.Load( assemblyRawBytes );
			}
		}
	}
}
