<%@ Control Language="C#" %>
<%@ Register TagPrefix="w" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Platform" %>
<w:HTMLComments ID="HTMLComments" Bind="VendorCatalog.Comments" runat="server" />
