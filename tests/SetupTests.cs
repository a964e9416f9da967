/*
 * Tests the vendor catalog entry page through the site. The constructor resets the database and
 * opens VendorSetupApplet from the start page, so each test begins on a blank AddToVendorCatalog
 * page. The Save helpers fill the page and press SaveVendorCatalog; the static one also serves
 * ManufacturerLookupTests and ViewerTests, which need a saved entry to start from. Tests check
 * both the page that comes back and the rows in PRTVENCT.
 */
using Xunit;

namespace Welririx.Inventory.Tests
{
	/// <summary>VendorSetupApplet started from the start page.</summary>
	[Collection("Site")]
	public class SetupTests
	{
		readonly Browser browser = new Browser();

		public SetupTests()
		{
			Database.Reset();
			browser.Open("/").Press("VendorSetupApplet");
		}

		Browser Save(string part, string vendor, string vendorPartNumber, params string[] fields)
		{
			return Save(browser, part, vendor, vendorPartNumber, fields);
		}

		/// <summary>Fills the entry page and presses Save, then again with fields changed if any.</summary>
		internal static Browser Save(Browser browser, string part, string vendor, string vendorPartNumber, params string[] fields)
		{
			// Each save also fills the description "Bolt " plus the number, a minimum quantity of
			// 10 and the primary box. The row check in SaveWritesTheEntry looks for these values.
			browser.Press("SaveVendorCatalog", "ebPartNumber", part, "ebVendor", vendor, "ebVendorPartNumber", vendorPartNumber,
				"ebVendorPartDescription", "Bolt " + vendorPartNumber, "ebMinPurchaseQty", "10", "cbIsPrimary", "on");
			// The second press posts whatever page the first returned, so it suits a save that
			// stayed on the entry page, such as one that failed validation.
			return fields.Length > 0 ? browser.Press("SaveVendorCatalog", fields) : browser;
		}

		[Fact]
		public void OpensCreateVendorCatalogOnANewEntry()
		{
			Assert.Contains("/AddToVendorCatalog.aspx?app=", browser.Url);
			Assert.Contains("Create Vendor Catalog", browser.Text);
			Assert.Equal("", browser.Value("ebPartNumber"));
			Assert.Equal("", browser.Value("ebVendorPartNumber"));
		}

		[Fact]
		public void PartPopupFillsPartNumberAndDescriptionAndCancelChangesNothing()
		{
			// The prefix P-2 matches only P-200 in the popup, and selecting it fills the
			// description as well. Cancel from a reopened popup returns without changing the box.
			browser.Press("OpenPartPopup", "ebPartNumber", "P-2");
			Assert.Contains("PartPopup.ascx", browser.Url);
			Assert.DoesNotContain("P-100", browser.Text);
			browser.Press("DefaultSelectRule", "gdResults$s0", "on");
			Assert.Equal("P-200", browser.Value("ebPartNumber"));
			Assert.Equal("Ball bearing 6204", browser.Value("ebPartDescription"));

			browser.Press("OpenPartPopup").Press("Cancel");
			Assert.Contains("/AddToVendorCatalog.aspx?app=", browser.Url);
			Assert.Equal("P-200", browser.Value("ebPartNumber"));
		}

		[Fact]
		public void VendorPopupFillsTheVendorCode()
		{
			browser.Press("OnVendorPopup", "ebVendor", "GL").Press("DefaultSelectRule", "gdResults$s0", "on");
			Assert.Equal("GLOBAL", browser.Value("ebVendor"));
		}

		[Fact]
		public void SaveWritesTheEntryAndShowsTheConfirmation()
		{
			Save("P-100", "ACME", "A-1");
			Assert.Contains("/PostAddVendorCatalog.aspx?app=", browser.Url);
			Assert.Contains("Vendor Part Number: A-1", browser.Text);
			Assert.Contains("Vendor Part Description: Bolt A-1", browser.Text);
			// PARTKEY 1 and VENDORKEY 1 are P-100 and ACME in the sample data. EMP01 is the
			// signed-in user's employee code, which User reads from the EmployeeCode setting.
			Assert.Equal(1, Database.Count("Inventory.PRTVENCT where VENDPRTNO = 'A-1' and Deleted = 0 and PARTKEY = 1 and VENDORKEY = 1"
				+ " and MINPURQTY = 10 and ISPRIMARY and not ISMFR and ADDEDBY = 'EMP01'"));
		}

		[Fact]
		public void SaveOfALiveVendorPartNumberWritesNothing()
		{
			Save("P-100", "ACME", "A-1").Press("RestartProcess");
			// The same vendor and number under another part gets the vendor-specific message. The
			// third save, posted from the page the second one left, uses another vendor and gets
			// the general uniqueness message instead.
			Save("P-200", "ACME", "A-1");
			Assert.Contains("This vendor already has a vendor part with this number.", browser.Text);
			Save("P-200", "GLOBAL", "A-1");
			Assert.Contains("Vendor Part Number should be unique.", browser.Text);
			Assert.Contains("/AddToVendorCatalog.aspx?app=", browser.Url);
			Assert.Equal(1, Database.Count("Inventory.PRTVENCT"));
		}

		[Fact]
		public void SaveWithAPartNotOnFileWritesNothing()
		{
			// P-900 is not in the sample data, so the page stays on the entry form and no row is
			// written.
			Save("P-900", "ACME", "A-1");
			Assert.Contains("/AddToVendorCatalog.aspx?app=", browser.Url);
			Assert.Equal(0, Database.Count("Inventory.PRTVENCT"));
		}

		[Fact]
		public void SaveWithAnEmptyRequiredBoxAndLettersInANumericBoxShowsAMessageBesideEach()
		{
			// The first press fails on the empty number. The second press, inside Save, posts abc
			// into the quantity box. Both messages then appear, and the typed text is kept.
			Save("P-100", "ACME", "", "ebQtyPerUOP", "abc");
			Assert.Contains("Vendor Part Number * Required.", browser.Text);
			Assert.Contains("Must be a number.", browser.Text);
			Assert.Equal("abc", browser.Value("ebQtyPerUOP"));
			Assert.Equal(0, Database.Count("Inventory.PRTVENCT"));
		}

		[Fact]
		public void OpenInTheInfoViewerShowsTheSavedEntry()
		{
			Save("P-100", "ACME", "A-1").Press("OpenInfoviewer");
			Assert.Contains("/VendorCatalogViewer.aspx?app=", browser.Url);
			Assert.Equal("A-1", browser.Value("ebVendorPartNumber"));
		}

		[Fact]
		public void ClearEmptiesTheBoxes()
		{
			// Values typed in the same post as Clear are not kept.
			browser.Press("ClearForm", "ebPartNumber", "P-100", "ebVendorPartNumber", "A-1", "ebMinPurchaseQty", "5");
			Assert.Equal("", browser.Value("ebPartNumber"));
			Assert.Equal("", browser.Value("ebVendorPartNumber"));
			Assert.Equal("", browser.Value("ebMinPurchaseQty"));
		}

		[Fact]
		public void RestartStartsAnotherEntry()
		{
			// Restart after a save gives a blank entry, and the next save adds a second row.
			Save("P-100", "ACME", "A-1").Press("RestartProcess");
			Assert.Contains("/AddToVendorCatalog.aspx?app=", browser.Url);
			Assert.Equal("", browser.Value("ebVendorPartNumber"));
			Save("P-200", "GLOBAL", "G-1");
			Assert.Contains("Vendor Part Number: G-1", browser.Text);
			Assert.Equal(2, Database.Count("Inventory.PRTVENCT"));
		}
	}
}
