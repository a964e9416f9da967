<%@ Control Language="C#" %>
<%@ Register TagPrefix="w" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Platform" %>
<w:EditBox ID="SearchEdit_ebPartNumber" Caption="Part Number" SearchField="PartCatalog.PartNumber" runat="server" />
<w:Grid ID="gdResults" Collection="Welririx.Inventory.PartCatalogCollection" Columns="PartNumber,Description" Selectable="true" runat="server" />
<w:TextButton Command="Cancel" Text="Cancel" runat="server" />
