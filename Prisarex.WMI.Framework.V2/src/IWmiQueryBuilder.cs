using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Prisarex.WMI.Framework.V2;

/// <summary>
/// Interface for <see cref="WmiQueryBuilder{T}"/>
/// </summary>
/// <typeparam name="T">Model</typeparam>
public interface IWmiQueryBuilder<T>
{
	/// <summary>
	/// List of <see cref="IWmiQueryItem"/>s.
	/// </summary>
	IList<IWmiQueryItem> Properties { get; }

	/// <summary>
	/// List of free form clauses for the SELECT statement.
	/// </summary>
	IList<string> Clauses { get; }

	/// <summary>
	/// Query statement
	/// </summary>
	string Query { get; }

	/// <summary>
	/// Add a property that will be used in the query.
	/// This should be used for properties that will serve as preconfigured properties
	/// that can be easily toggled.
	/// </summary>
	/// <typeparam name="TProperty">Model property to map.</typeparam>
	/// <param name="mapPropertyExpression">Expression mapping.</param>
	/// <param name="wmiProperty">Literal string of the WMI propert; when omitted, the model property name.</param>
	IWmiQueryBuilder<T> AddProperty<TProperty>(
		Expression<Func<T, TProperty>> mapPropertyExpression,
		string wmiProperty = null);

	/// <summary>
	/// Add a valid clause directly based on the WMI appropriate writing.
	/// Clauses must be valid for the WMI class and clauses are built 
	/// in the order they are added.
	/// </summary>
	/// <param name="clause">Write value for a WMI clause.</param>
	/// <see href="https://learn.microsoft.com/en-us/windows/win32/wmisdk/querying"/>
	IWmiQueryBuilder<T> AddClause(string clause);

	/// <summary>
	/// Build the query.
	/// </summary>
	/// <returns>Valid query string.</returns>
	string Build();

	/// <summary>
	/// Rebuild the query.
	/// </summary>
	/// <typeparam name="TConfig">Config model.</typeparam>
	/// <param name="config">Config where there are 1:1 matches on a model's
	/// property names and <see cref="Properties"/> PropertyName.</param>
	/// <param name="interval">Only used for push model. Adjusts the WITHIN
	/// query parameter.</param>
	void Update<TConfig>(TConfig config, int interval = 2);
}
