using Welririx.Core;
using Welririx.Search;
using Welririx.UI.Web.Controls;

namespace Welririx.Resources
{
	/// <summary>
	/// Popup that searches one table from the code typed so far (its layout's search field) and
	/// returns the code of the one row chosen in the grid gdResults.
	/// </summary>
	public abstract class CodePopupApplet : SearchApplet
	{
		readonly string layout;
		readonly string codeField;
		readonly string codeColumn;
		string code;

		protected CodePopupApplet(string layout, string codeField, string codeColumn)
		{
			this.layout = layout;
			this.codeField = codeField;
			this.codeColumn = codeColumn;
		}

		public Result InitView(string code)
		{
			this.code = code;
			return InitView(true, true, PagePath + "/" + layout);
		}

		protected override Result InitialLoad()
		{
			EditBox box = (EditBox)FindControl(codeField);
			if (box != null)
			{
				box.Text = code;
			}
			return base.InitialLoad();
		}

		public override Result DefaultSelectRule()
		{
			GridState grid = (GridState)GetControlValueContaining("gdResults");
			if (grid != null && grid.SelectedRows.Count == 1)
			{
				return CloseModalView(false, grid.SelectedRows[0].Cells[codeColumn].Value);
			}
			return Result.Success;
		}

		/// <summary>Closes without a choice; the caller's fields stay as they were.</summary>
		public virtual Result Cancel()
		{
			return CloseView(false);
		}
	}

	public class VendorPopupApplet : CodePopupApplet
	{
		public VendorPopupApplet() : base("VendorPopup.ascx", "SearchEdit_ebCode", "Code")
		{
		}
	}

	public class ManufacturerPopupApplet : CodePopupApplet
	{
		public ManufacturerPopupApplet() : base("ManufacturerPopup.ascx", "SearchEdit_ebCode", "Code")
		{
		}
	}
}

namespace Welririx.Inventory.Setup
{
	using Welririx.Resources;

	public class PartPopupApplet : CodePopupApplet
	{
		public PartPopupApplet() : base("PartPopup.ascx", "SearchEdit_ebPartNumber", "PartNumber")
		{
		}

		/// <summary>Answers false, which the callers take for "no part chosen".</summary>
		public override Result Cancel()
		{
			return CloseModalView(false, false);
		}
	}
}
