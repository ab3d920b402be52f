/*
 * Serves as the process entry point, adding a handler that loads missing assemblies from this
 * assembly's embedded resources before the WPF application starts.
 */
using System;
using System.IO;
using System.Reflection;

namespace Prisarex.AstronomyV2.UI._FirstLoad
{
    public class DLLCompile
    {
        /// <summary>
        /// The resolver must be registered before App.Main runs, so any dependency that fails to
        /// load during startup can be found by it.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            AppDomain.CurrentDomain.AssemblyResolve += OnResolveAssembly;
            App.Main();
        }
        /// <summary>
        /// Looks up an embedded resource named "Name.dll", with a culture prefix such as
        /// "de-DE\Name.dll" for a culture-specific assembly, and loads it from raw bytes. Returning
        /// null when no resource matches lets the original load failure stand.
        /// </summary>
        private static Assembly OnResolveAssembly(Object sender, ResolveEventArgs args)
        {
            Assembly domainAssedmbly = null;
            AssemblyName assemblyName = new AssemblyName(args.Name);
            String resourceName = String.Format("{0}.dll", assemblyName.Name);
            if (!assemblyName.CultureInfo.Equals(System.Globalization.CultureInfo.InvariantCulture))
                resourceName = String.Format("{0}\\{1}", assemblyName.CultureInfo, resourceName);

            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            using (Stream stream = executingAssembly.GetManifestResourceStream(resourceName))
            {
                if (stream != null)
                {
                    Byte[] assemblyRawBytes = new Byte[stream.Length];
                    stream.Read(assemblyRawBytes,
                                0,
                                assemblyRawBytes.Length);
                    domainAssedmbly = Assembly.Load(assemblyRawBytes);
                }
            }
            return domainAssedmbly;
        }
    }
}
