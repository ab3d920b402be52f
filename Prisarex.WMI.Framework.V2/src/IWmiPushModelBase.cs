using System;

namespace Prisarex.WMI.Framework.V2;

/// <summary>
/// Push models must call CreateWatcher before Start; until then Start and Stop do nothing.
/// </summary>
public interface IWmiPushModelBase<TData> : IWmiModelBase<TData>
{
	/// <summary>
	/// Method to create watchers and set event handlers.
	/// </summary>
	/// <param name="getMatchFunc">A function that is supplied a TData model.
	/// This function must find a match in <see cref="IWmiModelBase{TData}.Results"/>
	/// and return the match otherwise return null.</param>
	void CreateWatcher(Func<TData, TData> getMatchFunc);

	/// <summary>
	/// Start the WMI connections to begin processing.
	/// </summary>
	void Start();

	/// <summary>
	/// Stop the WMI connections
	/// </summary>
	void Stop();
}
