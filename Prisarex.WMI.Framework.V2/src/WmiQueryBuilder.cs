using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Prisarex.Extensions.V2;

namespace Prisarex.WMI.Framework.V2;

/// <summary>
/// Helper object that manages restrictions on the WMI properties retrieved from WMI class calls.
/// </summary>
/// <typeparam name="T">Model</typeparam>
public class WmiQueryBuilder<T> : IWmiQueryBuilder<T>
{
	/// <summary>
	/// Target WMI class, used in the FROM clause or in the ISA test of a push query.
	/// </summary>
	private readonly string _wmiClass;
	private readonly bool _isPushQuery;
	/// <summary>
	/// Seconds for WITHIN in push queries; zero makes BuildPushQuery throw.
	/// </summary>
	private int _pollingInterval;

	/// <summary>
	/// List of <see cref="IWmiQueryItem"/>s.
	/// </summary>
	public IList<IWmiQueryItem> Properties { get; }

	/// <summary>
	/// List of free form clauses for the SELECT statement.
	/// </summary>
	public IList<string> Clauses { get; }

	/// <summary>
	/// Query statement
	/// </summary>
	public string Query { get; private set; }

	/// <summary>
	/// Constructor that prepares a query builder for building a WMI query.
	/// </summary>
	/// <param name="wmiClass">The class from which to build the query.</param>
	/// <param name="isPushQuery">Determines if the class is to be used for
	/// notifications, which changes the query structure.</param>
	/// <param name="interval">Only used when <paramref name="isPushQuery"/> is true.
	/// Determines the polling interval for notifications.</param>
	public WmiQueryBuilder(
		string wmiClass,
		bool isPushQuery = false,
		int interval = 0)
	{
		_wmiClass = wmiClass;
		_isPushQuery = isPushQuery;
		_pollingInterval = interval;
		Properties = new List<IWmiQueryItem>();
		Clauses = new List<string>();
	}

	/// <summary>
	/// Add a property that will be used in the query.
	/// This should be used for properties that will serve as preconfigured properties
	/// that can be easily toggled.
	/// </summary>
	/// <typeparam name="TProperty">Model property to map.</typeparam>
	/// <param name="mapPropertyExpression">Expression mapping.</param>
	/// <param name="wmiProperty">Literal string of the WMI propert; when omitted, the model property name.</param>
	public IWmiQueryBuilder<T> AddProperty<TProperty>(
		Expression<Func<T, TProperty>> mapPropertyExpression,
		string wmiProperty = null)
	{
		var prop = ModelExtensions.GetPropertyName(mapPropertyExpression);

		Properties.Add(new WmiQueryItem(
			prop,
			wmiProperty ?? prop));

		return this;
	}

	/// <summary>
	/// Add a valid clause directly based on the WMI appropriate writing.
	/// Clauses must be valid for the WMI class and clauses are built 
	/// in the order they are added.
	/// </summary>
	/// <param name="clause">Write value for a WMI clause.</param>
	/// <see href="https://learn.microsoft.com/en-us/windows/win32/wmisdk/querying"/>
	public IWmiQueryBuilder<T> AddClause(string clause)
	{
		Clauses.Add(clause);

		return this;
	}

	/// <summary>
	/// Build the query.
	/// </summary>
	/// <returns>Valid query string.</returns>
	public string Build()
	{
		// The built string is also kept in Query so callers can read the last query built.
		Query = !_isPushQuery
			? BuildPullQuery()
			: BuildPushQuery();

		return Query;
	}

	/// <inheritdoc/>
	public void Update<TConfig>(TConfig config, int interval = 2)
	{
		// The interval is changed even for pull builders, where it has no effect on the query.
		_pollingInterval = interval;
		// Every readable config property is read, so a getter that throws fails the whole update.
		var nPropList = config.GetType()
			.GetProperties()
			.Where(p => p.CanRead)
			.ToDictionary(p => p.Name,
				p => p.GetValue(config, null));

		for(var i = 0; i < nPropList.Count; i++)
		{
			var pair = nPropList.ElementAt(i);

			// Config values are converted to bool; a value that cannot convert throws and stops
			// the update before Build.
			Properties
				.Where(p => p.PropertyName.Equals(pair.Key))
				.Apply(q => q.IsActive = Convert.ToBoolean(pair.Value));
		}
		
		Build();
	}

	/// <summary>
	/// Build a PULL based query.
	/// </summary>
	private string BuildPullQuery()
	{
		var q = "SELECT ";
		var selected = Properties
			.Where(p => p.IsActive)
			.ToArray();

		foreach (var p in selected)
		{
			q += p.WmiPropertyName;

			// Comparison is by item reference, so the same item added twice would drop a
			// separator. With no active items the result is "SELECT  FROM X".
			if (!p.Equals(selected.Last()))
				q += ", ";
		}

		q += " FROM " + _wmiClass;

		if (Clauses.Any())
			q += " WHERE";

		foreach (var c in Clauses)
		{
			q += " (" + c + ")";

			// Clauses compare by string value, so a duplicate of the last clause also skips its
			// AND. Two clauses a, b give "WHERE (a) AND (b)".
			if (!c.Equals(Clauses.Last()))
				q += " AND";
		}

		return q;
	}

	/// <summary>
	/// Build a PUSH based query.
	/// </summary>
	/// <exception cref="Exception">Thrown when no interval is set.</exception>
	private string BuildPushQuery()
	{
		if (_pollingInterval == 0)
			throw new Exception("When using Push queries a polling interval must be set.");

		// Push queries ignore Properties and Clauses; an interval of 5 and class Win32_Service
		// gives "SELECT * FROM __InstanceOperationEvent WITHIN 5 WHERE TargetInstance ISA
		// 'Win32_Service'".
		return $"SELECT * " +
			$"FROM __InstanceOperationEvent " +
			$"WITHIN {_pollingInterval} " +
			$"WHERE TargetInstance ISA '{_wmiClass}'";
	}
}
