<%@ Page Language="C#" Inherits="Welririx.Inventory.VendorPartCatalog.PostAddVendorCatalog" %>
<%@ Register TagPrefix="w" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Platform" %>
<!DOCTYPE html>
<html><body><form runat="server">
<w:GroupBox ID="GroupBox1" GroupingText="Vendor catalog entry saved" runat="server">
<w:TextTemplate ID="ttHeader" runat="server"><w:Label ID="label1" Text="Saved vendor part " runat="server" /><w:Label runat="server" /></w:TextTemplate>
<w:TextTemplate ID="ttVenPrtno" runat="server"><w:Label ID="label2" Text="Vendor Part Number: " runat="server" /><w:Label ID="lbNumber" runat="server" /></w:TextTemplate>
<w:TextTemplate ID="ttVenDesc" runat="server"><w:Label Text="Vendor Part Description: " runat="server" /><w:Label runat="server" /></w:TextTemplate>
</w:GroupBox>
<w:GroupBox ID="GroupBox2" runat="server">
<w:NavigationBar ID="NavigationBar1" runat="server">
<w:TextButton Command="RestartProcess" Text="Add Another" runat="server" />
<w:TextButton Command="OpenInfoviewer" Text="Open in Info Viewer" runat="server" />
</w:NavigationBar>
</w:GroupBox>
</form></body></html>
