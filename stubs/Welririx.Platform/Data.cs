// Stand-in for the platform's Welririx.Core.Data, on PostgreSQL through Npgsql; see README.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using Npgsql;

namespace Welririx.Core.Data
{
	public enum ComparisonOperator { Equals, StartsWith }

	/// <summary>A condition on a field named by its common ID, "Component.Path.To.Field".</summary>
	public class IDOperativeByCommonID
	{
		public IDOperativeByCommonID(string bundle, string commonId, ComparisonOperator op, object value)
		{
			Bundle = bundle;
			CommonId = commonId;
			Operator = op;
			Value = value;
		}

		public string Bundle { get; private set; }
		public string CommonId { get; private set; }
		public ComparisonOperator Operator { get; private set; }
		public object Value { get; private set; }
	}

	public class DBOperativeCollection : List<IDOperativeByCommonID>
	{
	}

	public class DBParameterCollection : Dictionary<string, object>
	{
	}

	/// <summary>Holds the connection string setting and the transaction that BeginTransaction opened.</summary>
	public class DataProvider
	{
		NpgsqlTransaction transaction;

		public Result BeginTransaction()
		{
			if (transaction == null)
			{
				NpgsqlConnection connection = Open();
				transaction = connection.BeginTransaction();
			}
			return Result.Success;
		}

		public Result CommitTransaction() { return End(true); }

		public Result RollBackTransaction() { return End(false); }

		Result End(bool commit)
		{
			if (transaction == null)
				return Result.Success;
			NpgsqlConnection connection = transaction.Connection;
			try
			{
				if (commit) transaction.Commit(); else transaction.Rollback();
				return Result.Success;
			}
			catch (Exception e)
			{
				return DataServices.ToResult(e);
			}
			finally
			{
				transaction = null;
				connection.Dispose();
			}
		}

		static NpgsqlConnection Open()
		{
			NpgsqlConnection connection = new NpgsqlConnection(ConfigurationManager.ConnectionStrings["Welririx"].ConnectionString);
			connection.Open();
			return connection;
		}

		internal DataSet Fill(string sql, IDictionary<string, object> parameters)
		{
			NpgsqlConnection connection = transaction != null ? transaction.Connection : Open();
			try
			{
				using (NpgsqlCommand command = new NpgsqlCommand(sql, connection, transaction))
				{
					foreach (KeyValuePair<string, object> p in parameters)
						command.Parameters.AddWithValue(p.Key.TrimStart('@'), p.Value ?? DBNull.Value);
					DataSet data = new DataSet();
					new NpgsqlDataAdapter(command).Fill(data);
					return data;
				}
			}
			finally
			{
				if (transaction == null)
					connection.Dispose();
			}
		}
	}

	public static class DataServices
	{
		/// <summary>Runs SQL on the provider's connection, inside its open transaction if any.</summary>
		public static Result ExecSQL(DataProvider provider, string sql, IDictionary<string, object> parameters, ref DataSet data)
		{
			try
			{
				data = provider.Fill(sql, parameters);
				return Result.Success;
			}
			catch (Exception e)
			{
				return ToResult(e);
			}
		}

		/// <summary>A broken unique key answers code 6011; any other failure 6000.</summary>
		internal static Result ToResult(Exception e)
		{
			PostgresException pe = e as PostgresException;
			long code = pe != null && pe.SqlState == "23505" ? 6011 : 6000;
			return new Result(code, ResultSeverity.Error, e.Message, e);
		}
	}
}
