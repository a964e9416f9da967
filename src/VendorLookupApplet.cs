/*
 * Drives a search page over vendor catalog entries and lets the user delete the selected ones. A
 * delete takes two requests. First, OnVendorPartDelete reads the keys of the selected grid rows,
 * stores them in the "DeletedKey" state value and opens a confirmation window. On OK,
 * DeleteVendorPart reads the keys back and deletes each one through the vendor catalog component
 * that SetDefaultValues keeps in CompList. A delete marks the record rather than removing it, and
 * every search shows only records whose IsDeleted is 0, so marked records leave the grid.
 */
using System;
using System.Data;

using Welririx.Core;
using Welririx.UI.Web.Controls;
using Welririx.Core.Data;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.Search;


namespace Welririx.Inventory.VendorPartCatalog
{
	public class  VendorLookupApplet : SearchApplet 
	{
		/// <summary>
		/// Key under which the shared vendor catalog component is stored in CompList;
		/// SetDefaultValues adds it and DoVendorPartDelete looks it up.
		/// </summary>
		private const string m_VENDORCATALOG = "VendorCatalog";
		public VendorLookupApplet() : base()
		{
		}
	 
		public override Result InitView() 
		{
			Result myResult = Result.Success;

			myResult = base.InitView(false, PagePath + "/VendorCatalogLookup.ascx");
			return myResult;
		} 

		protected override Result SetDefaultValues()
		{
			Result myResult = Result.Success;			
			try
			{
				myResult = base.SetDefaultValues();
				if(myResult.IsSuccess)
				{
					// The component is created only when none is stored yet, so repeated calls
					// keep the first instance and its audit fields.
					if(CompList.GetByID(m_VENDORCATALOG) == null)
					{
						IVendorCatalog myComp = (IVendorCatalog)ServerApplication.NewComponent("Welririx.Inventory.VendorCatalog", null, CurrentUser);
						if(myComp != null)
						{						
							CompList.Add(myComp, m_VENDORCATALOG);
							myComp.AddedBy = CurrentUser.Employee.ToString();
							myComp.AddedDateTime = DateTime.Now ;	
						}
					}
				}			
			}
			catch(Exception e)
			{
				// Any exception from the base defaults or from creating the component becomes an
				// error result with code 30107 instead of propagating.
				myResult = new Result(30107, ResultSeverity.Error, "Error Initializing view in vendor catalog lookup applet", e);
			}
			return myResult;
		}

		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			// Drops the keys saved by OnVendorPartDelete so they do not outlive the view.
			ClearStateValue ("DeletedKey");
		}

		public Result OnVendorPartDelete()
		{
			Result MyResult = Result.Success; 
			System.Collections.ArrayList RetKeys;

			MyResult = GetVendorPartKeys(out RetKeys);

			// An empty list, from a missing grid or no selected rows, skips the confirmation, and
			// the result from GetVendorPartKeys is returned.
			if(RetKeys.Count > 0)
			{				
				// The keys must be in state before the window opens, because DeleteVendorPart
				// reads them back on a later request after the user confirms.
				SaveStateValue("DeletedKey", RetKeys);
				MyResult = OpenModalWindow(PagePath + "/VendorPartDeleteConfirm.aspx", 400, 236, "Vendor Part Delete Confirm");
			}

			return MyResult;
		}

		public Result OnDeleteConfirmCancel()
		{
			return CloseView(false);
		}

		public Result OnDeleteConfirmOK()
		{
			// Closes the confirmation window with the name of DeleteVendorPart, the step that
			// deletes the stored keys.
			return CloseModalView("DeleteVendorPart");
		}

		public Result DeleteVendorPart()
		{ 
			Result myResult = Result.Success;
			try
			{
				System.Collections.ArrayList Retkeys = (System.Collections.ArrayList)GetStateValue("DeletedKey");

				if(Retkeys.Count > 0)
				{
					// Each key is deleted in its own transaction, so a failure stops the loop but
					// keeps earlier deletions. For keys 5, 8 and 9 with 8 failing, 5 stays marked
					// and 9 is left untouched.
					foreach(int key in Retkeys)
					{
						myResult = DoVendorPartDelete(key);
						if(!myResult.IsSuccess)
							break;
					}

					// The grid is refreshed only when every key succeeded. Exceptions are shown in
					// an error box and the last result is returned.
					if(myResult.IsSuccess)
					{
						string ctrlID = GetDecoratedName("gdVendorCatalogLookup");
						GridState grid = (GridState)GetControlValue(ctrlID);
						grid.Refresh(true);
					}
				}
				
			}
			catch(Exception e)
			{
				OpenErrorBox(e);
			}
			return myResult; 
		}

		private Result DoVendorPartDelete(int nSelectedKey)
		{            
			Result MyResult = Result.Success; 
			
			// Uses the component stored by SetDefaultValues; if none is stored, nothing is deleted
			// and Success is returned.
			IVendorCatalog myVendorCatalog = (IVendorCatalog)CompList.GetByID(m_VENDORCATALOG); 

			if (myVendorCatalog != null)
			{
				myVendorCatalog.VendorCatalogKey = nSelectedKey;
				MyResult = myVendorCatalog.LoadByKey();
				// A key that loads no record is skipped without an error.
				if(MyResult.IsSuccess && !MyResult.IsNoDataFound)
				{
					myVendorCatalog.BeginTransaction();
					Welririx.Core.Data.DBParameterCollection parameters = new Welririx.Core.Data.DBParameterCollection(); 
					parameters.Add("@VendorPartNo",myVendorCatalog.VendorPartNumber);
					string qry="";
					short maxDeleted=0;
					// Soft-delete marker: the record gets one more than the highest Deleted value
					// among rows with the same vendor part number, so several deleted rows for one
					// number carry distinct nonzero values. With existing values 0 and 2, the
					// record gets 3.
					qry = "select max(Deleted)+1 MaxDeleted from Inventory.PRTVENCT where VENDPRTNO = @VendorPartNo";
					DataSet myDataSet = null;
					DataServices.ExecSQL(myVendorCatalog.GetProvider(),qry, parameters, ref myDataSet);
					if(myDataSet.Tables[0].Rows.Count > 0)
					{
						foreach(DataRow row in myDataSet.Tables[0].Rows)
						{
							maxDeleted = Int16.Parse(row["MaxDeleted"].ToString());
						}
					}
					myVendorCatalog.IsDeleted = maxDeleted;

					// Cross-references are deleted before the record is updated, both inside the
					// transaction begun above. A failure in either step rolls back both, and the
					// rollback result is added to the failure.
					myVendorCatalog.VendorParts.Load();
					MyResult = DeleteChildren(myVendorCatalog.VendorParts);
					if(MyResult.IsSuccess)
					{
						MyResult =  myVendorCatalog.Update();
					}

                    if (MyResult.IsSuccess)
                    {
                        MyResult = myVendorCatalog.CommitTransaction();
                        RefreshGrid();
                    }
                    else
                        MyResult += myVendorCatalog.RollBackTransaction();
				}
			}
			return MyResult;
		}

		public Result DeleteChildren(IManufacturerCrossReferenceCollection coll)
		{
			Result myResult = Result.Success;
			// A null or empty collection yields Success with nothing deleted. The first failing
			// Delete stops the loop and skips Clear.
			if(coll != null && coll.Count > 0)
			{
				foreach(IManufacturerCrossReference compon in  coll)
				{
					myResult = compon.Delete();
					if(!myResult.IsSuccess)
						break;
				}

				if(myResult.IsSuccess)
					myResult = coll.Clear();
			}
			return myResult;
		}

		private Result RefreshGrid()
		{
			Result MyResult = Result.Success; 
			// Passes no conditions; the override below always supplies its own IsDeleted filter.
			MyResult = PerformSearch(null, false);
			return MyResult;
		}

		private Result GetVendorPartKeys(out System.Collections.ArrayList RetKeys)
		{
			Result MyResult = Result.Success;
			System.Collections.ArrayList retkeys = new System.Collections.ArrayList();
			
			string ctrlID = GetDecoratedName("gdVendorCatalogLookup");
			GridState grid = (GridState)GetControlValue(ctrlID); 
			int key = 0;

			if(grid != null)
			{
				if(grid.SelectedRows.Count > 0)
				{
					foreach(GridState.GridRow row in grid.SelectedRows)
					{
						// Each selected row must carry an integer VendorCatalogKey cell, otherwise
						// int.Parse throws.
						key = int.Parse(row.Cells["VendorCatalogKey"].Value.ToString());
						retkeys.Add(key);
					}
				}
				else
				{
					// When no rows are selected, the user sees the localized SelectItem message
					// and an empty list is returned.
					string sText = "SelectItem";
					MyResult += LoadLocalString(ref sText, "SelectItem");
					OpenMessageBox(sText);
				}		
			}
			
			RetKeys = retkeys;

			return MyResult;
		}

		protected override Result PerformSearch(Welririx.Core.Data.DBOperativeCollection wheres, bool substitute)
		{
			Result myResult = Result.Success;
			try
			{ 
				// Incoming conditions are replaced, not extended, so every search here shows only
				// records with IsDeleted equal to 0.
				wheres = new  DBOperativeCollection();
				wheres.Add(new IDOperativeByCommonID("Inventory", "VendorCatalog.IsDeleted",  ComparisonOperator.Equals, 0));
				myResult = base.PerformSearch(wheres, substitute);
			}
			catch(Exception e)
			{
				OpenErrorBox(e);
			}
			return myResult; 
		}

		public Result OpenPartPopup() 
		{
			// The value of the control that raised the event becomes the part popup's starting
			// text.
			string partNumber =  GetControlValueContaining(VContext.SourceID).ToString();
			return CallChildApplet("Welririx.Inventory.Setup.PartPopupApplet", new EventDelegate(ReturnFromPartPopup),  partNumber );
		}

		public Result ReturnFromPartPopup(params object[] parameters) 
		{
			Result myResult = Result.Success;
			// A bool first parameter is ignored, so only a non-bool value is written into
			// ebPartNo.
			if (parameters != null && parameters.Length > 0 &&  !(parameters[0] is bool))
			{
				string selectedKey = parameters[0].ToString();
				string ctrlID = GetDecoratedName("ebPartNo");
				myResult += SetControlValue(ctrlID, selectedKey);

			}
			return myResult;
		}

		public Result OnVendorPopup() 
		{
			Result myResult = Result.Success;
			string vendorCode = (string)GetControlValueContaining("ebVendor");

			myResult = CallChildApplet("Welririx.Resources.VendorPopupApplet", new EventDelegate(OnVendorPopupClosed),  vendorCode);
			return myResult;
		}

		public Result OnVendorPopupClosed(params object[] parameters) 
		{
			Result myResult = Result.Success;

			// Unlike the part popup callback, any first parameter, including a bool, is written
			// into ebVendor as text.
			if (parameters != null && parameters.Length > 0)
			{
				string selectedKey = parameters[0].ToString();
				string ctrlID = GetDecoratedName("ebVendor");
				myResult += SetControlValue(ctrlID, selectedKey);
			}
			return myResult; 

		}
	}
}
