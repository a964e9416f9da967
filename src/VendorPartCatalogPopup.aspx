<%@ Page Language="C#" Inherits="Welririx.Inventory.VendorPartCatalog.VendorPartCatalogPopup" %>
<%@ Register TagPrefix="w" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Platform" %>
<!DOCTYPE html>
<html><body><form runat="server">
<w:EditBox ID="SearchEdit_ebVendorPartNumber" Caption="Vendor Part Number" SearchField="VendorCatalog.VendorPartNumber" runat="server" />
<w:EditBox ID="SearchEdit_ebVendor" Caption="Vendor" SearchField="VendorCatalog.Vendor.Code" Popup="OnVendorPopup" runat="server" />
<w:EditBox ID="ebPartNo" Caption="Part Number" SearchField="VendorCatalog.Part.PartNumber" Popup="OpenPartPopup" runat="server" />
<w:Grid ID="sGridVendorCatalog" Collection="Welririx.Inventory.VendorCatalogCollection" Columns="VendorCatalogKey,Part.PartNumber,Vendor.Code,VendorPartNumber,VendorPartNumberDescription" Selectable="true" runat="server" />
<w:TextButton Command="PerformSearch" Text="Search" runat="server" />
</form></body></html>
