using System;
using System.Management;

namespace Prisarex.WMI.Framework.V2;

/// <summary>
/// Interface for <see cref="WmiModelBase{TData,TDataModel}"/>
/// </summary>
/// <typeparam name="TData">Simple model</typeparam>
public interface IWmiModelBase<TData>: IDisposable
{
	/// <summary>
	/// Results that were retrieved from the WMI query.
	/// </summary>
	TData[] Results { get; set; }

	/// <summary>
	/// WMI class for building queries.
	/// </summary>
	string WmiClass { get; set; }

	/// <summary>
	/// Top level WMI identifier (like the caption or name) from WMI
	/// to serve as a standard lookup across other WMI class instances.
	/// </summary>
	string Id { get; set; }

	/// <summary>
	/// Query helper object to build WMI queries.
	/// </summary>
	IWmiQueryBuilder<TData> QueryBuilder { get; set; }

	/// <summary>
	/// Update the WMI connections with the latest set query builder object
	/// and adjust the watcher polling interval.
	/// </summary>
	/// <param name="interval">A seconds field for the polling
	/// interval (WITHIN # in WQL). Required to be > 0 for
	/// watcher queries.</param>
	void Update(int interval = 2);

	/// <summary>
	/// Protoype Update() that sets the WQL search, most likely
	/// for pull queries.
	/// </summary>
	/// <param name="config">A model that contains of the same properties
	/// that are mapped in the query builder.</param>
	/// <param name="interval">A seconds field for the polling
	/// interval (WITHIN # in WQL). Required to be > 0 for
	/// watcher queries.</param>
	public void Update<TConfig>(
		TConfig config = default,
		int interval = 2);

	/// <summary>
	/// Transformation method for the WMI construct to TModel.
	/// Uses name mapping to construct a new instance and utilizes
	/// reflection to ascertain any required type conversions.
	/// </summary>
	/// <param name="obj">ManagementObject</param>
	/// <returns>Simple <typeparamref name="TData"/> model object.</returns>
	TData Get(ManagementBaseObject obj);
}
