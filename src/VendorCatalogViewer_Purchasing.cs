namespace Welririx.Inventory.VendorPartCatalog
{
	using System;
	using System.ComponentModel;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Welririx.UI.Web;
	using Welririx.Core.Data;
	using Welririx.Core;
	using Welririx.Core.Business;
	using Welririx.UI.Web.Controls;

	/// <summary>
	///		Summary description for VendorCatalogViewer_Purchasing.
	/// </summary>
	public class VendorCatalogViewer_Purchasing : System.Web.UI.UserControl
	{
		/// <summary>
		/// These fields are bound by ID to the controls in the purchasing tab's markup.
		/// </summary>
		protected Welririx.UI.Web.Controls.EditBox ebMinPurchaseQty;
		protected Welririx.UI.Web.Controls.EditBox ebQtyPerUOP;
		protected Welririx.UI.Web.Controls.EditBox ebDate;
		protected Welririx.UI.Web.Controls.GroupBox gbLatestPurchase;
		protected Welririx.UI.Web.Controls.EditBox ebCost;
		protected Welririx.UI.Web.Controls.EditBox ebQuantity;
		protected Welririx.UI.Web.Controls.EditBox ebLeadTime;
		protected Welririx.UI.Web.Controls.EditBox ebUnitOfPurchase;

		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Web Form Designer generated code
		/// <summary>
		/// The Load handler is attached before the base initialization raises the control's events.
		/// </summary>
		override protected void OnInit(EventArgs e)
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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
