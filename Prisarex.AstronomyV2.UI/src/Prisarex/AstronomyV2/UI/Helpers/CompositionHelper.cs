using System.Runtime.InteropServices;

namespace Prisarex.AstronomyV2.UI.Helpers {
    /// <summary>
    /// Helper that reports whether the host OS has Desktop Window Manager composition enabled
    /// </summary>
    public static class CompositionHelper {
        /// <summary>
        /// Returns true if  Windows Desktop Manager (DWM) composition is enabled; otherwise, false.
        /// </summary>
        public static bool IsCompositionEnabled {
            get {
                bool enabled = false;
                try {
                    // The call returns an HRESULT where zero means success; enabled counts only
                    // when the call succeeds and the flag comes back true.
                    enabled = DwmIsCompositionEnabled(ref enabled) == System.IntPtr.Zero &&
                              enabled;
                }
                catch (System.DllNotFoundException) {
                    // Without dwmapi.dll, as on Windows before Vista, composition is reported as
                    // off.
                    return false;
                }
                return enabled;
            }
        }

        ///<summary>
        ///Determines whether [is composition enabled] [the specified pf enabled].
        ///</summary>
        ///<param name="pfEnabled">if set to <c>true</c> [pf enabled].</param>
        ///<returns></returns>
        [DllImport("dwmapi.dll")]
        private static extern System.IntPtr DwmIsCompositionEnabled(ref bool pfEnabled);
    }
}
