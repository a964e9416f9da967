<%@ Page Language="C#" Inherits="Welririx.Inventory.VendorPartCatalog.VendorCatalogViewer" %>
<%@ Register TagPrefix="w" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Platform" %>
<!DOCTYPE html>
<html><body><form runat="server">
<w:GroupBox ID="GroupBox1" GroupingText="Vendor Catalog" runat="server">
<w:EditBox ID="ebPartNumber" Caption="Part Number" Bind="VendorCatalog.Part.PartNumber" Required="true" Popup="OpenPartPopup" runat="server" />
<w:EditBox ID="ebPartDescription" Caption="Part Description" Bind="VendorCatalog.Part.Description" ReadOnly="true" runat="server" />
<w:EditBox ID="ebVendor" Caption="Vendor" Bind="VendorCatalog.Vendor.Code" Required="true" Popup="OnVendorPopup" runat="server" />
<w:EditBox ID="ebVendorPartNumber" Caption="Vendor Part Number" Bind="VendorCatalog.VendorPartNumber" Required="true" runat="server" />
<w:EditBox ID="ebVendorPartDescription" Caption="Vendor Part Description" Bind="VendorCatalog.VendorPartNumberDescription" runat="server" />
<w:CheckBox ID="cbIsManufacturer" Text="Is Manufacturer" Bind="VendorCatalog.IsManufacturer" runat="server" />
<w:CheckBox ID="cbIsPrimary" Text="Is Primary" Bind="VendorCatalog.IsPrimary" runat="server" />
</w:GroupBox>
<w:TabPane ID="tpVCInfoViewer" runat="server">
<w:TabPage ID="tabPurchasing" GroupingText="Purchasing" Moniker="Welririx.Inventory.VendorPartCatalog.VendorInfoViewerApplet" Method="SwapTab_Purchasing" runat="server" />
<w:TabPage ID="tabWarranty" GroupingText="Warranty" Moniker="Welririx.Inventory.VendorPartCatalog.VendorInfoViewerApplet" Method="SwapTab_Warranty" runat="server" />
<w:TabPage ID="tabManufacturer" GroupingText="Manufacturer" Moniker="Welririx.Inventory.VendorPartCatalog.VendorInfoViewerApplet" Method="SwapTab_Manufacturer" runat="server" />
<w:TabPage ID="tabComments" GroupingText="Comments" Moniker="Welririx.Inventory.VendorPartCatalog.VendorInfoViewerApplet" Method="SwapTab_Comments" runat="server" />
<w:TabPage ID="tabDiscounts" GroupingText="Discounts" Moniker="Welririx.Inventory.VendorPartCatalog.VendorInfoViewerApplet" Method="SwapTab_Discounts" runat="server" />
</w:TabPane>
<w:NavigationBar ID="nbVendorCatalogViewer" runat="server">
<w:TextButton Command="InfoPrevious" Text="Previous" runat="server" />
<w:TextButton Command="InfoNext" Text="Next" runat="server" />
<w:TextButton Command="UpdateVendorCatalog" Text="Update" runat="server" />
<w:TextButton Command="OpenMfrLookupWin" Text="Attach Manufacturer Parts" runat="server" />
</w:NavigationBar>
</form></body></html>
