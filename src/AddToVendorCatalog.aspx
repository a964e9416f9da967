<%@ Page Language="C#" Inherits="Welririx.Inventory.VendorPartCatalog.AddToVendorCatalog" %>
<%@ Register TagPrefix="w" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Platform" %>
<!DOCTYPE html>
<html><body><form runat="server">
<w:EditBox ID="ebPartNumber" Caption="Part Number" Bind="VendorCatalog.Part.PartNumber" Required="true" Popup="OpenPartPopup" runat="server" />
<w:EditBox ID="ebPartDescription" Caption="Part Description" Bind="VendorCatalog.Part.Description" ReadOnly="true" runat="server" />
<w:EditBox ID="ebVendor" Caption="Vendor" Bind="VendorCatalog.Vendor.Code" Required="true" Popup="OnVendorPopup" runat="server" />
<w:EditBox ID="ebVendorPartNumber" Caption="Vendor Part Number" Bind="VendorCatalog.VendorPartNumber" Required="true" runat="server" />
<w:EditBox ID="ebVendorPartDescription" Caption="Vendor Part Description" Bind="VendorCatalog.VendorPartNumberDescription" runat="server" />
<w:GroupBox ID="gbPurchasinglInfo" GroupingText="Purchasing" runat="server">
<w:EditBox ID="ebUnitOfPurchase" Caption="Unit of Purchase" Bind="VendorCatalog.UnitOfPurchase" runat="server" />
<w:EditBox ID="ebMinPurchaseQty" Caption="Min Purchase Qty" Bind="VendorCatalog.MinPurchaseQty" Numeric="true" runat="server" />
<w:EditBox ID="ebQtyPerUOP" Caption="Qty per UOP" Bind="VendorCatalog.QtyPerUOP" Numeric="true" runat="server" />
<w:CheckBox ID="cbIsManufacturer" Text="Is Manufacturer" Bind="VendorCatalog.IsManufacturer" runat="server" />
<w:CheckBox ID="cbIsPrimary" Text="Is Primary" Bind="VendorCatalog.IsPrimary" runat="server" />
</w:GroupBox>
<w:GroupBox ID="gbWarrantyInfo" GroupingText="Warranty" runat="server">
<w:EditBox ID="ebWarrantyPeriod" Caption="Warranty Period (months)" Bind="VendorCatalog.WarrantyPeriod" Numeric="true" runat="server" />
<w:EditBox ID="ebWarrantyComments" Caption="Warranty Comments" Bind="VendorCatalog.WarrantyComments" runat="server" />
</w:GroupBox>
<w:GroupBox ID="gbComments" GroupingText="Comments" runat="server">
<w:HTMLComments ID="HTMLComments" Bind="VendorCatalog.Comments" runat="server" />
</w:GroupBox>
<w:Grid ID="gdManufacturer" Bind="VendorCatalog.VendorParts" Columns="ManufacturerCatalog.ManufacturerCatalogKey,ManufacturerCatalog.ManufacturerPartNumber,ManufacturerCatalog.Manufacturer.Code" KeyColumn="ManufacturerCatalog.ManufacturerCatalogKey" Deletable="true" runat="server" />
<w:NavigationBar ID="nbAddToVendorCatalog" runat="server">
<w:TextButton Command="SaveVendorCatalog" Text="Save" runat="server" />
<w:TextButton Command="ClearForm" Text="Clear" runat="server" />
<w:TextButton Command="OpenMfrLookupWin" Text="Attach Manufacturer Parts" runat="server" />
</w:NavigationBar>
</form></body></html>
