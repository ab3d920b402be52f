/*
 * Holds one installed update as bindable properties, each writing through the inherited SetValue
 * with its property name. The install date is kept twice, as display text and as a raw long. The
 * text fields other than InstalledOn and HotFixID start as "(none)", so a partly filled record
 * shows that placeholder instead of an empty value.
 */
namespace Prisarex.AstronomyV2.UI.Controls.Updates.Models
{
    using Prisarex.Extensions.MVVM.Models;

    public class UpdatesModel : ModelBase
    {
        #region Model Properties
        #region InstalledOn

        private string _installedOn;

        public string InstalledOn
        {
            get
            {
                return _installedOn;
            }

            set
            {
                SetValue("InstalledOn", ref _installedOn, ref value);
            }
        }
        #endregion

        #region InstalledOnRaw

        /// <summary>
        /// Nothing here keeps this value in step with InstalledOn, so whoever sets one must set the
        /// other.
        /// </summary>
        private long _installedOnRaw;

        public long InstalledOnRaw
        {
            get
            {
                return _installedOnRaw;
            }

            set
            {
                SetValue("InstalledOnRaw", ref _installedOnRaw, ref value);
            }
        }
        #endregion

        #region HotfixID
        /// <summary>
        /// This field has no initializer, so it stays null until set, unlike the "(none)" fields
        /// below.
        /// </summary>
        private string _hotFixID;

        public string HotFixID
        {
            get
            {
                return _hotFixID;
            }

            set
            {
                SetValue("HotFixID", ref _hotFixID, ref value);
            }
        }
        #endregion

        #region Description
        /// <summary>
        /// The placeholder stays only until a setter runs. Assigning null or empty text replaces it
        /// and is not turned back into "(none)".
        /// </summary>
        private string _description = "(none)";

        public string Description
        {
            get
            {
                return _description;
            }

            set
            {
                SetValue("Description", ref _description, ref value);
            }
        }
        #endregion
        #region DescriptionTooltip
        /// <summary>
        /// Set on its own and not derived from Description, though both start with the same
        /// placeholder.
        /// </summary>
        private string _descriptionTooltip = "(none)";

        public string DescriptionTooltip
        {
            get
            {
                return _descriptionTooltip;
            }

            set
            {
                SetValue("DescriptionTooltip", ref _descriptionTooltip, ref value);
            }
        }
        #endregion

        #region Caption
        private string _caption = "(none)";

        public string Caption
        {
            get
            {
                return _caption;
            }

            set
            {
                SetValue("Caption", ref _caption, ref value);
            }
        }
        #endregion
        #region CaptionTooltip
        private string _captionTooltip = "(none)";

        public string CaptionTooltip
        {
            get
            {
                return _captionTooltip;
            }

            set
            {
                SetValue("CaptionTooltip", ref _captionTooltip, ref value);
            }
        }
        #endregion

        #region InstalledBy
        private string _installedBy = "(none)";

        public string InstalledBy
        {
            get
            {
                return _installedBy;
            }

            set
            {
                SetValue("InstalledBy", ref _installedBy, ref value);
            }
        }
        #endregion
        #endregion
    }
}
