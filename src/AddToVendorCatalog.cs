/*
 * Declares the page for creating a vendor catalog entry, with fields for part and vendor part
 * numbers and descriptions, vendor, purchasing quantities, manufacturer and primary flags,
 * warranty details, comments and a manufacturer grid. The page holds no logic of its own.
 * Initialization only sets the header title and wires an empty Load handler.
 */
namespace Welririx.Inventory.VendorPartCatalog
{
	using System;
	using System.ComponentModel;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Welririx.Core.Data;
	using Welririx.Core;
	using Welririx.Core.Business;
	using Welririx.UI.Web;
	using Welririx.UI.Web.Controls;

	/// <summary>
	/// Summary description for AddToVendorCatalog.
	/// </summary>
	public class AddToVendorCatalog : Page
	{
		/// <summary>
		/// Protected fields are filled by ASP.NET with the markup controls whose IDs match these
		/// names, so renaming a field without its control leaves it null.
		/// </summary>
		protected Welririx.UI.Web.Controls.EditBox ebPartNumber;
		protected Welririx.UI.Web.Controls.EditBox ebVendorPartDescription;
		protected Welririx.UI.Web.Controls.EditBox ebVendor;
		protected Welririx.UI.Web.Controls.HTMLComments HTMLComments;
		protected Welririx.UI.Web.Controls.GroupBox gbComments;
		protected Welririx.UI.Web.Controls.GroupBox gbPurchasinglInfo;
		protected Welririx.UI.Web.Controls.EditBox ebUnitOfPurchase;
		protected Welririx.UI.Web.Controls.EditBox ebMinPurchaseQty;
		protected Welririx.UI.Web.Controls.EditBox ebQtyPerUOP;
		protected Welririx.UI.Web.Controls.CheckBox cbIsManufacturer;
		protected Welririx.UI.Web.Controls.CheckBox cbIsPrimary;
		protected Welririx.UI.Web.Controls.GroupBox gbWarrantyInfo;
		protected Welririx.UI.Web.Controls.EditBox ebPartDescription;
		protected Welririx.UI.Web.Controls.EditBox ebWarrantyPeriod;
		protected Welririx.UI.Web.Controls.EditBox ebWarrantyComments;
		
		protected Welririx.UI.Web.Controls.NavigationBar nbAddToVendorCatalog;
		protected Welririx.UI.Web.Controls.Grid gdManufacturer;
		protected Welririx.UI.Web.Controls.EditBox ebVendorPartNumber;

		private void Page_Load(object sender, System.EventArgs e)
		{
		}
	
		protected override void OnInit(EventArgs e)
		{
			// InitializeComponent runs before base.OnInit, so the header title and Load handler
			// are in place before the base page initializes.
			InitializeComponent();
			base.OnInit(e);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.HeaderTitle = "Create Vendor Catalog";   
			this.Load += new System.EventHandler(this.Page_Load);
		}
	}
}
