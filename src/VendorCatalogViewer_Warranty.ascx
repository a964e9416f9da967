<%@ Control Language="C#" %>
<%@ Register TagPrefix="w" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Platform" %>
<w:EditBox ID="ebWarrantyPeriod" Caption="Warranty Period (months)" Bind="VendorCatalog.WarrantyPeriod" Numeric="true" runat="server" />
<w:EditBox ID="ebWarrantyComments" Caption="Warranty Comments" Bind="VendorCatalog.WarrantyComments" runat="server" />
