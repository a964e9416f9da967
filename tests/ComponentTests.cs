/*
 * Tests the inventory business components directly against the database, without the site. Each
 * test builds components through ServerApplication.NewComponent, sets their fields, and checks
 * both the Result they return and the rows Database counts afterwards. The constructor runs before
 * every test and resets the tables to the sample data. In that data PRTVENCT and MFRXREF start
 * empty, part P-100 is a hex bolt, and manufacturer catalog keys 1 and 2 are AF-8X20 and BB-M8-20.
 */
using System;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Data;
using Xunit;

namespace Welririx.Inventory.Tests
{
	/// <summary>The business rules that the jobs rest on, against the database.</summary>
	public class ComponentTests
	{
		public ComponentTests()
		{
			Database.Reset();
		}

		/// <summary>
		/// The short type name is prefixed with the Welririx.Inventory namespace. With a null
		/// parent, NewComponent gives the component a DataProvider of its own, so components made
		/// here share no transaction.
		/// </summary>
		static T New<T>(string typeName)
		{
			return (T)ServerApplication.Instance.NewComponent("Welririx.Inventory." + typeName, null, User.Current);
		}

		/// <summary>
		/// Sets Part and Vendor by their codes, not by keys. IsDeleted 0 makes the entry live, so
		/// the IsDeleted 0 filters in later tests select it.
		/// </summary>
		static IVendorCatalog NewEntry(string partNumber, string vendor, string vendorPartNumber)
		{
			IVendorCatalog entry = New<IVendorCatalog>("VendorCatalog");
			entry.Part.PartNumber = partNumber;
			entry.Vendor.Code = vendor;
			entry.VendorPartNumber = vendorPartNumber;
			entry.IsDeleted = 0;
			return entry;
		}

		static IManufacturerCrossReference CrossReference(int manufacturerCatalogKey)
		{
			IManufacturerCrossReference xref = New<IManufacturerCrossReference>("ManufacturerCrossReference");
			xref.ManufacturerCatalog.ManufacturerCatalogKey = manufacturerCatalogKey;
			return xref;
		}

		[Fact]
		public void AddWritesEntryAndCrossReferencesInOneTransactionAndLoadByKeyReadsThemBack()
		{
			IVendorCatalog entry = NewEntry("P-100", "ACME", "A-1");
			entry.MinPurchaseQty = 12.5m;
			entry.VendorParts.AddUnique(CrossReference(1));
			entry.VendorParts.AddUnique(CrossReference(2));
			// Key 1 again: the final assertion lists only two part numbers, so AddUnique keeps one
			// cross reference per manufacturer catalog key.
			entry.VendorParts.AddUnique(CrossReference(1));
			entry.BeginTransaction();
			entry.ProcessCollectionsRecursively = true;
			Assert.True(entry.Add().IsSuccess);
			// Database counts on a connection of its own, which cannot see uncommitted rows. A
			// count of 0 here shows that Add wrote the cross references inside the entry's open
			// transaction.
			Assert.Equal(0, Database.Count("Inventory.MFRXREF"));
			Assert.True(entry.CommitTransaction().IsSuccess);

			// A fresh component with its own provider reads only committed rows. The part
			// description assertion shows that LoadByKey also fills the related Part.
			IVendorCatalog loaded = New<IVendorCatalog>("VendorCatalog");
			loaded.VendorCatalogKey = entry.VendorCatalogKey;
			Assert.False(loaded.LoadByKey().IsNoDataFound);
			Assert.Equal("A-1", loaded.VendorPartNumber);
			Assert.Equal(12.5m, loaded.MinPurchaseQty);
			Assert.Equal("Hex bolt M8x20", loaded.Part.Description);
			Assert.Equal("ACME", loaded.Vendor.Code);
			Assert.Equal(new[] { "AF-8X20", "BB-M8-20" }, loaded.VendorParts.Cast<IManufacturerCrossReference>()
				.Select(x => x.ManufacturerCatalog.ManufacturerPartNumber).OrderBy(n => n));
		}

		[Fact]
		public void RolledBackAddLeavesNoRow()
		{
			IVendorCatalog entry = NewEntry("P-100", "ACME", "A-1");
			entry.VendorParts.AddUnique(CrossReference(1));
			entry.BeginTransaction();
			entry.ProcessCollectionsRecursively = true;
			Assert.True(entry.Add().IsSuccess);
			// The rollback's Result is not checked; the two empty tables alone show that both the
			// entry and its cross reference were undone.
			entry.RollBackTransaction();
			Assert.Equal(0, Database.Count("Inventory.PRTVENCT"));
			Assert.Equal(0, Database.Count("Inventory.MFRXREF"));
		}

		[Fact]
		public void LoadThatFindsNothingAnswersNoDataFound()
		{
			IPartCatalog part = New<IPartCatalog>("PartCatalog");
			part.PartNumber = "P-900";
			part.IsDeleted = 0;
			// A match on nothing is not an error. IsNoDataFound requires IsSuccess, so both hold
			// for the no-data code 100.
			Result result = part.Load();
			Assert.True(result.IsSuccess);
			Assert.True(result.IsNoDataFound);

			IVendorCatalog entry = New<IVendorCatalog>("VendorCatalog");
			entry.VendorCatalogKey = 42;
			Assert.True(entry.LoadByKey().IsNoDataFound);
		}

		[Fact]
		public void CollectionLoadedByCommonIdsReturnsOnlyMatchingLiveRows()
		{
			Assert.True(NewEntry("P-100", "ACME", "A-1").Add().IsSuccess);
			Assert.True(NewEntry("P-200", "GLOBAL", "G-1").Add().IsSuccess);
			Assert.True(NewEntry("P-200", "ACME", "A-2").Add().IsSuccess);
			// A-2 is marked deleted in SQL after its add, so of the two ACME rows only A-1 passes
			// the IsDeleted 0 condition.
			Database.Execute("update Inventory.PRTVENCT set Deleted = 1 where VENDPRTNO = 'A-2'");

			IVendorCatalogCollection found = New<IVendorCatalogCollection>("VendorCatalogCollection");
			DBOperativeCollection ops = new DBOperativeCollection();
			ops.Add(new IDOperativeByCommonID("Inventory", "VendorCatalog.Vendor.Code", ComparisonOperator.Equals, "ACME"));
			ops.Add(new IDOperativeByCommonID("Inventory", "VendorCatalog.IsDeleted", ComparisonOperator.Equals, 0));
			Assert.True(found.Load(ops).IsSuccess);
			Assert.Equal(new[] { "A-1" }, found.Cast<IVendorCatalog>().Select(v => v.VendorPartNumber));

			ops.Add(new IDOperativeByCommonID("Inventory", "VendorCatalog.Part.PartNumber", ComparisonOperator.Equals, "P-200"));
			// With A-2 deleted, ACME has no live P-200 row. The reload finds nothing, and Count 0
			// shows that the earlier A-1 result is not kept.
			Assert.True(found.Load(ops).IsNoDataFound);
			Assert.Equal(0, found.Count);
		}

		[Fact]
		public void AddThatRepeatsALiveVendorPartNumberAnswers6011()
		{
			Assert.True(NewEntry("P-100", "ACME", "A-1").Add().IsSuccess);
			// The same number under another part and vendor still fails. 6011 is the code
			// DataServices.ToResult gives for PostgreSQL's unique violation 23505, and the count
			// shows nothing was written.
			Result result = NewEntry("P-200", "GLOBAL", "A-1").Add();
			Assert.True(result.HasFailed);
			Assert.Equal(6011L, result.Code);
			Assert.Equal(1, Database.Count("Inventory.PRTVENCT"));
		}
	}
}
