using Prisarex.AstronomyV2.UI.Controls.Main.Controllers;
using Prisarex.AstronomyV2.UI.Controls.Main.Models;
using Prisarex.Extensions.MVVM.Models;

namespace Prisarex.AstronomyV2.UI.Controls.Main.ViewModels
{
    public class AboutUsViewModel : ModelBase
    {

        #region Fields

        private string _version;
        public string Version
        {
            get { return _version; }
            set { SetValue("Version", ref _version, ref value); }
        }

        private string _developers;
        public string Developers
        {
            get { return _developers; }
            set { SetValue("Developers", ref _developers, ref value); }
        }

        private string _qualityAssurance;
        public string QualityAssurance
        {
            get { return _qualityAssurance; }
            set { SetValue("QualityAssurance", ref _qualityAssurance, ref value); }
        }

        private string _copyright;
        public string Copyright
        {
            get { return _copyright; }
            set { SetValue("Copyright", ref _copyright, ref value); }
        }

        private RegistrationInfo _registrationInfo;
        public RegistrationInfo RegistrationInfo
        {
            get { return _registrationInfo; }
            set { SetValue("RegistrationInfo", ref _registrationInfo, ref value); }
        }

        #endregion

        #region Constructor

        public AboutUsViewModel()
        {
            Version = "2.3.0.0";
            Developers = "Sam Carter";
            QualityAssurance = "Lee Morgan, Pat Rivera";
            Copyright = "Copyright © 2006 - 2013, Prisarex Systems, LLC - All Rights Reserved";

            RegistrationInfo = new RegistrationInfo();
            // Called without isAccepted, so this returns null unless the EULA was already accepted
            // on this machine, and it does not itself record acceptance.
            var info = RegistrationController.SetRegistration("{457A1758-3EED-4641-AE57-50F84D3DA5A2}", "Version 2");

            // Placeholders are set first so they remain when info is null.
            RegistrationInfo.Name = "Not Registered";
            RegistrationInfo.Company = "Not Registered";

            if (info != null)
            {
                // An empty name keeps both placeholders; this happens with the blank
                // RegistrationInfo returned when stored details fail validation. A valid
                // registration with no company shows Not Listed instead.
                if (!string.IsNullOrEmpty(info.Name))
                {
                    RegistrationInfo.Name = info.Name;
                    RegistrationInfo.Company = !string.IsNullOrEmpty(info.Company) ? info.Company : "Not Listed";
                }
                else
                {
                    RegistrationInfo.Name = "Not Registered";
                    RegistrationInfo.Company = "Not Registered";
                }
                // Machine key, first-access date and serial are copied whenever info is non-null,
                // whether or not the registration validated.
                RegistrationInfo.MachineKey = info.MachineKey;
                RegistrationInfo.FirstAccessDate = info.FirstAccessDate;
                RegistrationInfo.Serial = info.Serial;

            }

        }

        #endregion

    }
}
