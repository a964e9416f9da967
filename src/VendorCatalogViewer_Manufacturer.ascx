<%@ Control Language="C#" %>
<%@ Register TagPrefix="w" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Platform" %>
<w:Grid ID="gdManufacturer" Bind="VendorCatalog.VendorParts" Columns="ManufacturerCatalog.ManufacturerCatalogKey,ManufacturerCatalog.ManufacturerPartNumber,ManufacturerCatalog.Manufacturer.Code" runat="server" />
