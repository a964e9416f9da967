/*
 * Tests the manufacturer part lookup reached from the vendor setup page. The constructor resets
 * the database and presses VendorSetupApplet, so each test starts on a blank entry page. In the
 * sample data, part P-100 lists AF-8X20 from MFA and BB-M8-20 from MFB, while AF-8X20-OLD and
 * BB-6204 must stay out of its list.
 */
using Xunit;

namespace Welririx.Inventory.Tests
{
	/// <summary>ManufacturerPartLookupApplet opened from the setup screen.</summary>
	[Collection("Site")]
	public class ManufacturerLookupTests
	{
		readonly Browser browser = new Browser();

		public ManufacturerLookupTests()
		{
			Database.Reset();
			browser.Open("/").Press("VendorSetupApplet");
		}

		[Fact]
		public void AttachWithoutAPartNumberAsksForOne()
		{
			browser.Press("OpenMfrLookupWin");
			Assert.Contains("/AddToVendorCatalog.aspx?app=", browser.Url);
			Assert.Contains("Part Number * Specify a Part Number.", browser.Text);
		}

		[Fact]
		public void LookupListsThePartsLiveRowsFilteredByManufacturerAndApplyKeepsAnEdit()
		{
			browser.Press("OpenMfrLookupWin", "ebPartNumber", "P-100");
			Assert.Contains("MfrPartLookup.ascx", browser.Url);
			Assert.Contains("BB-M8-20", browser.Html);
			// The quotes make this match an exact attribute value, not the prefix of AF-8X20-OLD.
			Assert.Contains("\"AF-8X20\"", browser.Html);
			Assert.DoesNotContain("AF-8X20-OLD", browser.Html);
			Assert.DoesNotContain("BB-6204", browser.Html);

			browser.Press("OnManufacturerPopup", "ebMfrCode", "MFA").Press("DefaultSelectRule", "gdResults$s0", "on");
			Assert.Equal("MFA", browser.Value("ebMfrCode"));
			browser.Press("PerformSearch");
			Assert.DoesNotContain("BB-M8-20", browser.Html);

			// e0_1 is the edited cell in grid row 0. Apply keeps the edit on the page, and
			// selecting the row carries the changed number back to the entry page.
			browser.Press("ApplyChanges", "gdMfrPartResults$e0_1", "AF-8X20-B");
			Assert.Equal("AF-8X20-B", browser.Value("gdMfrPartResults$e0_1"));
			browser.Press("DefaultSelectRule", "gdMfrPartResults$s0", "on");
			Assert.Contains("1 AF-8X20-B MFA", browser.Text);
		}

		[Fact]
		public void ChosenRowsAreListedOnceAndOnlyTheRemainingOnesAreSaved()
		{
			browser.Press("OpenMfrLookupWin", "ebPartNumber", "P-100")
				.Press("DefaultSelectRule", "gdMfrPartResults$s0", "on", "gdMfrPartResults$s1", "on");
			// Choosing catalog key 2 a second time still lists it only once.
			browser.Press("OpenMfrLookupWin").Press("DefaultSelectRule", "gdMfrPartResults$s1", "on");
			Assert.Contains("/AddToVendorCatalog.aspx?app=", browser.Url);
			Assert.Contains("1 AF-8X20 MFA 2 BB-M8-20 MFB", browser.Text);

			browser.Press("DeleteGridRows", "gdManufacturer$s0", "on");
			Assert.DoesNotContain("AF-8X20", browser.Html);
			SetupTests.Save(browser, "P-100", "ACME", "A-1");
			Assert.Contains("/PostAddVendorCatalog.aspx?app=", browser.Url);
			// Deleting grid row 0 drops AF-8X20 before the save, so the single cross reference
			// written points at catalog key 2. The cast requires MFRCATKEY to come back as an int.
			Assert.Equal(2, (int)Database.Scalar("select x.MFRCATKEY from Inventory.MFRXREF x join Inventory.PRTVENCT v using (VENDCATKEY) where v.VENDPRTNO = 'A-1'"));
			Assert.Equal(1, Database.Count("Inventory.MFRXREF"));
		}
	}
}
