/*
 * Runs a web page flow for adding a vendor catalog entry that ties a vendor's part number to an
 * inventory part and to selected manufacturer parts. SetDefaultValues clears page state and places
 * a fresh catalog component in CompList under a fixed key. Popup handlers fill the vendor, part
 * and manufacturer-part inputs, adding each chosen manufacturer part to that component's
 * VendorParts. SaveVendorCatalog checks the part and uniqueness, adds the component inside a
 * transaction, and on commit stores the vendor part number and description in state. It then
 * switches to PostAddVendorCatalog.aspx, whose labels InitialLoad fills from that state.
 */
using System;
using System.Collections;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.UI.Web.Controls;
using Welririx.Resources;
using Welririx.UI.Web.Events;

namespace Welririx.Inventory.VendorPartCatalog
{
    /// <summary>
    /// Page applet for the add flow; every handler that reads or changes the entry being built
    /// finds its component through m_VENDORCATALOG.
    /// </summary>
    public class VendorSetupApplet : VendorSetupBaseApplet
    {
        /// <summary>
        /// Key for the catalog component in CompList. SetDefaultValues adds it, and
        /// SaveVendorCatalog, OnSelectMfrPart and OpenInfoviewer look it up by this key.
        /// </summary>
        const string m_VENDORCATALOG = "VendorCatalog";

        public VendorSetupApplet()
        {

        }

        /// <summary>
        /// Entry page of the flow; InitView and RestartProcess switch the view back to it.
        /// </summary>
        protected override string PageUrl
        {
            get
            {
                return base.PagePath + "/AddToVendorCatalog.aspx";
            }
        }

        /// <summary>
        /// Returns whatever OpenMfrLookupWin last saved under "PartNumber".
        /// </summary>
        public string GetPartNumber
        {
            get { return GetStateValue("PartNumber").ToString(); }
        }

        public override Result InitView()
        {
            Result result = Result.Success;
            result = SetViewPage(PageUrl);
            return result;
        }

        protected override Result InitialLoad()
        {
            Result result = Result.Success;

            try
            {
                result = base.InitialLoad();
                // Only the confirmation page reads the values that SaveVendorCatalog stored after
                // a commit; the entry page skips this block.
                if (VContext.Page.ViewPage == "PostAddVendorCatalog.aspx")
                {
                    TextTemplate tt = (TextTemplate)FindControl("ttHeader");
                    // The header and the vendor part number row both show the same saved vendor
                    // part number, each in the template's second label.
                    tt.Labels[1].Text = GetStateValue("VendorPartNumber").ToString();

                    tt = (TextTemplate)FindControl("ttVenPrtNo");
                    tt.Labels[1].Text = GetStateValue("VendorPartNumber").ToString();

                    tt = (TextTemplate)FindControl("ttVenDesc");
                    tt.Labels[1].Text = GetStateValue("VendorPartDescription").ToString();
                }
            }
            catch (Exception ex)
            {
                OpenErrorBox(ex);
            }
            return result;
        }

        protected override Result SetDefaultValues()
        {
            Result result = Result.Success;
            //remove from state
            SaveStateValue("PartNumber", null);
            SaveStateValue("VendorPartNumber", null);
            SaveStateValue("VendorPartDescription", null);
            try
            {
                result = base.SetDefaultValues();
                // A new catalog component replaces any earlier one, so a restarted entry does not
                // carry over the previous entry's fields, key or attached manufacturer parts.
                if (result.IsSuccess)
                {
                    IVendorCatalog comp = (IVendorCatalog)ServerApplication.NewComponent("Welririx.Inventory.VendorCatalog", null, CurrentUser);
                    if (comp != null)
                    {
                        CompList.Add(comp, m_VENDORCATALOG);
                        // Audit fields are stamped when the entry starts, not when it is saved.
                        comp.AddedBy = CurrentUser.Employee.ToString();
                        comp.AddedDateTime = DateTime.Now;
                    }
                }
            }
            catch (Exception ex)
            {
                OpenErrorBox(ex);
            }
            return result;
        }

        /// <summary>
        /// Removes the three state values this applet uses, after the base class has done its own
        /// cleanup.
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();
            ClearStateValue("PartNumber");
            ClearStateValue("VendorPartNumber");
            ClearStateValue("VendorPartDescription");
        }


        public Result SaveVendorCatalog()
        {
            Result result = Result.Success;
            IVendorCatalog comp = (IVendorCatalog)CompList.GetByID(m_VENDORCATALOG);
            if (comp != null)
            {
                // The linked part is looked up only among rows with IsDeleted set to 0.
                comp.Part.IsDeleted = 0;
                result += comp.Part.Load();

                bool saveRecord = true;
                // If the part load fails or finds nothing, saveRecord becomes false and no message
                // is opened here.
                if (result.IsSuccess && !result.IsNoDataFound)
                {
                    // validation on VendorPart - they should be unique.
                    IVendorCatalogCollection vendorCatalogs = (IVendorCatalogCollection)NewComponent("Welririx.Inventory.VendorCatalogCollection");
                    DBOperativeCollection ops = new DBOperativeCollection();

                    string BundleName = "Inventory";
                    string commonId = "VendorCatalog.Vendor.Code";
                    // The three filters match catalog rows with the same vendor code and vendor
                    // part number that are not deleted.
                    ops.Add(new IDOperativeByCommonID(BundleName, commonId, ComparisonOperator.Equals, comp.Vendor.Code));
                    commonId = "VendorCatalog.VendorPartNumber";
                    ops.Add(new IDOperativeByCommonID(BundleName, commonId, ComparisonOperator.Equals, comp.VendorPartNumber));
                    commonId = "VendorCatalog.IsDeleted";
                    ops.Add(new IDOperativeByCommonID(BundleName, commonId, ComparisonOperator.Equals, 0));

                    // This assignment replaces the part-load result. Any rows found, or a failed
                    // query, block the save and open the "VendorPartAlreadyExists" message.
                    result = vendorCatalogs.Load(ops);
                    if (!result.IsSuccess || !result.IsNoDataFound)
                    {
                        saveRecord = false;
                        string locale = "VendorPartAlreadyExists";
                        result += LoadLocalString(ref locale, locale);
                        result += OpenMessageBox(locale);
                    }
                }
                else
                {
                    saveRecord = false;
                }
                // Page validation runs even when saveRecord is already false, so control messages
                // still appear. Nothing is written unless both checks pass.
                if (ValidatePageControls())
                {
                    if (saveRecord)
                    {
                        try
                        {
                            comp.BeginTransaction();
                            comp.IsDeleted = 0;
                            // This flag is set on the component before Add runs.
                            comp.ProcessCollectionsRecursively = true;
                            result = comp.Add();
                            if (result.IsSuccess)
                            {
                                result = comp.CommitTransaction();

                                if (result.IsSuccess)
                                {
                                    // These values are stored only after a successful commit, for
                                    // InitialLoad to show on the confirmation page.
                                    SaveStateValue("VendorPartNumber", comp.VendorPartNumber);
                                    SaveStateValue("VendorPartDescription", comp.VendorPartNumberDescription);

                                    result = this.SetViewPage(this.PagePath + "/PostAddVendorCatalog.aspx");
                                }
                            }
                            else
                            {
                                // A failed Add is rolled back. Only code 6011 becomes a message on
                                // the vendor part number box; other failures are returned in
                                // result.
                                comp.RollBackTransaction();
                                if (result.Code == 6011L)
                                {
                                    result = base.Page.AddCommand(new CmdSetValidationMsg("ebVendorPartNumber", "Vendor Part Number should be unique. A part with the same number already exists."));
                                }
                            }
                        }
                        catch (ResultException e)
                        {
                            // Code 6007 from a thrown ResultException becomes a message on the
                            // same box. Every thrown ResultException is rolled back.
                            if (e.Result.Code == 6007L)
                            {
                                result = base.Page.AddCommand(new CmdSetValidationMsg("ebVendorPartNumber", "Part Number should be unique. A part with the same number already exists."));
                            }
                            comp.RollBackTransaction();
                        }
                    }
                }
            }

            return result;
        }

        public Result ClearForm()
        {
            Result result = Result.Success;
            IDictionaryEnumerator ide = VContext.ControlValues.GetEnumerator();
            ArrayList keys = new ArrayList();
            while (ide.MoveNext())
            {
                // Matches "eb" anywhere in the key, not only as a prefix. For example, both
                // "ebVendor" and "webField" would be cleared.
                if (ide.Key.ToString().IndexOf("eb") != -1)
                {
                    keys.Add(ide.Key.ToString());
                }
            }
            // Keys are collected first, so control values are not set while the dictionary
            // enumerator is still walking them.
            foreach (object k in keys)
            {
                // Only the last SetControlValue result is returned. With no matching keys the
                // result stays Success.
                result = SetControlValue(k.ToString(), "");
            }

            return result;
        }

        public Result OpenPartPopup()
        {
            // Passes the current value of the control whose name contains the event source's ID,
            // so the popup opens on what the user typed.
            string partNumber = GetControlValueContaining(VContext.SourceID).ToString();
            return CallChildApplet("Welririx.Inventory.Setup.PartPopupApplet", new EventDelegate(PartPopupClosed), partNumber);
        }

        public Result PartPopupClosed(params object[] info)
        {
            Result result = Result.Success;
            // A bool first element is ignored and leaves the inputs unchanged.
            if (info != null && info.Length > 0 && !(info[0] is bool))
            {
                string partNumber = info[0].ToString();
                string partDescription = "";
                IPartCatalog part = (IPartCatalog)this.NewComponent("Welririx.Inventory.PartCatalog");
                if (part != null)
                {
                    part.PartNumber = partNumber;
                    result += part.Load();
                    if (result.IsSuccess && !result.IsNoDataFound)
                    {
                        // If the part is not found, the number is still written and the
                        // description is left empty.
                        partDescription = part.Description;
                    }
                }

                result = SetControlValue("ebPartNumber", partNumber);
                result = SetControlValue("ebPartDescription", partDescription);
            }
            return result;
        }

        public Result OpenMfrLookupWin()
        {
            Result result = Result.Success;
            string partNumber = GetControlValue("ebPartNumber").ToString();
            // The manufacturer lookup is not opened until a part number is entered. Otherwise a
            // validation message is added to ebPartNumber.
            if (partNumber == null || partNumber.Length == 0)
            {
                result = base.Page.AddCommand(new CmdSetValidationMsg("ebPartNumber", "Specify a Part Number."));
            }
            else
            {
                // Stored in state, where GetPartNumber reads it back.
                SaveStateValue("PartNumber", partNumber);
                result = this.CallChildApplet("Welririx.Inventory.VendorPartCatalog.ManufacturerPartLookupApplet", new EventDelegate(OnSelectMfrPart), null);
            }
            return result;
        }

        public Result OnSelectMfrPart(params object[] obj)
        {
            Result result = Result.Success;
            if (obj != null && obj.Length > 0 && obj[0] is GridState)
            {
                GridState gs = (GridState)obj[0];
                if (gs != null && gs.SelectedRows.Count > 0)
                {
                    IVendorCatalog comp = (IVendorCatalog)CompList.GetByID(m_VENDORCATALOG);
                    if (comp != null)
                    {
                        try
                        {
                            IManufacturerCrossReference xrefComp;

                            foreach (GridState.GridRow gr in gs.SelectedRows)
                            {
                                xrefComp = (IManufacturerCrossReference)ServerApplication.NewComponent("Welririx.Inventory.ManufacturerCrossReference", null, CurrentUser);
                                if (xrefComp != null)
                                {
                                    xrefComp.ManufacturerCatalog.ManufacturerPartNumber = gr.Cells["ManufacturerPartNumber"].Value.ToString();
                                    // int.Parse throws on a non-numeric key. The catch below turns
                                    // that into an error box, and rows after it are not added.
                                    xrefComp.ManufacturerCatalog.ManufacturerCatalogKey = int.Parse(gr.Cells["ManufacturerCatalogKey"].Value.ToString());
                                    xrefComp.ManufacturerCatalog.Manufacturer.Code = gr.Cells["Manufacturer.Code"].Value.ToString();
                                    xrefComp.AddedBy = CurrentUser.Employee.ToString();
                                    xrefComp.AddedDateTime = DateTime.Now;
                                }
                                // A row that fails to add is kept in result, so the grid is not
                                // refreshed.
                                result += comp.VendorParts.AddUnique(xrefComp);
                            }

                            if (result.IsSuccess)
                            {
                                GridState gridState = (GridState)GetControlValue("gdManufacturer");
                                // The grid is refreshed only when every selected row was added
                                // successfully.
                                gridState.Refresh(true);
                            }
                        }
                        catch (Exception ex)
                        {
                            OpenErrorBox(ex);
                        }
                    }
                }
            }
            return result;
        }

        protected override Result DeleteGridRows(GridState gs, string comp)
        {
            Result result = Result.Success;
            // gs.Bind names the component property that holds the grid's cross-reference
            // collection.
            ComponentCollection col = (ComponentCollection)GetComponentProperty(gs.Bind);
            int key = 0;

            IEnumerator enumerator = gs.DeletedKeys.GetEnumerator();
            while (enumerator.MoveNext())
            {
                // Each deleted key is parsed and matched against ManufacturerCatalogKey. For
                // example, deleted keys "12" and "40" remove the entries with keys 12 and 40.
                key = int.Parse(enumerator.Current.ToString());
                foreach (IManufacturerCrossReference xrefComp in col)
                {
                    if (xrefComp.ManufacturerCatalog.ManufacturerCatalogKey == key)
                    {
                        // Only the first match is removed. The break also ends the foreach before
                        // the collection it walks is changed again.
                        result = col.Remove(xrefComp);
                        break;
                    }
                }
            }
            // result holds only the last Remove. A key with no match leaves it unchanged.
            if (result.IsSuccess)
            {
                gs.Refresh(true);
            }
            return result;
        }

        public Result RestartProcess()
        {
            Result result = Result.Success;

            try
            {
                // Resetting state and the component first means InitView shows an empty entry page
                // rather than the last entry.
                result = SetDefaultValues();
                if (result.IsSuccess)
                {
                    result = InitView();
                }
            }
            catch (Exception ex)
            {
                OpenErrorBox(ex);
            }

            return result;
        }

        public Result OpenInfoviewer()
        {
            Result result = Result.Success;
            try
            {
                IVendorCatalog comp = (IVendorCatalog)CompList.GetByID(m_VENDORCATALOG);
                if (comp != null)
                {
                    // Opens the viewer with the component's VendorCatalogKey and passes no
                    // callback, so nothing on this page changes when it closes.
                    result = CallChildApplet("Welririx.Inventory.VendorPartCatalog.VendorInfoViewerApplet", null, comp.VendorCatalogKey);
                }
            }
            catch (Exception ex)
            {
                OpenErrorBox(ex);
            }
            return result;
        }

        public Result OnVendorPopup()
        {
            Result result = Result.Success;
            // The cast to string assumes the vendor control holds a string value.
            string vendorCode = (string)GetControlValueContaining("ebVendor");
            result = CallChildApplet("Welririx.Resources.VendorPopupApplet", new EventDelegate(OnVendorPopupClosed), vendorCode);
            return result;
        }

        public Result OnVendorPopupClosed(params object[] parameters)
        {
            Result result = Result.Success;
            if (parameters != null && parameters.Length > 0)
            {
                string vendor = parameters[0].ToString();
                // The plain control name is decorated before setting the value, whereas
                // OnVendorPopup reads the control by a name match.
                string vendorControl = GetDecoratedName("ebVendor");
                result += SetControlValue(vendorControl, vendor);
            }
            return result;
        }
    }
}
