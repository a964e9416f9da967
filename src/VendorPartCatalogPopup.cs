using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web.Controls;
using Welririx.Core;

namespace Welririx.Inventory.VendorPartCatalog
{
	/// <summary>
	/// Page for the vendor part catalog popup; its controls are bound by the framework, and it has
	/// no logic of its own.
	/// </summary>
	public class VendorPartCatalogPopup : Welririx.UI.Web.Controls.Page
	{
		// Custom Controls 
		protected EditBox ebPartNumber;
		protected EditBox ebVendorPartDescription;
		protected EditBox ebVendor;
		protected HTMLComments HTMLComments;
		protected GroupBox gbComments;

		protected GroupBox gbPurchasinglInfo;
		protected EditBox ebUnitOfPurchase;
		protected EditBox ebMinPurchaseQty;
		protected EditBox ebQtyPerUOP;
		protected Welririx.UI.Web.Controls.CheckBox cbIsManufacturer;
		protected Welririx.UI.Web.Controls.CheckBox cbIsPrimary;
	    protected GroupBox gbWarrantyInfo;
		protected EditBox ebPartDescription;
		protected EditBox ebWarrantyPeriod;
		protected EditBox ebWarrantyComments;
		protected NavigationBar nbAddToVendorCatalog;

		protected Welririx.UI.Web.Controls.Grid gdManufacturer;
		protected Welririx.UI.Web.Controls.EditBox ebVendorPartNumber;


		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// InitializeComponent runs before base.OnInit so the Load handler and title are set before
		/// the base page initialises.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.HeaderTitle="Create Vendor Catalog";
			this.Load += new System.EventHandler(this.Page_Load);

		}
	}
}
