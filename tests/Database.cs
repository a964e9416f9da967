/*
 * Works on the test database outside the site under test. Reset truncates the inventory tables,
 * restarting their identities, and replays stubs/sample-data.sql; Scalar, Execute and Count open a
 * fresh connection per call. The assembly attribute stops parallel runs because every test class
 * shares this one database.
 */
using System;
using System.Configuration;
using System.IO;
using Npgsql;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Welririx.Inventory.Tests
{
	/// <summary>The database that .ci/run set up, reset to the sample data for each test.</summary>
	public static class Database
	{
		public static readonly string Root = FindRoot();

		static string FindRoot()
		{
			string dir = AppDomain.CurrentDomain.BaseDirectory;
			// Walks up from the test binaries until a folder holds stubs/sample-data.sql. TrimEnd
			// drops a trailing slash; without it, GetDirectoryName would return the same folder
			// and the loop would not move.
			while (!File.Exists(Path.Combine(dir, "stubs", "sample-data.sql")))
				dir = Path.GetDirectoryName(dir.TrimEnd('/'));
			return dir;
		}

		public static void Reset()
		{
			Execute("truncate Inventory.MFRXREF, Inventory.PRTVENCT, Inventory.MFRCAT, Inventory.MANUFACTURER, Inventory.VENDOR, Inventory.PART restart identity cascade;"
				+ File.ReadAllText(Path.Combine(Root, "stubs", "sample-data.sql")));
		}

		public static object Scalar(string sql)
		{
			using (NpgsqlConnection connection = new NpgsqlConnection(ConfigurationManager.ConnectionStrings["Welririx"].ConnectionString))
			{
				connection.Open();
				using (NpgsqlCommand command = new NpgsqlCommand(sql, connection))
					return command.ExecuteScalar();
			}
		}

		public static void Execute(string sql)
		{
			Scalar(sql);
		}

		public static long Count(string where)
		{
			return (long)Scalar("select count(*) from " + where);
		}
	}
}
