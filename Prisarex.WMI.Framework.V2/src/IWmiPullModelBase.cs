using System.Management;

namespace Prisarex.WMI.Framework.V2;

/// <summary>
/// Interface for <see cref="WmiPullModelBase{TData,TDataModel}"/>
/// </summary>
/// <typeparam name="TData">Simple model</typeparam>
public interface IWmiPullModelBase<TData>: IWmiModelBase<TData>
{
	/// <summary>
	/// Management searcher class.
	/// </summary>
	ManagementObjectSearcher Searcher { get; }

	/// <summary>
	/// Executes the query to populate results.
	/// </summary>
	void Pull();

	/// <summary>
	/// Basic refresh.
	/// </summary>
	void Refresh();
}
