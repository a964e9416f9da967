/*
 * Declares an empty applet class with only a default constructor, adding no behavior of its own to
 * VisualApplet.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Welririx.Core;
using Welririx.Inventory;
using Welririx.UI.Web.Controls;
using Welririx.Core.Data;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.Search;

namespace Welririx.Inventory.VendorPartCatalog
{
	public class VendorSetupBaseApplet: VisualApplet
	{
		public VendorSetupBaseApplet() : base()
		{
			
		}
	}
}
