/*
 * Tests the info viewer for a saved entry. The constructor resets the database, saves
 * P-100/ACME/A-1 through SetupTests.Save, keeps the confirmation page's address in setupUrl, then
 * opens the viewer. Each test therefore starts on VendorCatalogViewer showing that entry.
 */
using Xunit;

namespace Welririx.Inventory.Tests
{
	/// <summary>VendorInfoViewerApplet opened from the setup screen.</summary>
	[Collection("Site")]
	public class ViewerTests
	{
		readonly Browser browser = new Browser();
		/// <summary>
		/// The confirmation page's path and query. A test can reopen it in the same cookie session
		/// to start another entry.
		/// </summary>
		string setupUrl;

		public ViewerTests()
		{
			Database.Reset();
			browser.Open("/").Press("VendorSetupApplet");
			SetupTests.Save(browser, "P-100", "ACME", "A-1");
			setupUrl = browser.Url;
			browser.Press("OpenInfoviewer");
		}

		[Fact]
		public void ShowsTheEntryAndItsFiveTabs()
		{
			Assert.Contains("/VendorCatalogViewer.aspx?app=", browser.Url);
			Assert.Equal("Hex bolt M8x20", browser.Value("ebPartDescription"));
			Assert.Equal("ACME", browser.Value("ebVendor"));
			// The 10 typed at save comes back formatted with two decimals.
			Assert.Equal("10.00", browser.Value("ebMinPurchaseQty"));
			foreach (string tab in new[] { "Purchasing", "Latest Purchase", "Warranty Period", "Manufacturer", "Comments", "No discounts are recorded" })
				Assert.Contains(tab, browser.Text);
		}

		[Fact]
		public void UpdateSavesTheEditsAndANumericBoxWithLettersSavesNothing()
		{
			browser.Press("UpdateVendorCatalog", "ebVendorPartDescription", "Zinc bolt", "ebMinPurchaseQty", "25");
			Assert.Contains("The record was saved.", browser.Text);
			Assert.Equal(1, Database.Count("Inventory.PRTVENCT where VENDPRTDESC = 'Zinc bolt' and MINPURQTY = 25"));

			// With letters in the quantity box nothing is written, so the row still holds the
			// first update's values.
			browser.Press("UpdateVendorCatalog", "ebVendorPartDescription", "Brass bolt", "ebMinPurchaseQty", "abc");
			Assert.Contains("Must be a number.", browser.Text);
			Assert.DoesNotContain("The record was saved.", browser.Text);
			Assert.Equal(1, Database.Count("Inventory.PRTVENCT where VENDPRTDESC = 'Zinc bolt' and MINPURQTY = 25"));
		}

		[Fact]
		public void AttachSavesAtOnceAndAsksForAPartNumberWhenEmpty()
		{
			// Row 1 is BB-M8-20, catalog key 2. In the viewer its cross reference is written at
			// once, without pressing a save.
			browser.Press("OpenMfrLookupWin").Press("DefaultSelectRule", "gdMfrPartResults$s1", "on");
			Assert.Contains("/VendorCatalogViewer.aspx?app=", browser.Url);
			Assert.Contains("2 BB-M8-20 MFB", browser.Text);
			Assert.Equal(1, Database.Count("Inventory.MFRXREF where MFRCATKEY = 2"));

			browser.Press("OpenMfrLookupWin", "ebPartNumber", "");
			Assert.Contains("Specify a Part Number.", browser.Text);
		}

		[Fact]
		public void PartAndVendorPopupsFillTheirBoxes()
		{
			browser.Press("OpenPartPopup", "ebPartNumber", "P-3").Press("DefaultSelectRule", "gdResults$s0", "on");
			Assert.Equal("P-300", browser.Value("ebPartNumber"));
			Assert.Equal("V-belt A42", browser.Value("ebPartDescription"));
			browser.Press("OnVendorPopup", "ebVendor", "NO").Press("DefaultSelectRule", "gdResults$s0", "on");
			Assert.Equal("NORTH", browser.Value("ebVendor"));
		}

		[Fact]
		public void PreviousAndNextShowTheOtherEntryAndUpdateWritesIt()
		{
			// Back in the setup flow, a second entry, G-1, is saved and opened. Previous moves to
			// A-1, the update changes only that row, and Next returns to G-1.
			browser.Open(setupUrl).Press("RestartProcess");
			SetupTests.Save(browser, "P-200", "GLOBAL", "G-1").Press("OpenInfoviewer");
			Assert.Equal("G-1", browser.Value("ebVendorPartNumber"));

			browser.Press("InfoPrevious");
			Assert.Equal("A-1", browser.Value("ebVendorPartNumber"));
			browser.Press("UpdateVendorCatalog", "ebVendorPartDescription", "Changed");
			Assert.Equal(1, Database.Count("Inventory.PRTVENCT where VENDPRTNO = 'A-1' and VENDPRTDESC = 'Changed'"));
			Assert.Equal(0, Database.Count("Inventory.PRTVENCT where VENDPRTNO = 'G-1' and VENDPRTDESC = 'Changed'"));
			Assert.Equal("G-1", browser.Press("InfoNext").Value("ebVendorPartNumber"));
		}
	}
}
