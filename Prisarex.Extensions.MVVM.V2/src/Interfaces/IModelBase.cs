#region

using System;
using System.ComponentModel;

#endregion

namespace Prisarex.Extensions.MVVM.V2.Interfaces;

/// <summary>
/// IModelBase Interface.
/// </summary>
public interface IModelBase : INotify, INotifyPropertyChanged, ISubscribe
{
    #region --- Backing Properties (IModelBase) ---
    /// <summary>
    /// Gets the Unique Identifier.
    /// </summary>
    /// <value>The Identifier.</value>
    Guid Identifier { get; }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is active.
    /// </summary>
    /// <value><c>true</c> if this instance is active; otherwise, <c>false</c>.</value>
    bool IsActive { get; set; }
    #endregion
}
