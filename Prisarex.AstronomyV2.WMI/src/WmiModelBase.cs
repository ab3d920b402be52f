using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Management;

namespace Prisarex.AstronomyV2.WMI
{
    public abstract class WmiModelBase<TData, TConfig> : IDisposable where TData : new() where TConfig : new()
    {
        private readonly Component _component = new Component();
        private bool _disposed;

        #region properties

        /// <summary>
        /// The WMI Class
        /// </summary>
        protected string WmiClass { get; set; }

        /// <summary>
        /// Object fitness to test results against for
        /// matching conditions
        /// </summary>
        public TConfig Config { get; set; }

        /// <summary>
        /// Status store for objects gathered during
        /// WMI Queries
        /// </summary>
        public List<TData> Data { get; set; }

        /// <summary>
        /// ManagementObject searcher
        /// </summary>
        protected ManagementObjectSearcher Searcher { get; set; }

        /// <summary>
        /// The WMI Query
        /// </summary>
        protected string Query { get; set; }

        #endregion

        /// <summary>
        /// Refreshes the data.
        /// </summary>
        public abstract void Refresh();

        /// <summary>
        /// Updates the query.
        /// </summary>
        public virtual void UpdateQuery()
        {
            if (Config != null)
            {
                Query = GeneralOperation.BuildWMIQueryFromConfig(Config, WmiClass);
            }

            // Update Searcher
            Searcher.Query = new WqlObjectQuery(Query);
        }

        #region dispose

        public virtual void Dispose()
        {
            Dispose(true);
            // The finalizer is skipped because cleanup has already run.
            GC.SuppressFinalize(this);
        }

        public virtual void Dispose(bool disposing)
        {
            // Once disposal has completed, further calls do nothing.
            if (_disposed == false)
            {
                if (disposing)
                {
                    _component.Dispose();
                }

                Config = default(TConfig);
                // These lines run on both the Dispose and finalizer paths, so Searcher and Data
                // must be set by then. Afterwards Data is null.
                Searcher.Dispose();
                Data.Clear();
                Data = null;

                _disposed = true;
            }
        }

        ~WmiModelBase()
        {
            Dispose(false);
        }

        #endregion
    }
}
