// Stand-in for the platform's Welririx.Core.Business: table-mapped business components on
// PostgreSQL; see README.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Welririx.Core.Data;

namespace Welririx.Core.Business
{
	/// <summary>Names the column that a component property maps to (for a component-typed
	/// property, the column that holds that component's key).</summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class ColumnAttribute : Attribute
	{
		public ColumnAttribute(string name) { Name = name.ToLowerInvariant(); }
		public string Name { get; private set; }
	}

	public abstract class Component
	{
		internal DataProvider Provider;

		public DataProvider GetProvider() { return Provider; }

		internal Result Query(string sql, IDictionary<string, object> parameters, out DataRowCollection rows)
		{
			DataSet data = null;
			Result result = DataServices.ExecSQL(Provider, sql, parameters, ref data);
			rows = result.IsSuccess && data.Tables.Count > 0 ? data.Tables[0].Rows : null;
			return result;
		}
	}

	public interface IBusinessComponent
	{
		bool ProcessCollectionsRecursively { get; set; }
		DataProvider GetProvider();
		Result BeginTransaction();
		Result CommitTransaction();
		Result RollBackTransaction();
		Result Clear();
		Result Load();
		Result LoadByKey();
		Result Add();
		Result Update();
		Result Delete();
	}

	/// <summary>A row of one table: values by column, component-typed properties loaded by the
	/// key they hold, child collections written with the parent when ProcessCollectionsRecursively.</summary>
	public abstract class BusinessComponent : Component, IBusinessComponent
	{
		internal readonly Hashtable Values = new Hashtable();
		readonly Dictionary<string, BusinessComponent> references = new Dictionary<string, BusinessComponent>();
		readonly Dictionary<string, ComponentCollection> children = new Dictionary<string, ComponentCollection>();

		protected internal abstract string Table { get; }
		protected internal abstract string KeyColumn { get; }
		/// <summary>The properties that Load() finds a row by, those of them that are set.</summary>
		protected virtual string[] LoadFields { get { return new string[0]; } }
		/// <summary>What AddUnique compares; the key by default.</summary>
		protected internal virtual object UniqueKey { get { return KeyValue; } }
		internal object KeyValue
		{
			get { return Values[KeyColumn.ToLowerInvariant()]; }
			set { Values[KeyColumn.ToLowerInvariant()] = value; }
		}

		public bool ProcessCollectionsRecursively { get; set; }

		public Result BeginTransaction() { return Provider.BeginTransaction(); }
		public Result CommitTransaction() { return Provider.CommitTransaction(); }
		public Result RollBackTransaction() { return Provider.RollBackTransaction(); }

		internal string ColumnOf(string property)
		{
			PropertyInfo info = GetType().GetProperty(property);
			ColumnAttribute column = info == null ? null : (ColumnAttribute)Attribute.GetCustomAttribute(info, typeof(ColumnAttribute));
			if (column == null)
				throw new ArgumentException(GetType().Name + " has no field " + property);
			return column.Name;
		}

		protected T Get<T>([CallerMemberName] string property = null)
		{
			object value = Values[ColumnOf(property)];
			if (value == null || value is DBNull)
				return default(T);
			return (T)Convert.ChangeType(value, Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T));
		}

		protected void Set(object value, [CallerMemberName] string property = null)
		{
			Values[ColumnOf(property)] = value;
		}

		/// <summary>The component that the property's column refers to, loaded by that key on first use.</summary>
		protected T Reference<T>([CallerMemberName] string property = null) where T : BusinessComponent, new()
		{
			BusinessComponent reference;
			if (!references.TryGetValue(property, out reference))
			{
				reference = new T { Provider = Provider };
				references[property] = reference;
				object key = Values[ColumnOf(property)];
				if (key != null && !(key is DBNull))
				{
					reference.KeyValue = key;
					reference.LoadByKey();
				}
			}
			return (T)reference;
		}

		/// <summary>The child collection, read on first use when this row is on file.</summary>
		protected T Children<T>([CallerMemberName] string property = null) where T : ComponentCollection, new()
		{
			ComponentCollection collection;
			if (!children.TryGetValue(property, out collection))
			{
				collection = new T { Provider = Provider, Parent = this };
				children[property] = collection;
				if (KeyValue != null)
					collection.Load();
			}
			return (T)collection;
		}

		public Result Clear()
		{
			Values.Clear();
			references.Clear();
			children.Clear();
			return Result.Success;
		}

		internal Result Fill(string where, IDictionary<string, object> parameters)
		{
			DataRowCollection rows;
			Result result = Query("select * from " + Table + " where " + where + " limit 1", parameters, out rows);
			if (result.IsSuccess)
			{
				if (rows.Count == 0)
					return Result.NoDataFound;
				Clear();
				FillFrom(rows[0]);
			}
			return result;
		}

		internal void FillFrom(DataRow row)
		{
			foreach (DataColumn column in row.Table.Columns)
				Values[column.ColumnName.ToLowerInvariant()] = row[column] is DBNull ? null : row[column];
		}

		public Result LoadByKey()
		{
			return Fill(KeyColumn + " = @key", new Dictionary<string, object> { { "key", KeyValue } });
		}

		public Result Load()
		{
			Dictionary<string, object> parameters = new Dictionary<string, object>();
			foreach (string field in LoadFields)
			{
				object value = Values[ColumnOf(field)];
				if (value != null)
					parameters[ColumnOf(field)] = value;
			}
			if (parameters.Count == 0)
				return Result.NoDataFound;
			return Fill(string.Join(" and ", parameters.Keys.Select(c => c + " = @" + c)), parameters);
		}

		/// <summary>SQL for a condition on a field path relative to this component: a path
		/// through a component-typed property becomes a sub-select on that component's table.</summary>
		internal string Condition(string path, ComparisonOperator op, string parameter)
		{
			int dot = path.IndexOf('.');
			string head = dot < 0 ? path : path.Substring(0, dot);
			string column = ColumnOf(head);
			if (dot < 0)
				return op == ComparisonOperator.StartsWith ? "cast(" + column + " as text) ilike @" + parameter : column + " = @" + parameter;
			BusinessComponent reference = (BusinessComponent)GetType().GetProperty(head).GetValue(this);
			return column + " in (select " + reference.KeyColumn + " from " + reference.Table + " where "
				+ reference.Condition(path.Substring(dot + 1), op, parameter) + ")";
		}

		/// <summary>Sets each reference's key column; a reference found by its LoadFields is read
		/// again, so the code typed on a page finds its key.</summary>
		Result ResolveReferences()
		{
			foreach (KeyValuePair<string, BusinessComponent> pair in references)
			{
				BusinessComponent reference = pair.Value;
				if (reference.LoadFields.Any(f => reference.Values[reference.ColumnOf(f)] != null))
				{
					Result found = reference.Load();
					if (found.HasFailed)
						return found;
					if (found.IsNoDataFound)
						return new Result(6012, ResultSeverity.Error, pair.Key + " is not on file.", null);
				}
				Values[ColumnOf(pair.Key)] = reference.KeyValue;
			}
			return Result.Success;
		}

		/// <summary>The columns that Add and Update write: every value held but the key.</summary>
		List<string> WrittenColumns()
		{
			return Values.Keys.Cast<string>().Where(c => c != KeyColumn.ToLowerInvariant()).ToList();
		}

		public Result Add()
		{
			Result result = ResolveReferences();
			if (result.HasFailed)
				return result;
			List<string> columns = WrittenColumns();
			DataRowCollection rows;
			result = Query("insert into " + Table + " (" + string.Join(", ", columns) + ") values ("
				+ string.Join(", ", columns.Select(c => "@" + c)) + ") returning " + KeyColumn,
				columns.ToDictionary(c => c, c => Values[c]), out rows);
			if (result.IsSuccess)
			{
				KeyValue = rows[0][0];
				if (ProcessCollectionsRecursively)
					result = WriteChildren(true);
			}
			return result;
		}

		public Result Update()
		{
			Result result = ResolveReferences();
			if (result.HasFailed)
				return result;
			List<string> columns = WrittenColumns();
			Dictionary<string, object> parameters = columns.ToDictionary(c => c, c => Values[c]);
			parameters["key"] = KeyValue;
			DataRowCollection rows;
			result = Query("update " + Table + " set " + string.Join(", ", columns.Select(c => c + " = @" + c))
				+ " where " + KeyColumn + " = @key returning " + KeyColumn, parameters, out rows);
			if (result.IsSuccess && rows.Count == 0)
				result = Result.NoDataFound;
			if (result.IsSuccess && ProcessCollectionsRecursively)
				result = WriteChildren(false);
			return result;
		}

		public Result Delete()
		{
			DataRowCollection rows;
			return Query("delete from " + Table + " where " + KeyColumn + " = @key",
				new Dictionary<string, object> { { "key", KeyValue } }, out rows);
		}

		/// <summary>Deletes the rows removed from the child collections and adds the new ones (all of
		/// them when the parent itself is new).</summary>
		Result WriteChildren(bool parentAdded)
		{
			Result result = Result.Success;
			foreach (ComponentCollection collection in children.Values)
			{
				foreach (BusinessComponent removed in collection.Removed)
					if (removed.KeyValue != null && (result = removed.Delete()).HasFailed)
						return result;
				collection.Removed.Clear();
				foreach (BusinessComponent child in collection)
				{
					if (child.KeyValue != null && !parentAdded)
						continue;
					child.Values[collection.ParentColumn] = KeyValue;
					child.Provider = Provider;
					if ((result = child.Add()).HasFailed)
						return result;
				}
			}
			return result;
		}
	}

	public interface IComponentCollection : IEnumerable
	{
		int Count { get; }
		Result Load();
		Result Load(DBOperativeCollection conditions);
		Result AddUnique(IBusinessComponent component);
		Result Remove(IBusinessComponent component);
		Result Clear();
	}

	/// <summary>Rows of one component type: the children of a parent, or those that conditions find.</summary>
	public abstract class ComponentCollection : Component, IComponentCollection
	{
		readonly List<BusinessComponent> items = new List<BusinessComponent>();
		internal readonly List<BusinessComponent> Removed = new List<BusinessComponent>();
		readonly Type itemType;
		internal BusinessComponent Parent;
		internal readonly string ParentColumn;

		protected ComponentCollection(Type itemType, string parentColumn)
		{
			this.itemType = itemType;
			ParentColumn = parentColumn == null ? null : parentColumn.ToLowerInvariant();
		}

		public int Count { get { return items.Count; } }
		public IEnumerator GetEnumerator() { return items.GetEnumerator(); }

		BusinessComponent NewItem()
		{
			BusinessComponent item = (BusinessComponent)Activator.CreateInstance(itemType);
			item.Provider = Provider;
			return item;
		}

		public Result Load()
		{
			return Fill(ParentColumn + " = @parent", new Dictionary<string, object> { { "parent", Parent.KeyValue } });
		}

		public Result Load(DBOperativeCollection conditions)
		{
			BusinessComponent prototype = NewItem();
			Dictionary<string, object> parameters = new Dictionary<string, object>();
			List<string> where = new List<string> { "true" };
			foreach (IDOperativeByCommonID condition in conditions)
			{
				string name = "p" + parameters.Count;
				string path = condition.CommonId.Substring(condition.CommonId.IndexOf('.') + 1);
				where.Add(prototype.Condition(path, condition.Operator, name));
				parameters[name] = condition.Operator == ComparisonOperator.StartsWith ? condition.Value + "%" : condition.Value;
			}
			return Fill(string.Join(" and ", where), parameters);
		}

		Result Fill(string where, Dictionary<string, object> parameters)
		{
			BusinessComponent prototype = NewItem();
			DataRowCollection rows;
			Result result = Query("select * from " + prototype.Table + " where " + where + " order by " + prototype.KeyColumn, parameters, out rows);
			if (result.IsSuccess)
			{
				items.Clear();
				Removed.Clear();
				foreach (DataRow row in rows)
				{
					BusinessComponent item = NewItem();
					item.FillFrom(row);
					items.Add(item);
				}
				if (items.Count == 0)
					result = Result.NoDataFound;
			}
			return result;
		}

		public Result AddUnique(IBusinessComponent component)
		{
			BusinessComponent item = (BusinessComponent)component;
			if (!items.Any(i => Equals(i.UniqueKey, item.UniqueKey)))
				items.Add(item);
			return Result.Success;
		}

		public Result Remove(IBusinessComponent component)
		{
			if (items.Remove((BusinessComponent)component))
				Removed.Add((BusinessComponent)component);
			return Result.Success;
		}

		public Result Clear()
		{
			Removed.AddRange(items);
			items.Clear();
			return Result.Success;
		}
	}

	/// <summary>An applet's components by ID.</summary>
	public class ComponentList
	{
		readonly Dictionary<string, object> components = new Dictionary<string, object>();

		public Result Add(object component, string id)
		{
			components[id] = component;
			return Result.Success;
		}

		public object GetByID(string id)
		{
			object component;
			return components.TryGetValue(id, out component) ? component : null;
		}

		public Result Clear()
		{
			components.Clear();
			return Result.Success;
		}
	}
}
