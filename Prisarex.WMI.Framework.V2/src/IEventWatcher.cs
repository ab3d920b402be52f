namespace Prisarex.WMI.Framework.V2;

/// <summary>
/// Contract for watchers whose polling interval and query can be replaced after creation.
/// </summary>
public interface IEventWatcher
{
    /// <summary>
    /// Manual polling interval.
    /// </summary>
    int Interval { get; }

    /// <summary>
    /// Update the interval
    /// </summary>
    /// <param name="interval"></param>
    void UpdateInterval(int interval);

    /// <summary>
    /// Updates the watcher query
    /// </summary>
    /// <param name="query"></param>
    void UpdateQuery(string query);
}
