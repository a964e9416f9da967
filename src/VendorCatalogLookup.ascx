<%@ Control Language="C#" %>
<%@ Register TagPrefix="w" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Platform" %>
<w:EditBox ID="ebPartNo" Caption="Part Number" SearchField="VendorCatalog.Part.PartNumber" Popup="OpenPartPopup" runat="server" />
<w:EditBox ID="ebVendor" Caption="Vendor" SearchField="VendorCatalog.Vendor.Code" Popup="OnVendorPopup" runat="server" />
<w:Grid ID="gdVendorCatalogLookup" Collection="Welririx.Inventory.VendorCatalogCollection" Columns="VendorCatalogKey,Part.PartNumber,Vendor.Code,VendorPartNumber,VendorPartNumberDescription" runat="server" />
<w:TextButton Command="OnVendorPartDelete" Text="Delete" runat="server" />
