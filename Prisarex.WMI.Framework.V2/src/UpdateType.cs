namespace Prisarex.WMI.Framework.V2;

/// <summary>
/// How <see cref="WmiPullModelBase{TData,TDataModel}.Update(UpdateType)"/> updates a model.
/// </summary>
public enum UpdateType
{
	/// <summary>Set the query and pull the results at once.</summary>
	Pull
}
