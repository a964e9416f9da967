/*
 * Maps the inventory tables to business components: each class gives its table and key column,
 * ties each property to a column through its Column attribute and reads and writes it through the
 * base class's Get and Set, with Reference for a row another row points to and Children for rows
 * listed under it. The interfaces expose what callers use, often less than the class. Each
 * collection binds one component type, and only the cross-reference collection passes a column,
 * VENDCATKEY, to its base; VendorCatalog.VendorParts reaches those rows.
 */
using System;
using Welririx.Core.Business;

namespace Welririx.Inventory
{
	/// <summary>
	/// Leaves out PartKey, so code that holds only an IPartCatalog cannot read or set the key;
	/// PartCatalog has it.
	/// </summary>
	public interface IPartCatalog : IBusinessComponent
	{
		string PartNumber { get; set; }
		string Description { get; set; }
		short IsDeleted { get; set; }
	}

	public interface IVendor : IBusinessComponent
	{
		int VendorKey { get; set; }
		string Code { get; set; }
	}

	/// <summary>
	/// Exposes only Code: neither the MFRKEY key nor Name is reachable through this interface.
	/// </summary>
	public interface IManufacturer : IBusinessComponent
	{
		string Code { get; set; }
	}

	public interface IManufacturerCatalog : IBusinessComponent
	{
		int ManufacturerCatalogKey { get; set; }
		string ManufacturerPartNumber { get; set; }
		/// <summary>
		/// Manufacturer and Part have getters only, here and in the class, so the row they point to
		/// cannot be swapped through these properties.
		/// </summary>
		IManufacturer Manufacturer { get; }
		IPartCatalog Part { get; }
		short IsDeleted { get; set; }
	}

	public interface IManufacturerCrossReference : IBusinessComponent
	{
		IManufacturerCatalog ManufacturerCatalog { get; }
		string AddedBy { get; set; }
		DateTime AddedDateTime { get; set; }
	}

	/// <summary>
	/// Declares no members of its own; it types VendorCatalog.VendorParts as a list of cross
	/// references rather than any IComponentCollection.
	/// </summary>
	public interface IManufacturerCrossReferenceCollection : IComponentCollection
	{
	}

	public interface IVendorCatalog : IBusinessComponent
	{
		int VendorCatalogKey { get; set; }
		IPartCatalog Part { get; }
		IVendor Vendor { get; }
		string VendorPartNumber { get; set; }
		string VendorPartNumberDescription { get; set; }
		string UnitOfPurchase { get; set; }
		/// <summary>
		/// These amounts are nullable, so callers must handle null as well as 0 before doing
		/// arithmetic on them.
		/// </summary>
		decimal? MinPurchaseQty { get; set; }
		decimal? QtyPerUOP { get; set; }
		bool IsManufacturer { get; set; }
		bool IsPrimary { get; set; }
		int? WarrantyPeriod { get; set; }
		string WarrantyComments { get; set; }
		string Comments { get; set; }
		/// <summary>
		/// LatestPurchaseDate, LatestCost, LatestQuantity and LeadTime have no setter in the class
		/// either, so they can be read from the row but never written through this component.
		/// </summary>
		DateTime? LatestPurchaseDate { get; }
		decimal? LatestCost { get; }
		decimal? LatestQuantity { get; }
		int? LeadTime { get; }
		short IsDeleted { get; set; }
		string AddedBy { get; set; }
		DateTime AddedDateTime { get; set; }
		IManufacturerCrossReferenceCollection VendorParts { get; }
	}

	public interface IVendorCatalogCollection : IComponentCollection
	{
	}

	/// <summary>A stock part of the part catalog (Inventory.PART).</summary>
	public class PartCatalog : BusinessComponent, IPartCatalog
	{
		/// <summary>
		/// The key column matches the Column attribute of PartKey, and the other tables point here
		/// through a PARTKEY column of their own.
		/// </summary>
		protected override string Table { get { return "Inventory.PART"; } }
		protected override string KeyColumn { get { return "PARTKEY"; } }
		/// <summary>
		/// Entries are property names, not column names (PartNumber here, PARTNO in its attribute),
		/// so renaming a property means changing this list too.
		/// </summary>
		protected override string[] LoadFields { get { return new[] { "PartNumber", "IsDeleted" }; } }

		[Column("PARTKEY")] public int PartKey { get { return Get<int>(); } set { Set(value); } }
		[Column("PARTNO")] public string PartNumber { get { return Get<string>(); } set { Set(value); } }
		[Column("DESCRIPTION")] public string Description { get { return Get<string>(); } set { Set(value); } }
		[Column("Deleted")] public short IsDeleted { get { return Get<short>(); } set { Set(value); } }
	}

	public class PartCatalogCollection : ComponentCollection
	{
		/// <summary>
		/// Passes null where ManufacturerCrossReferenceCollection passes the VENDCATKEY column.
		/// </summary>
		public PartCatalogCollection() : base(typeof(PartCatalog), null) { }
	}

	/// <summary>A vendor (Inventory.VENDOR), found by its code.</summary>
	public class Vendor : BusinessComponent, IVendor
	{
		protected override string Table { get { return "Inventory.VENDOR"; } }
		protected override string KeyColumn { get { return "VENDORKEY"; } }
		protected override string[] LoadFields { get { return new[] { "Code" }; } }

		[Column("VENDORKEY")] public int VendorKey { get { return Get<int>(); } set { Set(value); } }
		[Column("CODE")] public string Code { get { return Get<string>(); } set { Set(value); } }
		[Column("NAME")] public string Name { get { return Get<string>(); } set { Set(value); } }
	}

	public class VendorCollection : ComponentCollection
	{
		public VendorCollection() : base(typeof(Vendor), null) { }
	}

	/// <summary>A manufacturer (Inventory.MANUFACTURER), found by its code.</summary>
	public class Manufacturer : BusinessComponent, IManufacturer
	{
		protected override string Table { get { return "Inventory.MANUFACTURER"; } }
		protected override string KeyColumn { get { return "MFRKEY"; } }
		protected override string[] LoadFields { get { return new[] { "Code" }; } }

		[Column("MFRKEY")] public int ManufacturerKey { get { return Get<int>(); } set { Set(value); } }
		[Column("CODE")] public string Code { get { return Get<string>(); } set { Set(value); } }
		[Column("NAME")] public string Name { get { return Get<string>(); } set { Set(value); } }
	}

	public class ManufacturerCollection : ComponentCollection
	{
		public ManufacturerCollection() : base(typeof(Manufacturer), null) { }
	}

	/// <summary>A manufacturer's part number for a stock part (Inventory.MFRCAT).</summary>
	public class ManufacturerCatalog : BusinessComponent, IManufacturerCatalog
	{
		protected override string Table { get { return "Inventory.MFRCAT"; } }
		protected override string KeyColumn { get { return "MFRCATKEY"; } }

		[Column("MFRCATKEY")] public int ManufacturerCatalogKey { get { return Get<int>(); } set { Set(value); } }
		[Column("MFRPRTNO")] public string ManufacturerPartNumber { get { return Get<string>(); } set { Set(value); } }
		/// <summary>
		/// The Column attribute of a reference names the column that points at the other row,
		/// spelled as that row's KeyColumn: MFRKEY is Manufacturer's key column, PARTKEY
		/// PartCatalog's.
		/// </summary>
		[Column("MFRKEY")] public IManufacturer Manufacturer { get { return Reference<Manufacturer>(); } }
		[Column("PARTKEY")] public IPartCatalog Part { get { return Reference<PartCatalog>(); } }
		[Column("Deleted")] public short IsDeleted { get { return Get<short>(); } set { Set(value); } }
	}

	public class ManufacturerCatalogCollection : ComponentCollection
	{
		public ManufacturerCatalogCollection() : base(typeof(ManufacturerCatalog), null) { }
	}

	/// <summary>A manufacturer catalog row attached to a vendor catalog entry (Inventory.MFRXREF).</summary>
	public class ManufacturerCrossReference : BusinessComponent, IManufacturerCrossReference
	{
		protected override string Table { get { return "Inventory.MFRXREF"; } }
		protected override string KeyColumn { get { return "MFRXREFKEY"; } }
		/// <summary>
		/// The unique key is the referenced manufacturer catalog row's key, not MFRXREFKEY: cross
		/// references with keys 5 and 9 that both point at MFRCATKEY 42 both give 42. Reading it
		/// goes through the ManufacturerCatalog reference, so if that gives null this throws
		/// NullReferenceException.
		/// </summary>
		protected override object UniqueKey { get { return ManufacturerCatalog.ManufacturerCatalogKey; } }

		[Column("MFRCATKEY")] public IManufacturerCatalog ManufacturerCatalog { get { return Reference<ManufacturerCatalog>(); } }
		[Column("ADDEDBY")] public string AddedBy { get { return Get<string>(); } set { Set(value); } }
		[Column("ADDEDDATETIME")] public DateTime AddedDateTime { get { return Get<DateTime>(); } set { Set(value); } }
	}

	public class ManufacturerCrossReferenceCollection : ComponentCollection, IManufacturerCrossReferenceCollection
	{
		/// <summary>
		/// Names VENDCATKEY, the key column of VendorCatalog, as this collection's column; no
		/// property of ManufacturerCrossReference maps that column.
		/// </summary>
		public ManufacturerCrossReferenceCollection() : base(typeof(ManufacturerCrossReference), "VENDCATKEY") { }
	}

	/// <summary>A vendor's part number and purchasing terms for a stock part (Inventory.PRTVENCT);
	/// Deleted 0 is the live row, n the n-th deleted copy of that vendor part number.</summary>
	public class VendorCatalog : BusinessComponent, IVendorCatalog
	{
		protected override string Table { get { return "Inventory.PRTVENCT"; } }
		protected override string KeyColumn { get { return "VENDCATKEY"; } }

		[Column("VENDCATKEY")] public int VendorCatalogKey { get { return Get<int>(); } set { Set(value); } }
		[Column("PARTKEY")] public IPartCatalog Part { get { return Reference<PartCatalog>(); } }
		[Column("VENDORKEY")] public IVendor Vendor { get { return Reference<Vendor>(); } }
		[Column("VENDPRTNO")] public string VendorPartNumber { get { return Get<string>(); } set { Set(value); } }
		[Column("VENDPRTDESC")] public string VendorPartNumberDescription { get { return Get<string>(); } set { Set(value); } }
		[Column("UOP")] public string UnitOfPurchase { get { return Get<string>(); } set { Set(value); } }
		[Column("MINPURQTY")] public decimal? MinPurchaseQty { get { return Get<decimal?>(); } set { Set(value); } }
		[Column("QTYPERUOP")] public decimal? QtyPerUOP { get { return Get<decimal?>(); } set { Set(value); } }
		[Column("ISMFR")] public bool IsManufacturer { get { return Get<bool>(); } set { Set(value); } }
		[Column("ISPRIMARY")] public bool IsPrimary { get { return Get<bool>(); } set { Set(value); } }
		[Column("WARRANTYPERIOD")] public int? WarrantyPeriod { get { return Get<int?>(); } set { Set(value); } }
		[Column("WARRANTYCOMMENTS")] public string WarrantyComments { get { return Get<string>(); } set { Set(value); } }
		[Column("COMMENTS")] public string Comments { get { return Get<string>(); } set { Set(value); } }
		[Column("LASTPURDATE")] public DateTime? LatestPurchaseDate { get { return Get<DateTime?>(); } }
		[Column("LASTCOST")] public decimal? LatestCost { get { return Get<decimal?>(); } }
		[Column("LASTQTY")] public decimal? LatestQuantity { get { return Get<decimal?>(); } }
		[Column("LEADTIME")] public int? LeadTime { get { return Get<int?>(); } }
		[Column("Deleted")] public short IsDeleted { get { return Get<short>(); } set { Set(value); } }
		[Column("ADDEDBY")] public string AddedBy { get { return Get<string>(); } set { Set(value); } }
		[Column("ADDEDDATETIME")] public DateTime AddedDateTime { get { return Get<DateTime>(); } set { Set(value); } }
		/// <summary>
		/// Has no Column attribute: Children is given only the child collection's type, and that
		/// collection's VENDCATKEY column is what matches this entry's key.
		/// </summary>
		public IManufacturerCrossReferenceCollection VendorParts { get { return Children<ManufacturerCrossReferenceCollection>(); } }
	}

	public class VendorCatalogCollection : ComponentCollection, IVendorCatalogCollection
	{
		public VendorCatalogCollection() : base(typeof(VendorCatalog), null) { }
	}
}
