/*
 * Runs a modal search popup for picking one vendor catalog entry, optionally seeded with a vendor
 * and a vendor part number. The InitView overloads store these seed values in fields and open the
 * window. SaveStateSettings and RetrieveStateSettings carry the fields across requests, and
 * InitialLoad writes them into the search edit boxes before the base load runs. Searches show only
 * records with IsDeleted equal to 0. Choosing exactly one row closes the popup with that row's
 * VendorCatalogKey.
 */
using System;
using Welririx.Core;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.Search;
using Welririx.Core.Data;
using Welririx.Core.Business;
using Welririx.UI.Web;

namespace Welririx.Inventory.VendorPartCatalog
{
	public class VendorLookupPopupApplet : SearchApplet
	{
		/// <summary>
		/// Key under which a vendor catalog component is looked up in CompList.
		/// </summary>
		private const string m_VENDORCATALOG = "VendorCatalog";
		/// <summary>
		/// Seed values from InitView, kept in state between requests. A null part number, or a key
		/// of 1 or less, leaves the matching search box empty.
		/// </summary>
		protected string m_VendorPartCatalogNumber;
		protected int m_VendorKey;


		/// <summary>
		/// Writes both seed fields to state before the base settings, so RetrieveStateSettings can
		/// restore them on the next request.
		/// </summary>
		protected override void SaveStateSettings(bool final)
		{
			SaveStateValue("mVendorKey", m_VendorKey);
			SaveStateValue("mVendorPartCatalogNumber", m_VendorPartCatalogNumber);
			base.SaveStateSettings (final);
		}

		protected override Result RetrieveStateSettings()
		{
			// Restores the values written by SaveStateSettings before the base class does its own
			// retrieval.
			m_VendorKey = (int)GetStateValue("mVendorKey");
			m_VendorPartCatalogNumber = (string)GetStateValue("mVendorPartCatalogNumber");

			return base.RetrieveStateSettings ();
		}


		protected override void CleanUpStateSettings()
		{
			ClearStateValue("mVendorKey");
			ClearStateValue("mVendorPartCatalogNumber");
			base.CleanUpStateSettings ();
		}


		public override Result InitView() 
		{
			Result myResult = Result.Success;
			string TitleText = "VendorPartCatalogPopup";
			myResult += LoadLocalString(ref TitleText, "VendorPartCatalogPopup");			
			// Opens the popup page at 636 by 636, with a title loaded from the local string
			// VendorPartCatalogPopup.
			myResult += OpenModalWindow(PagePath + "/VendorPartCatalogPopup.aspx", 636, 636, TitleText);

			return myResult;
		}
		public Result InitView(int VendorKey) 
		{
			Result myResult = Result.Success;
			m_VendorKey = VendorKey;
			myResult += InitView();			
			return myResult;
		}

		/// <summary>
		/// Sets the part number and delegates, so the one-argument overload stores the key and
		/// opens the window.
		/// </summary>
		public Result InitView(int VendorKey, string VendorPartCatalogNumber) 
		{
			m_VendorPartCatalogNumber = VendorPartCatalogNumber;
			return InitView (VendorKey);
		}

		protected override Result InitialLoad()
		{
			Result myResult = Result.Success;

			if(m_VendorPartCatalogNumber != null)
			{
				EditBox swCtrl = (EditBox)FindControl("SearchEdit_ebVendorPartNumber");
				if (swCtrl != null)
				{
					swCtrl.Text = m_VendorPartCatalogNumber;
				}
			}

			// Only keys above 1 are looked up; the default 0, and 1, leave the vendor box empty.
			// For key 42 the vendor is loaded and its Code is shown.
			if(m_VendorKey > 1)
			{
				IVendorCatalog myVendorCatalog = (IVendorCatalog)NewComponent("Welririx.Inventory.VendorCatalog");
				myVendorCatalog.Vendor.VendorKey = m_VendorKey;
				// The load result is added to the method result, so a failed vendor load is still
				// reported even though the base load runs.
				myResult += myVendorCatalog.Vendor.LoadByKey();
				if(myResult.IsSuccess)
				{
					EditBox swCtrl = (EditBox)FindControl("SearchEdit_ebVendor");
					if (swCtrl != null)
					{
						swCtrl.Text = myVendorCatalog.Vendor.Code;					
					}
				}
			}
			
			// Runs after the seeded values are written into the edit boxes.
			myResult += base.InitialLoad ();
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
					// A component is created and given audit fields only when none is stored under
					// m_VENDORCATALOG.
					if(CompList.GetByID(m_VENDORCATALOG) == null)
					{
						IVendorCatalog myComp = (IVendorCatalog)ServerApplication.NewComponent("Welririx.Inventory.VendorCatalog", null, CurrentUser);
						if(myComp != null)
						{						
							myComp.AddedBy = CurrentUser.Employee.ToString();
							myComp.AddedDateTime = DateTime.Now ;	
						}
					}
				}			
			}
			catch(Exception e)
			{
				myResult = new Result(30107, ResultSeverity.Error, "Error Initializing view in vendor catalog lookup applet", e);
			}
			return myResult;
		}

		public override Result PerformSearch()
		{
			Result MyResult = Result.Success;

			Welririx.Core.Data.DBOperativeCollection wheres = new  DBOperativeCollection();
			// Every search is limited to records with IsDeleted equal to 0.
			wheres.Add(new IDOperativeByCommonID("Inventory", "VendorCatalog.IsDeleted",  ComparisonOperator.Equals, 0));

			MyResult += base.PerformSearch(wheres, false);
			return MyResult;  
		}

		public override Result DefaultSelectRule()
		{
			Result myResult = Result.Success;

			GridState myGrid = (GridState)GetControlValueContaining("sGrid");

			if(myGrid != null)
			{
				// Exactly one selected row closes the popup and returns its key. With no rows or
				// several selected, the popup stays open and Success is returned.
				if(myGrid.SelectedRows.Count == 1)
				{
					int VendorCatalogKey  = Converter.CastToInt(myGrid.SelectedRows[0].Cells["VendorCatalogKey"].Value);
					CloseModalView(false, VendorCatalogKey);
				}
				
			}
			return myResult;
		}


		public Result OpenPartPopup() 
		{
			string partNumber =  GetControlValueContaining(VContext.SourceID).ToString();
			return CallChildApplet("Welririx.Inventory.Setup.PartPopupApplet", new EventDelegate(ReturnFromPartPopup),  partNumber );
		}

		public Result ReturnFromPartPopup(params object[] parameters) 
		{
			Result myResult = Result.Success;
			// A bool first parameter is ignored; any other value is written into ebPartNo as text.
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
