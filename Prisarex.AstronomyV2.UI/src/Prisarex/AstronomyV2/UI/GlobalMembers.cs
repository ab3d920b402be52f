/*
 * Holds application-wide settings and session state in one bindable object. The temp folder paths
 * are fixed at construction, and the display settings start with defaults there. Only units,
 * graphics quality, decimal places, the maximum before the decimal point and the mask flag raise
 * change notifications through SetValue. The other properties are plain auto-properties that other
 * code fills in and reads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Prisarex.AstronomyV2.UI.Controls.Custom.Tabs.Views;
using Prisarex.AstronomyV2.UI.Controls.Custom.ThreadQueue.Controllers;
using Prisarex.AstronomyV2.UI.Controls.Main.Models;
using Prisarex.AstronomyV2.UI.Controls.Main.ViewModels;
using Prisarex.AstronomyV2.UI.Enums;
using Prisarex.Extensions.MVVM.Models;

namespace Prisarex.AstronomyV2.UI
{
    public class GlobalMembers : ModelBase
    {
        #region Fields
        
        /// <summary>
        /// Read-only and set once in the constructor; the image folder is a subfolder of this one.
        /// </summary>
        private readonly string _profileTempPath;
        private readonly string _tempImagePath;
        private Units _memUnits;
        private GraphicsQuality _graphicsQuality;
        private int _floatingPoint;
        private double _maxBeforeDecimal;
        private bool _showMask;

        #endregion
        #region Properties
        public String ProfileTempPath => _profileTempPath;
        public String TempImagePath => _tempImagePath;
        /// <summary>
        /// These auto-properties raise no change notification, so bindings to them will not refresh
        /// when they are reassigned.
        /// </summary>
        public ThreadQueueManager ThreadQueueManager { get; set; }
        public TabViewDispatcher TabViewDispatcher{ get; set; }
        public Guid SessionGuid{ get; set; }
        public Boolean AdminAccessToFS{ get; set; }
        public List<ConnectionTestViewModel> ConnectivityTests{ get; set; }
        public String ClientUsername{ get; set; }
        public Boolean IsLocalMachine{ get; set; }
        public String PreferredMachineName{ get; set; }
        public String PreferredMachineIP{ get; set; }
        public String RemoteIP{ get; set; }
        public Int32 LogicalProcessorCount{ get; set; }
        public Int32 NumberOfProcesses{ get; set; }
        public Int32 TotalHandles{ get; set; }
        public Int32 TotalThreads{ get; set; }
        public Int64 PingTime{get; set; }
        public Units MemUnits
        {
            get => _memUnits;
            set => SetValue(nameof(MemUnits), ref _memUnits, ref value);
        }

        public GraphicsQuality GraphicsQuality
        {
            get => _graphicsQuality;
            set => SetValue(nameof(GraphicsQuality), ref _graphicsQuality, ref value);
        }
        public Int32 FloatingPoint
        {
            get => _floatingPoint;
            set => SetValue(nameof(FloatingPoint), ref _floatingPoint, ref value);
        }
        public Double MaxBeforeDecimal
        {
            get => _maxBeforeDecimal;
            set => SetValue(nameof(MaxBeforeDecimal), ref _maxBeforeDecimal, ref value);
        }

        public Boolean ShowMask
        {
            get => _showMask;
            set => SetValue(nameof(ShowMask), ref _showMask, ref value);
        }

        #endregion

        #region Constructor
        /// <summary>
        /// Defaults are written straight to the fields, so no notification is raised for them,
        /// except ShowMask, which goes through its property setter. For example, FloatingPoint
        /// starts at 2 and MaxBeforeDecimal at 100.0.
        /// </summary>
        public GlobalMembers()
        {
            // The folder is built under the user's temp path with an "AstronomyV2" segment, and
            // ImageAssets is nested beneath it.
            _profileTempPath    = Path.GetTempPath() + "\\AstronomyV2";
            _tempImagePath      = _profileTempPath + "\\ImageAssets";
            _memUnits           = Units.InKb;
            _graphicsQuality    = GraphicsQuality.Medium;
            _floatingPoint      = 2;
            _maxBeforeDecimal   = 100.0;
            ShowMask            = false;
        }
        #endregion
    }
}
