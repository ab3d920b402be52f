// Stand-in for System.Management's queries, searcher and result collection: runs WQL on held instances.
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace System.Management;

public abstract class ManagementQuery
{
	public virtual string QueryString { get; set; }
}

public class ObjectQuery : ManagementQuery
{
	public ObjectQuery() { }
	public ObjectQuery(string query) => QueryString = query;
}

public class WqlObjectQuery : ObjectQuery
{
	public WqlObjectQuery() { }
	public WqlObjectQuery(string query) : base(query) { }
}

public class EventQuery : ManagementQuery
{
	public EventQuery() { }
	public EventQuery(string query) => QueryString = query;
}

public class WqlEventQuery : EventQuery
{
	public WqlEventQuery() { }
	public WqlEventQuery(string query) : base(query) { }
}

public class ManagementObjectSearcher : Component
{
	public ManagementObjectSearcher(ManagementScope scope, ObjectQuery query) : this(scope, query, null) { }

	public ManagementObjectSearcher(ManagementScope scope, ObjectQuery query, EnumerationOptions options)
	{
		Scope = scope;
		Query = query;
		Options = options ?? new EnumerationOptions();
	}

	public ManagementScope Scope { get; set; }
	public ObjectQuery Query { get; set; }
	public EnumerationOptions Options { get; set; }

	/// <summary>Runs the query now; the collection holds copies of the matching instances.</summary>
	public ManagementObjectCollection Get()
	{
		var results = Wql.Run(Scope.Held, Query?.QueryString);
		foreach (ManagementObject o in results) o.Scope = Scope;
		return new ManagementObjectCollection(results);
	}
}

public class ManagementObjectCollection : ICollection, IDisposable
{
	private readonly List<ManagementBaseObject> _items;
	internal ManagementObjectCollection(List<ManagementBaseObject> items) => _items = items;

	public int Count => _items.Count;
	public bool IsSynchronized => false;
	public object SyncRoot => this;
	public void CopyTo(Array array, int index) => ((ICollection)_items).CopyTo(array, index);
	public ManagementObjectEnumerator GetEnumerator() => new(_items);
	IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	public void Dispose() { }

	public class ManagementObjectEnumerator : IEnumerator, IDisposable
	{
		private readonly List<ManagementBaseObject> _items;
		private int _index = -1;
		internal ManagementObjectEnumerator(List<ManagementBaseObject> items) => _items = items;
		public ManagementBaseObject Current => _items[_index];
		object IEnumerator.Current => Current;
		public bool MoveNext() => ++_index < _items.Count;
		public void Reset() => _index = -1;
		public void Dispose() { }
	}
}
