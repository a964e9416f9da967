/*
 * Declares the page shown after a vendor catalog entry is created, with labels, text templates for
 * the vendor part number and description, group boxes and a navigation bar. It has no logic of its
 * own and uses the same header title as the creation page.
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
	/// Summary description for PostAddVendorCatalog.
	/// </summary>
	public class PostAddVendorCatalog : Page
	{
		protected Welririx.UI.Web.Controls.TextTemplate ttHeader;
		protected Welririx.UI.Web.Controls.Label label1;
		protected Welririx.UI.Web.Controls.Label label2;
		protected Welririx.UI.Web.Controls.Label lbNumber;
		protected Welririx.UI.Web.Controls.TextTemplate ttVenPrtno;
		protected Welririx.UI.Web.Controls.TextTemplate ttVenDesc;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox2;
		protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
		}
	
		protected override void OnInit(EventArgs e)
		{
			// InitializeComponent runs first so the title is set before the base page initializes.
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
