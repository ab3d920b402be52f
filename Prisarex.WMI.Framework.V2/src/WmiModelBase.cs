/*
 * Base for models that map WMI objects onto new TDataModel instances, exposed as TData. GetResult
 * maps either every property the object carries or only the builder's active query items. Each
 * active item copies its WmiPropertyName value onto its PropertyName. The generic Update hands a
 * non-null config to the query builder before calling the derived Update with the same interval.
 */
using System.Management;

using JetBrains.Annotations;

namespace Prisarex.WMI.Framework.V2;

[PublicAPI]
public abstract class WmiModelBase<TData, TDataModel> : IWmiModelBase<TData> where TDataModel : TData, new()
{
	private bool _disposed;

	protected WmiModelBase()
	{
		Results = [];
	}

	public TData[] Results { get; set; }
	public string WmiClass { get; set; } = null!;
	public string Id { get; set; } = null!;
	public IWmiQueryBuilder<TData> QueryBuilder { get; set; } = null!;

	public virtual void Update<TConfig>(TConfig? config = default, int interval = 2)
	{
		// A null config skips the builder and only refreshes with the given interval.
		if (config is not null) QueryBuilder.Update(config, interval);
		Update(interval);
	}

	public abstract void Update(int interval = 2);

	public virtual TData? Get(ManagementBaseObject obj)
	{
		return GetResult(obj);
	}

	internal TDataModel GetResult(ManagementBaseObject obj)
	{
		var tDataModel = new TDataModel();

		// Without a query builder (a model that sets its own query, such as ASSOCIATORS OF), each
		// property the object carries maps onto the model property of the same name.
		if (QueryBuilder is null)
		{
			foreach (PropertyData p in obj.Properties) PropertyOperation.ProcessWmiProperty(tDataModel, p.Value, p.Name);
			return tDataModel;
		}

		// Inactive items are skipped, so their model properties keep the values the parameterless
		// constructor gave them.
		IWmiQueryItem[] properties =
		[
			.. QueryBuilder.Properties.Where(x => x.IsActive)
		];

		foreach (IWmiQueryItem item in properties)
		{
			var unknownValue = obj.GetPropertyValue(item.WmiPropertyName);
			PropertyOperation.ProcessWmiProperty(tDataModel, unknownValue, item.PropertyName);
		}

		return tDataModel;
	}

	#region IDisposable Logic

	public virtual void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}

	public virtual void Dispose(bool disposing)
	{
		if (_disposed) return;

		// Results is cleared only on explicit disposal, not when the finalizer calls
		// Dispose(false).
		if (disposing) Results = null!;

		_disposed = true;
	}

	~WmiModelBase()
	{
		Dispose(false);
	}

	#endregion
}
