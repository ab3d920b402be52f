using System;
using System.Windows;
using System.Windows.Controls.Ribbon;
using Prisarex.AstronomyV2.UI.Controls.Base.Views;
using Prisarex.AstronomyV2.UI.Controls.Custom.Tabs.Views;

namespace Prisarex.AstronomyV2.UI.Controls.Custom.Tabs.Models
{
    /// <summary>
    /// Describes one ribbon tab: its content control and type, its ribbon toggle button, refresh
    /// settings and lifecycle callbacks.
    /// </summary>
    public class TabViewDispatcherItem
    {
        public string Title { get; set; }
        public string Header { get; set; }
        public ContentControlViewBase Control { get; set; }

        public string IconImagePath { get; set; } //image path for ribbon tabs
        public Style IconImageStyle { get; set; } //if no image path, then this style is for ribbon tab (font icon)
        public Type ControlType { get; set; }
        public bool RecordCountMatters { get; set; }
        public Action OnUpdateFailed { get; set; }
        public Action OnBuildCompleted { get; set; }
        public Action OnEndRemoteConnection { get; set; }
        public int RefreshInterval { get; set; }
        public TabViewHeader TabViewHeader { get; set; }
        public string TabToolTipTitle { get; set; }
        public string TabToolTipDescription { get; set; }
        public bool IsTabMandatory { get; set; }
        
        /// <summary>
        /// This is the same button instance placed in the ribbon, so state set here shows in the
        /// ribbon.
        /// </summary>
        public RibbonToggleButton ToggleButton { get; set; } //the actual button that is being held in the ribbon's SmallItems property
        public Enums.ViewGroup ViewGroup { get; set; }
        
        public int Ordinal { get; set; } //the ordinal position of tab in panel
        public Enums.TabViews View { get; set; }
        
        public bool IsLogged { get; set; }
    }
}
