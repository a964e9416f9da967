/*
 * Drives the vendor catalog info viewer. It keeps one vendor catalog component in CompList and
 * loads it by the key held in the "VendorCatalogKey" state value. It fills the viewer's tab pages
 * with user controls and saves changes inside a transaction. To open an existing record,
 * InitView(objKey) saves the key, LoadVendorCatalog loads the component, and InitView() then opens
 * the window. For the manufacturer lookup, the part number is kept in the "PartNumber" state value
 * for the child applet to read. The rows it returns become cross-references, which
 * UpdateVendorCatalog saves. The part and vendor popups fill edit boxes on the page.
 */
namespace Welririx.Inventory.VendorPartCatalog
{
	using System;
	using Welririx.Core.Data;
	using Welririx.Core;
	using Welririx.Core.Business;
	using Welririx.UI.Web.Controls;
	using Welririx.UI.Web.Events;
	using Welririx.UI.Web;		

	/// <summary>
	/// Vendor Catalog Infoviewer Applet for page handling.
	/// </summary>
	public class VendorInfoViewerApplet : InfoViewerApplet
	{
		/// <summary>
		/// ID under which the vendor catalog component is stored in CompList. InitInfoViewer and
		/// every GetByID lookup here use this ID.
		/// </summary>
		const string m_VENDORCATALOG = "VendorCatalog";

		/// <summary>
		/// Create a new VendorInfoViewerApplet instance.
		/// </summary>
		public VendorInfoViewerApplet()
		{

		}

		/// <summary>
		/// Override for the default (empty) string 
		/// that indicates the url of the infoviewer.
		/// </summary>
		protected override string PageUrl
		{
			get
			{
				return this.PagePath + "/VendorCatalogViewer.aspx";
			}
		}
	
		public string GetPartNumber
		{
			get 
			{
				// ManufacturerPartLookupApplet reads this through its parent delegate. It returns
				// the value OpenMfrLookupWin saved.
				return GetStateValue("PartNumber").ToString();
			}
		}

		#region InfoViewerApplet overrides

		/// <summary>
		/// Default values when creating a component.
		/// </summary>
		/// <returns></returns>
		protected override Result SetDefaultValues()
		{
			Result result = Result.Success;
			result = base.SetDefaultValues();
			// PartNumber is reset even when the base call failed, so a new record does not carry
			// over an earlier part number.
			this.SaveStateValue("PartNumber", null);
			try
			{
				if(result.IsSuccess)
				{
					// Each step runs only if the one before it succeeded. If NewComponent returns
					// null, CompList stays empty and the result is still success.
					result = CompList.Clear();

					if(result.IsSuccess)
					{
						IVendorCatalog vendorCatalog = (IVendorCatalog)ServerApplication.NewComponent(
							"Welririx.Inventory.VendorCatalog", null, base.CurrentUser);

						if(vendorCatalog != null)
						{
							CompList.Add(vendorCatalog, m_VENDORCATALOG);
							// For a new record, the added-by and added-date fields are set to the
							// current employee and the server's local time.
							vendorCatalog.AddedBy = this.CurrentUser.Employee.ToString();
							vendorCatalog.AddedDateTime = System.DateTime.Now;
						}
					}
				}
			}
			catch (Exception x)
			{
				OpenErrorBox(x);
				result = new Result(30107, ResultSeverity.Error, "Error setting default values in vendor catalog info viewer applet", x);
			}	
			return result;
		}

		/// <summary>
		/// When overridding this method, make sure you clear all state values instead of just
		/// setting them to null.
		/// </summary>
		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			// ClearStateValue removes the entries instead of storing null, as the summary above
			// requires.
			this.ClearStateValue("PartNumber");
			this.ClearStateValue("VendorCatalogKey");
		}

		/// <summary>
		/// Initializes IFM window with the page as defined by the
		/// string defined in PageUrl property.
		/// </summary>
		/// <returns></returns>
		public override Result InitView()
		{
			Result result = Result.Success;	
			result = OpenWindow(PageUrl, 800, 636);
			return result;
		}
		/// <summary>
		/// Initializes the Infoviewer Window with an initial key
		/// based upon the provided keys array.
		/// </summary>
		/// <param name="objKey">object that contains KeysArray by which to get first initial key value</param>
		/// <returns></returns>
		public override Result InitView(object objKey)
		{
			Result result = Result.Success;
			
			try
			{
				result = this.InitInfoViewer(objKey, m_VENDORCATALOG);

				// objKey must be a boxed int; any other type throws, which the catch turns into
				// error 30107.
				int key = (int)objKey;

				// The key is saved before the result check because LoadVendorCatalog reads it from
				// state, not from objKey.
				this.SaveStateValue("VendorCatalogKey", key);

				if(result.IsSuccess)
				{
					result = LoadVendorCatalog();

					if(result.IsSuccess)
					{
						// The window opens only after a successful load. On failure a message box
						// is shown instead, and the failed result is returned.
						result = this.InitView();
					}
					else
					{
						string local="LoadError";
						result+=LoadLocalString(ref local,"LoadError");
						OpenMessageBox("Could not open InfoViewer. Failed to load vendor catalog.");
					}
				}
			}
			catch(Exception ex)
			{
				OpenErrorBox(ex);
				result = new Result(30107, ResultSeverity.Error, "Error Initializing view in vendor catalog info viewer applet", ex);
			}	
			return result;
		}

		protected override Result InitialLoad()
		{
			Result result = Result.Success;

			try
			{
				result = base.InitialLoad();

				VendorCatalogViewer page = (VendorCatalogViewer)this.VContext.Page;
				TabPane tbVCInfoViewer = (TabPane)page.FindControl("tpVCInfoViewer");

				// Only tab pages whose moniker matches this applet's moniker are handled. Setting
				// AppletId on them routes their commands to this instance.
				foreach(System.Web.UI.Control item in tbVCInfoViewer.Controls)
				{
					TabPage tbpage = (TabPage)item;

					if(tbpage.Moniker==this.VContext.Moniker.MonikerName)
					{
						tbpage.AppletId= this.VContext.InstanceId;

						// Method selects the user control. For example, "SwapTab_Warranty" loads
						// PagePath + "/VendorCatalogViewer_Warranty.ascx". An unknown method loads
						// nothing and leaves the result unchanged.
						switch(tbpage.Method)
						{
							case "SwapTab_Purchasing":
								result = tbpage.LoadContent(PagePath + "/VendorCatalogViewer_Purchasing.ascx");
								break;
							case "SwapTab_Warranty":
								result = tbpage.LoadContent(PagePath + "/VendorCatalogViewer_Warranty.ascx");
								break;
							case "SwapTab_Manufacturer":
								result = tbpage.LoadContent(PagePath + "/VendorCatalogViewer_Manufacturer.ascx");
								break;
							case "SwapTab_Comments":
								result = tbpage.LoadContent(PagePath + "/VendorCatalogViewer_Comments.ascx");
								break;
							case "SwapTab_Discounts":
								result = tbpage.LoadContent(PagePath + "/VendorCatalogViewer_Discounts.ascx");
								break;
						}

						// The first failed load stops the loop, so later tabs stay empty.
						if (result.HasFailed)
						{
							break;
						}
					}
				}

			}
			catch(Exception e)
			{
				OpenErrorBox(e);
			}
			return result;
		}

		/// <summary>
		/// Override to handle the CleanUpState() after current component setting is saved.
		/// </summary>
		/// <param name="val"></param>
		/// <param name="windowClosed"></param>
		/// <returns></returns>
		public override Result InfoNextButtonClicked(object val, bool windowClosed)
		{
			// The key of the record being moved to is saved before base navigation, so later loads
			// and updates use it.
			SaveStateValue("VendorCatalogKey", val);
			return base.InfoNextButtonClicked (val, windowClosed);
		}

		/// <summary>
		/// Override to handle the CleanUpState() after current component setting is saved.
		/// </summary>
		/// <param name="val"></param>
		/// <param name="windowClosed"></param>
		/// <returns></returns>
		public override Result InfoPreviousButtonClicked(object val, bool windowClosed)
		{
			SaveStateValue("VendorCatalogKey", val);
			return base.InfoPreviousButtonClicked (val, windowClosed);
		}
		#endregion

		[CommandMethod("UpdateVendorCatalog")]
		public Result UpdateVendorCatalog()
		{
			Result result = Result.Success;
			// When validation fails, nothing is saved and success is returned.
			if(ValidatePageControls())
			{
				IVendorCatalog vendorCatalog = (IVendorCatalog)CompList.GetByID(m_VENDORCATALOG);

				if(vendorCatalog != null)
				{
					// get vendorCatalog key from GridState
					vendorCatalog.VendorCatalogKey = (int)this.GetStateValue("VendorCatalogKey");

					try
					{
						vendorCatalog.BeginTransaction();
						vendorCatalog.ProcessCollectionsRecursively = true;

						// Commit happens only after a successful update, and the success command
						// is queued only after the commit succeeds. A failed update or an
						// exception rolls back instead. OnSelectMfrPart relies on this update to
						// save the cross-references it adds to VendorParts.
						result = vendorCatalog.Update();

						if(result.IsSuccess)
						{
							result = vendorCatalog.CommitTransaction();
						}
						else
						{
							vendorCatalog.RollBackTransaction();
						}

						if(result.IsSuccess)
						{
							result = this.Page.AddCommand(new CmdUpdateRecordSuccess());
						}
					}
					catch(Exception e)
					{
						OpenErrorBox(e);
						vendorCatalog.RollBackTransaction();
						result = new Result(30107, ResultSeverity.Error, "Error updating vendor catalog in vendor catalog info viewer applet", e);
					}
				}
			}
			return result;
		}

		[CommandMethod("OpenMfrLookupWin")]
		public Result OpenMfrLookupWin()
		{
			Result result = Result.Success;

			string strPartNumber = GetControlValue("ebPartNumber").ToString();

			// An empty part number sets a validation message on ebPartNumber and stops here, so
			// the lookup never opens without a part number.
			if(strPartNumber == null || strPartNumber.Length == 0)
			{
				result = this.Page.AddCommand(new CmdSetValidationMsg("ebPartNumber", "Specify a Part Number."));
				return result;
			}
			else
			{
				this.SaveStateValue("PartNumber", strPartNumber);
			}

			// OnSelectMfrPart is the close delegate that receives the lookup's grid state.
			result = base.CallChildApplet("Welririx.Inventory.VendorPartCatalog.ManufacturerPartLookupApplet", new EventDelegate(OnSelectMfrPart), null);
			return result;
		}

		public Result OnSelectMfrPart(params object[] obj)
		{
			Result result = Result.Success;

			// The first argument must be the GridState passed by the lookup's DefaultSelectRule.
			// Nothing happens unless a row is selected and the component exists.
			if(obj!=null && obj.Length>0 && obj[0] is GridState)
			{
				GridState gridState = (GridState)obj[0];

				if(gridState != null && gridState.SelectedRows.Count>0)
				{
					IVendorCatalog vendorCatalog = (IVendorCatalog)this.CompList.GetByID(m_VENDORCATALOG);

					if(vendorCatalog != null)
					{
						try
						{
							// Each selected row becomes a cross-reference, and AddUnique is
							// expected to keep duplicates out; a row that fails to add fails the
							// whole selection.
							foreach(GridState.GridRow gr in gridState.SelectedRows)
							{
								IManufacturerCrossReference mcr = (IManufacturerCrossReference)ServerApplication.NewComponent(
									"Welririx.Inventory.ManufacturerCrossReference",null, base.CurrentUser);

								if(mcr != null)
								{
									mcr.ManufacturerCatalog.ManufacturerPartNumber = gr.Cells["ManufacturerPartNumber"].Value.ToString();
									// The key cell is parsed from text, so "42" becomes 42. A
									// non-numeric value throws, and the catch below handles it.
									mcr.ManufacturerCatalog.ManufacturerCatalogKey = int.Parse(gr.Cells["ManufacturerCatalogKey"].Value.ToString());
									mcr.ManufacturerCatalog.Manufacturer.Code = gr.Cells["Manufacturer.Code"].Value.ToString();
									mcr.AddedBy = this.CurrentUser.Employee.ToString();
									mcr.AddedDateTime = System.DateTime.Now;									
								}
								result += vendorCatalog.VendorParts.AddUnique(mcr);								
							}

							if(result.IsSuccess)
							{
								// The catalog is saved only when every row was added. The
								// manufacturer grid is refreshed only after that save succeeds, so
								// it shows the new rows.
								result = UpdateVendorCatalog();
								
								if(result.IsSuccess)
								{
									string decoratedId = GetDecoratedName("gdManufacturer");
									GridState gdManu = (GridState)GetControlValue(decoratedId);
									gdManu.Refresh(true);
								}								
							}							
						}
						catch(Exception x)
						{
							// An exception shows the error box, and the result is returned as it
							// was last set.
							OpenErrorBox(x);
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Handles the OnPartPopup Command
		/// </summary>
		/// <returns></returns>
		[CommandMethod("OpenPartPopup")]
		public Result OpenPartPopup()
		{
			// The current value of the control that raised the command is passed to the part popup
			// as its starting value.
			string partNumber = GetControlValueContaining(this.VContext.SourceID).ToString();

			string appletKey = "Welririx.Inventory.Setup.PartPopupApplet";
			EventDelegate onCloseDelegate = new EventDelegate(this.PartPopupClosed);
			
			return CallChildApplet(appletKey, onCloseDelegate, partNumber);
		}

		/// <summary>
		/// Handles the PartPopupClosed Delegate
		/// </summary>
		/// <param name="info"></param>
		/// <returns></returns>
		public Result PartPopupClosed(params object[] info)
		{
			Result result = Result.Success;

			if(info != null && info.Length > 0)
			{
				// A bool first argument is ignored. Any other value is taken as the chosen part
				// number.
				if (!(info[0] is bool))
				{
					// get selected value data from the popup
					string value=info[0].ToString();
					string description="";

					// The description stays empty if the component is null, the load fails or no
					// data is found. Both fields are still set in those cases.
					IPartCatalog pc = (IPartCatalog)this.NewComponent("Welririx.Inventory.PartCatalog");
					if (pc !=null)
					{
						
						pc.PartNumber=value;
						
						result+=pc.Load();

						if (result.IsSuccess)
						{
							if (!result.IsNoDataFound)
							{
								description=pc.Description;
							}
						}


					}


					// set the values within the infoviewer
					result = SetControlValue("ebPartNumber", value);
					// The returned result comes from this last SetControlValue call, so the part
					// load result is not carried further.
					result = SetControlValue("ebPartDescription",description);

				}
			}		
			return result;
		}

		[CommandMethod("OnVendorPopup")]
		public Result OnVendorPopup()
		{
			Result result = Result.Success;

			// The current ebVendor value is passed to the vendor popup as its starting value.
			string vendorCode = (string) this.GetControlValueContaining("ebVendor");


			string appletId =  "Welririx.Resources.VendorPopupApplet";
			EventDelegate onCloseDelegate =  new EventDelegate(this.OnVendorPopupClosed);

			result = CallChildApplet(appletId, onCloseDelegate, vendorCode);			
			return result;
		}

		public Result OnVendorPopupClosed(params object[] parameters)
		{
			Result result = Result.Success;

			if(parameters != null && parameters.Length > 0)
			{
				// Only the first returned value is used, and it is written into the decorated
				// ebVendor field.
				string vendorCode = parameters[0].ToString();

				string fieldName = GetDecoratedName("ebVendor");

				result += SetControlValue(fieldName, vendorCode);
			}
			return result;
		}

		#region helper methods
		/// <summary>
		/// Clears the component, then loads it by the state key. If the component is missing,
		/// success is returned without loading.
		/// </summary>
		private Result LoadVendorCatalog()
		{
			Result result = Result.Success;

			try
			{
				// Loads the CompList with the appropriate parent and child objects
				IVendorCatalog vendorCatalog = (IVendorCatalog)this.CompList.GetByID(m_VENDORCATALOG);

				if(vendorCatalog != null)
				{
					result = vendorCatalog.Clear();

					if(result.IsSuccess)
					{
						// If no key was saved in state, this cast throws. The catch shows the
						// error box, and the result is returned as last set.
						vendorCatalog.VendorCatalogKey = (int)this.GetStateValue("VendorCatalogKey");

						result = vendorCatalog.LoadByKey();
					}
				}
			}
			catch(Exception e)
			{
				OpenErrorBox(e);
				
			}
			
			return result;
		}
		#endregion
	}
}
