/*
 * View model for the registration window. It loads any stored registration into the name, company
 * and serial fields. On the validate command, it registers those fields, reloads the stored result
 * and reports the outcome in a message box.
 */
using System.Windows;
using Prisarex.AstronomyV2.UI.Controls.Main.Commands;
using Prisarex.AstronomyV2.UI.Controls.Main.Controllers;
using Prisarex.AstronomyV2.UI.Controls.Main.Models;
using Prisarex.Extensions.MVVM.Models;

namespace Prisarex.AstronomyV2.UI.Controls.Main.ViewModels
{
    public class RegistrationWindowViewModel : ModelBase
    {

        #region Fields

        private string _name;
        public string Name
        {
            get { return _name; }
            set { SetValue("Name", ref _name, ref value); }
        }

        private string _company;
        public string Company
        {
            get { return _company; }
            set { SetValue("Company", ref _company, ref value); }
        }

        private string _serial;
        public string Serial
        {
            get { return _serial; }
            set { SetValue("Serial", ref _serial, ref value); }
        }

        private RegistrationInfo _registrationInfo;
        public RegistrationInfo RegistrationInfo
        {
            get { return _registrationInfo; }
            set { SetValue("RegistrationInfo", ref _registrationInfo, ref value); }
        }

        #endregion

        #region Commands

        public ValidateRegistrationCommand ValidateRegistrationCmd { get; set; }

        #endregion

        #region Constructor

        public RegistrationWindowViewModel()
        {
            ValidateRegistrationCmd = new ValidateRegistrationCommand(this);
            FirstLoad();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Reached through the validate command, which only runs once Name and Serial are
        /// non-empty.
        /// </summary>
        public void ValidateRegistrationInformation()
        {
            // RegisterUser validates and writes the details, and only on success is the
            // registration read back. That read still needs the EULA to be accepted already, so
            // RegistrationInfo can become null here even after a successful registration.
            if (RegistrationController.RegisterUser("{457A1758-3EED-4641-AE57-50F84D3DA5A2}", "Version 2", Name, Company, Serial))
            {
                RegistrationInfo = RegistrationController.SetRegistration("{457A1758-3EED-4641-AE57-50F84D3DA5A2}", "Version 2");
                MessageBox.Show("You have successfully registered your copy of Astronomy!", "Validation result", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else
            {
                MessageBox.Show("Sorry, but the information provided is not valid.", "Validation result", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        private void FirstLoad()
        {
            // Returns null when the EULA has not been accepted, leaving Name, Company and Serial
            // null. Otherwise any empty stored value becomes an empty string so the text boxes
            // never bind to null.
            RegistrationInfo = RegistrationController.SetRegistration("{457A1758-3EED-4641-AE57-50F84D3DA5A2}", "Version 2");
            if (RegistrationInfo != null)
            {
                Name = !string.IsNullOrEmpty(RegistrationInfo.Name) ? RegistrationInfo.Name : "";
                Company = !string.IsNullOrEmpty(RegistrationInfo.Company) ? RegistrationInfo.Company : "";
                Serial = !string.IsNullOrEmpty(RegistrationInfo.Serial) ? RegistrationInfo.Serial : "";
            }
        }

        #endregion


    }
}
