<%@ Control Language="C#" %>
<%@ Register TagPrefix="w" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Platform" %>
<w:EditBox ID="SearchEdit_ebCode" Caption="Vendor" SearchField="Vendor.Code" runat="server" />
<w:Grid ID="gdResults" Collection="Welririx.Inventory.VendorCollection" Columns="Code,Name" Selectable="true" runat="server" />
<w:TextButton Command="Cancel" Text="Cancel" runat="server" />
