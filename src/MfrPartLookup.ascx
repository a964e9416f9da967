<%@ Control Language="C#" %>
<%@ Register TagPrefix="w" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Platform" %>
<w:EditBox ID="ebMfrCode" Caption="Manufacturer" SearchField="ManufacturerCatalog.Manufacturer.Code" Popup="OnManufacturerPopup" runat="server" />
<w:Grid ID="gdMfrPartResults" Collection="Welririx.Inventory.ManufacturerCatalogCollection" Columns="ManufacturerCatalogKey,ManufacturerPartNumber,Manufacturer.Code" Editable="ManufacturerPartNumber" Selectable="true" runat="server" />
<w:TextButton Command="ApplyChanges" Source="gdMfrPartResults" Text="Apply" runat="server" />
