/*
 * Runs a manufacturer part search for the part number held by the parent applet, and hands the
 * chosen grid rows back. The vendor catalog viewer saves that part number in state before opening
 * this applet, and PerformSearch reads it through the parent's GetPartNumber property. A
 * double-click closes the modal view with the grid state, which reaches the parent's close
 * delegate. The manufacturer popup pair opens a lookup with the current manufacturer code and
 * writes the code it returns into the same field.
 */
namespace Welririx.Inventory.VendorPartCatalog
{
	using System;
	using Welririx.Core;
	using Welririx.Core.Business;
	using Welririx.Core.Data;
	using Welririx.Search;
	using Welririx.UI.Web.Controls;
	using Welririx.UI.Web.Events;

	///	<summary>
	///	Applet to look up manufacturer parts for a given part number.
	///	</summary>
	public class ManufacturerPartLookupApplet : SearchApplet
	{	
		public ManufacturerPartLookupApplet()
		{
		}

		public override Result InitView()
		{
			Result result = Result.Success;
			result = base.InitView(true, true, this.PagePath + "/MfrPartLookup.ascx");
			return result;
		}
		
		public Result ApplyChanges()
		{
			Result result = Result.Success;

			// The grid is found through the ID of the control that raised the command, and its
			// pending edits are accepted.
			GridState gdMfrPartResults = (GridState)GetControlValue(VContext.SourceID);

			result = gdMfrPartResults.AcceptEdits();
			return result;
		}

		protected override Result PerformSearch(DBOperativeCollection wheres, bool substitute)
		{
			Result result = Result.Success;
			string strPartNumber = this.GetDelegateProperty(ParentDelegate, "GetPartNumber").ToString();

			try
			{

				// The caller's where collection is replaced, not extended, so any filters passed
				// in are ignored.
				wheres = new DBOperativeCollection();
				wheres.Add(new IDOperativeByCommonID("Inventory", "ManufacturerCatalog.Part.PartNumber", ComparisonOperator.Equals, strPartNumber));
				// IsDeleted equal to 0 keeps deleted manufacturer catalog entries out of the
				// results.
				wheres.Add(new IDOperativeByCommonID("Inventory", "ManufacturerCatalog.IsDeleted", ComparisonOperator.Equals, 0));
				result = base.PerformSearch(wheres, substitute);
			}
			catch(Exception e)
			{
				// On an exception the error box is shown and the search answers a failure.
				OpenErrorBox(e);
				result = new Result(30107, ResultSeverity.Error, "Error searching in manufacturer part lookup applet", e);
			}
			return result;
		}

		[CommandMethod("OnManufacturerPopup")]
		public Result OnManufacturerPopup()
		{
			Result result = Result.Success;

			string manufacturerCode = (string) this.GetControlValueContaining("ebMfrCode");

			string appletId =  "Welririx.Resources.ManufacturerPopupApplet";
			EventDelegate onCloseDelegate =  new EventDelegate(this.OnManufacturerPopupClosed);

			result = CallChildApplet(appletId, onCloseDelegate, manufacturerCode);			
			return result;
		}

		/// <summary>
		/// Determines the behavior when a user double-clicks
		/// on a grid row.
		/// </summary>
		public override Result DefaultSelectRule()
		{
			Result result = Result.Success;

			GridState gridState = (GridState)this.GetControlValueContaining("gdMfrPartResults");

			// A double-click with no selected row does nothing and still returns success.
			if(gridState != null && gridState.SelectedRows.Count > 0)
			{
				CloseModalView(true, gridState);
			}

			return result;
		}

		public Result OnManufacturerPopupClosed(params object[] parameters)
		{
			Result result = Result.Success;

			if(parameters != null && parameters.Length > 0)
			{
				// Only the first returned value is used, and it is written into the decorated
				// ebMfrCode field.
				string manufacturerCode = parameters[0].ToString();

				string fieldName = GetDecoratedName("ebMfrCode");

				result += SetControlValue(fieldName, manufacturerCode);
			}
			return result;
		}
	}
}
