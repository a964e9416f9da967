/*
 * Drives the vendor lookup screens through the running site, with one Browser per test in the
 * shared Site fixture. The constructor resets the database and inserts four vendor catalog rows.
 * Because identities restart, they get keys 1 to 4 in insert order. Key 1 is a deleted A-1 that
 * the searches must hide. Two cross references hang on key 2 and one on key 3.
 */
using Xunit;

namespace Welririx.Inventory.Tests
{
	/// <summary>VendorLookupApplet and VendorLookupPopupApplet started from the start page.</summary>
	[Collection("Site")]
	public class LookupTests
	{
		readonly Browser browser = new Browser();

		public LookupTests()
		{
			Database.Reset();
			Database.Execute("insert into Inventory.PRTVENCT (PARTKEY, VENDORKEY, VENDPRTNO, Deleted) values (1, 1, 'A-1', 1), (1, 1, 'A-1', 0), (2, 2, 'G-1', 0), (2, 1, 'A-2', 0);"
				+ "insert into Inventory.MFRXREF (VENDCATKEY, MFRCATKEY) values (2, 1), (2, 2), (3, 4);");
		}

		[Fact]
		public void SearchListsLiveEntriesFilteredByPartAndVendorFromTheirPopups()
		{
			browser.Open("/").Press("VendorLookupApplet").Press("PerformSearch");
			// The listing shows key, part, vendor and number for each live row, keys 2 to 4 in
			// order; the row indexes used in later tests rely on that order.
			Assert.Contains("2 P-100 ACME A-1 3 P-200 GLOBAL G-1 4 P-200 ACME A-2", browser.Text);
			Assert.DoesNotContain(" 1 P-100", browser.Text);

			// The typed prefixes filter the popups, and choosing each popup's first row fills
			// P-200 and ACME back into the boxes.
			browser.Press("OpenPartPopup", "ebPartNo", "P-2").Press("DefaultSelectRule", "gdResults$s0", "on");
			browser.Press("OnVendorPopup", "ebVendor", "AC").Press("DefaultSelectRule", "gdResults$s0", "on");
			Assert.Equal("P-200", browser.Value("ebPartNo"));
			Assert.Equal("ACME", browser.Value("ebVendor"));
			browser.Press("PerformSearch");
			Assert.Contains("4 P-200 ACME A-2", browser.Text);
			Assert.DoesNotContain("G-1", browser.Text);
		}

		[Fact]
		public void DeleteAsksToSelectThenConfirmsAndMarksTheSelectedDeleted()
		{
			browser.Open("/").Press("VendorLookupApplet").Press("PerformSearch").Press("OnVendorPartDelete");
			Assert.Contains("Select at least one item.", browser.Text);

			// Rows 0 and 1 are keys 2 and 3 in the listing. Cancel on the confirmation page leaves
			// all three live rows untouched.
			browser.Press("OnVendorPartDelete", "gdVendorCatalogLookup$s0", "on", "gdVendorCatalogLookup$s1", "on");
			Assert.Contains("/VendorPartDeleteConfirm.aspx?app=", browser.Url);
			browser.Press("OnDeleteConfirmCancel");
			Assert.Equal(3, Database.Count("Inventory.PRTVENCT where Deleted = 0"));

			browser.Press("OnVendorPartDelete", "gdVendorCatalogLookup$s0", "on", "gdVendorCatalogLookup$s1", "on").Press("OnDeleteConfirmOK");
			Assert.Contains("/Search.axd?layout=", browser.Url);
			Assert.Contains("4 P-200 ACME A-2", browser.Text);
			Assert.DoesNotContain("G-1", browser.Text);
			// The test expects key 2 to end at Deleted 2 and key 3 at Deleted 1, with the cross
			// references of both removed from MFRXREF.
			Assert.Equal(1, Database.Count("Inventory.PRTVENCT where VENDCATKEY = 2 and Deleted = 2"));
			Assert.Equal(1, Database.Count("Inventory.PRTVENCT where VENDCATKEY = 3 and Deleted = 1"));
			Assert.Equal(0, Database.Count("Inventory.MFRXREF"));
		}

		[Fact]
		public void PopupOpensFilledAndHandsBackTheOneSelectedKey()
		{
			// vendorKey and vendorPartNumber are start-page fields handed to the popup, which
			// opens with the number and vendor 2's code, GLOBAL, filled in.
			browser.Open("/").Press("VendorLookupPopupApplet", "vendorKey", "2", "vendorPartNumber", "G");
			Assert.Contains("/VendorPartCatalogPopup.aspx?app=", browser.Url);
			Assert.Equal("G", browser.Value("SearchEdit_ebVendorPartNumber"));
			Assert.Equal("GLOBAL", browser.Value("SearchEdit_ebVendor"));

			browser.Press("PerformSearch", "SearchEdit_ebVendor", "", "SearchEdit_ebVendorPartNumber", "");
			// With two rows selected the popup stays open. Posting again without row 0, since a
			// null value leaves the field out, keeps only row 1, key 3, to hand back.
			browser.Press("DefaultSelectRule", "sGridVendorCatalog$s0", "on", "sGridVendorCatalog$s1", "on");
			Assert.Contains("/VendorPartCatalogPopup.aspx?app=", browser.Url);
			browser.Press("DefaultSelectRule", "sGridVendorCatalog$s0", null);
			Assert.Contains("Returned VendorCatalogKey: 3", browser.Text);
		}
	}
}
