<%@ Control Language="C#" Inherits="Welririx.Inventory.VendorPartCatalog.VendorCatalogViewer_Purchasing" %>
<%@ Register TagPrefix="w" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Platform" %>
<w:EditBox ID="ebUnitOfPurchase" Caption="Unit of Purchase" Bind="VendorCatalog.UnitOfPurchase" runat="server" />
<w:EditBox ID="ebMinPurchaseQty" Caption="Min Purchase Qty" Bind="VendorCatalog.MinPurchaseQty" Numeric="true" runat="server" />
<w:EditBox ID="ebQtyPerUOP" Caption="Qty per UOP" Bind="VendorCatalog.QtyPerUOP" Numeric="true" runat="server" />
<w:GroupBox ID="gbLatestPurchase" GroupingText="Latest Purchase" runat="server">
<w:EditBox ID="ebDate" Caption="Date" Bind="VendorCatalog.LatestPurchaseDate" ReadOnly="true" runat="server" />
<w:EditBox ID="ebCost" Caption="Cost" Bind="VendorCatalog.LatestCost" ReadOnly="true" runat="server" />
<w:EditBox ID="ebQuantity" Caption="Quantity" Bind="VendorCatalog.LatestQuantity" ReadOnly="true" runat="server" />
<w:EditBox ID="ebLeadTime" Caption="Lead Time (days)" Bind="VendorCatalog.LeadTime" ReadOnly="true" runat="server" />
</w:GroupBox>
