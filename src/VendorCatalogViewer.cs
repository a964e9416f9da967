namespace Welririx.Inventory.VendorPartCatalog
{
	using System;
	using System.ComponentModel;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Welririx.UI.Web.Controls;
	using Welririx.Core;

	/// <summary>
	/// Summary description for VendorCatalogViewer.
	/// </summary>
	public class VendorCatalogViewer : InfoViewerPage
	{
		/// <summary>
		/// These fields are bound by ID to the controls in the viewer markup.
		/// </summary>
		protected Welririx.UI.Web.Controls.EditBox ebPartDescription;
		protected Welririx.UI.Web.Controls.EditBox ebPartNumber;
		protected Welririx.UI.Web.Controls.EditBox ebVendorPartDescription;
		protected Welririx.UI.Web.Controls.EditBox ebVendor;
		protected Welririx.UI.Web.Controls.EditBox ebVendorPartNumber;
		/// <summary>
		/// The applet finds this tab pane by the ID tpVCInfoViewer, so that ID must stay the same
		/// in the markup.
		/// </summary>
		protected Welririx.UI.Web.Controls.TabPane tpVCInfoViewer;
		protected Welririx.UI.Web.Controls.CheckBox cbIsManufacturer;		
		protected Welririx.UI.Web.Controls.CheckBox cbIsPrimary;
		protected Welririx.UI.Web.Controls.NavigationBar nbVendorCatalogViewer;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
		/// <summary>
		/// Creates a new VendorCatalogViewer instance.
		/// </summary>
		public VendorCatalogViewer()
		{

		}
		
		private void Page_Load(object sender, System.EventArgs e)
		{			
		}
		
		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent has to run before base.OnInit so the Load handler is wired in time.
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
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void ebVendorPartDescription_TextChanged(object sender, System.EventArgs e)
		{
		}
	}
}
