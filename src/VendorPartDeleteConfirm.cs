using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web.Controls;
using Welririx.Core;

namespace Welririx.Inventory.VendorPartCatalog
{
	/// <summary>
	/// Confirm dialog page for deleting vendor parts; its buttons raise OnDeleteConfirmOK or
	/// OnDeleteConfirmCancel on the applet.
	/// </summary>
	public class VendorPartDeleteConfirm : Welririx.UI.Web.Controls.Page
	{
		protected Welririx.UI.Web.Controls.TextButton tbVendPartDeleteConfirm;
		protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox1;


		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Wires Page_Load before base initialisation runs.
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
			this.Load += new System.EventHandler(this.Page_Load);
		}
	}
}
