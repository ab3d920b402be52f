using Prisarex.Models.V2.Events;
using Prisarex.WMI.Framework.V2;

namespace Prisarex.WMI.V2.Events;

/// <summary>
/// Interface for <see cref="EventInfoProvider"/>
/// </summary>
public interface IEventInfoProvider : IWmiPullModelBase<IEventInfo>
{
    /// <summary>
    /// Sets the query to the Application, Security and System log entries between the two dates
    /// and pulls them.
    /// </summary>
    void UpdateQuery(DateTime startDate, DateTime endDate);
}
