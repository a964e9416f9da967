<%@ Page Language="C#" Inherits="Welririx.Inventory.VendorPartCatalog.VendorPartDeleteConfirm" %>
<%@ Register TagPrefix="w" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Platform" %>
<!DOCTYPE html>
<html><body><form runat="server">
<w:GroupBox ID="GroupBox1" GroupingText="Delete the selected vendor parts?" runat="server">
<w:NavigationBar ID="NavigationBar1" runat="server">
<w:TextButton ID="tbVendPartDeleteConfirm" Command="OnDeleteConfirmOK" Text="OK" runat="server" />
<w:TextButton Command="OnDeleteConfirmCancel" Text="Cancel" runat="server" />
</w:NavigationBar>
</w:GroupBox>
</form></body></html>
