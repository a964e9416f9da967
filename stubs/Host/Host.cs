// Stand-in for the program that hosts the site: serves src/ on 127.0.0.1 at the port of its
// setting (or its first argument), handing each request to ASP.NET in-process; see README.md.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Web;
using System.Web.Hosting;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Welririx.Core;
using Welririx.UI.Web;

namespace Welririx.Host
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			string port = args.Length > 0 ? args[0] : ConfigurationManager.AppSettings["Port"];
			string site = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ".."));
			Bridge bridge = (Bridge)ApplicationHost.CreateApplicationHost(typeof(Bridge), "/", site);
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			Console.WriteLine("Serving http://127.0.0.1:" + port + "/");
			while (true)
			{
				HttpListenerContext context = listener.GetContext();
				try
				{
					Serve(bridge, context);
				}
				catch (Exception e)
				{
					Console.Error.WriteLine(e);
					context.Response.StatusCode = 500;
				}
				finally
				{
					context.Response.Close();
				}
			}
		}

		static void Serve(Bridge bridge, HttpListenerContext context)
		{
			HttpListenerRequest request = context.Request;
			MemoryStream body = new MemoryStream();
			request.InputStream.CopyTo(body);
			string path = request.Url.AbsolutePath == "/" ? AppletSession.StartUrl : request.Url.AbsolutePath;
			string[][] headers = request.Headers.AllKeys.Select(k => new[] { k, request.Headers[k] }).ToArray();
			Reply reply = bridge.Process(request.HttpMethod, path, request.Url.Query.TrimStart('?'), headers, body.ToArray());
			context.Response.StatusCode = reply.Status;
			foreach (string[] header in reply.Headers)
			{
				if (header[0] == "Content-Type")
					context.Response.ContentType = header[1];
				else if (header[0] != "Content-Length" && header[0] != "Transfer-Encoding")
					context.Response.AppendHeader(header[0], header[1]);
			}
			context.Response.OutputStream.Write(reply.Body, 0, reply.Body.Length);
		}
	}

	[Serializable]
	public class Reply
	{
		public int Status = 200;
		public List<string[]> Headers = new List<string[]>();
		public byte[] Body;
	}

	/// <summary>Lives in the site's application domain and runs each request there.</summary>
	public class Bridge : MarshalByRefObject
	{
		public Reply Process(string verb, string path, string query, string[][] headers, byte[] body)
		{
			WorkerRequest request = new WorkerRequest(verb, path, query, headers, body);
			HttpRuntime.ProcessRequest(request);
			request.Done.WaitOne();
			return request.Reply;
		}

		public override object InitializeLifetimeService()
		{
			return null;
		}
	}

	class WorkerRequest : SimpleWorkerRequest
	{
		readonly string verb;
		readonly string rawUrl;
		readonly Dictionary<string, string> headers;
		readonly byte[] body;
		readonly MemoryStream output = new MemoryStream();
		public readonly ManualResetEvent Done = new ManualResetEvent(false);
		public readonly Reply Reply = new Reply();

		public WorkerRequest(string verb, string path, string query, string[][] headers, byte[] body)
			: base(path.TrimStart('/'), query, TextWriter.Null)
		{
			this.verb = verb;
			this.body = body;
			rawUrl = path + (query.Length > 0 ? "?" + query : "");
			this.headers = headers.ToDictionary(h => h[0], h => h[1], StringComparer.OrdinalIgnoreCase);
		}

		/// <summary>
		/// SimpleWorkerRequest by itself reports every request as GET with no request headers or
		/// body; this override and the header and body ones below hand ASP.NET the listener's verb,
		/// headers and whole body instead.
		/// </summary>
		public override string GetHttpVerbName() { return verb; }
		public override string GetRawUrl() { return rawUrl; }
		public override string GetKnownRequestHeader(int index) { return GetUnknownRequestHeader(GetKnownRequestHeaderName(index)); }

		public override string GetUnknownRequestHeader(string name)
		{
			string value;
			return headers.TryGetValue(name, out value) ? value : null;
		}

		public override string[][] GetUnknownRequestHeaders()
		{
			return headers.Where(h => GetKnownRequestHeaderIndex(h.Key) < 0).Select(h => new[] { h.Key, h.Value }).ToArray();
		}

		public override byte[] GetPreloadedEntityBody() { return body; }
		public override int GetPreloadedEntityBodyLength() { return body.Length; }
		public override bool IsEntireEntityBodyIsPreloaded() { return true; }
		/// <summary>
		/// The status description is dropped, so the listener sends its own reason phrase for the
		/// code.
		/// </summary>
		public override void SendStatus(int statusCode, string statusDescription) { Reply.Status = statusCode; }
		public override void SendKnownResponseHeader(int index, string value) { Reply.Headers.Add(new[] { GetKnownResponseHeaderName(index), value }); }
		public override void SendUnknownResponseHeader(string name, string value) { Reply.Headers.Add(new[] { name, value }); }
		/// <summary>
		/// SimpleWorkerRequest writes the response to the TextWriter given to its constructor, here
		/// TextWriter.Null; this override keeps the bytes in memory until EndOfRequest copies them
		/// to Reply.
		/// </summary>
		public override void SendResponseFromMemory(byte[] data, int length) { output.Write(data, 0, length); }

		public override void EndOfRequest()
		{
			Reply.Body = output.ToArray();
			Done.Set();
		}
	}

	/// <summary>The menu that starts the applets, and what the vendor catalog popup handed back.</summary>
	public class StartPage : System.Web.UI.Page, IRequiresSessionState
	{
		static readonly string[] Menu =
		{
			"Welririx.Inventory.VendorPartCatalog.VendorSetupApplet",
			"Welririx.Inventory.VendorPartCatalog.VendorLookupApplet",
			"Welririx.Inventory.VendorPartCatalog.VendorLookupPopupApplet",
		};

		readonly TextBox vendorKey = new TextBox { ID = "vendorKey", Text = "0" };
		readonly TextBox vendorPartNumber = new TextBox { ID = "vendorPartNumber" };

		protected override void OnInit(EventArgs e)
		{
			HtmlForm form = new HtmlForm();
			Controls.Add(new LiteralControl("<!DOCTYPE html><html><body><h1>Vendor Part Catalog</h1>"));
			Controls.Add(form);
			Controls.Add(new LiteralControl("</body></html>"));
			foreach (string applet in Menu)
			{
				form.Controls.Add(new Button { ID = applet.Substring(applet.LastIndexOf('.') + 1), Text = applet.Substring(applet.LastIndexOf('.') + 1) });
				form.Controls.Add(new LiteralControl("<br/>"));
			}
			form.Controls.Add(new LiteralControl("Vendor key "));
			form.Controls.Add(vendorKey);
			form.Controls.Add(new LiteralControl(" Vendor part number "));
			form.Controls.Add(vendorPartNumber);
			form.Controls.Add(new LiteralControl("<p>Returned VendorCatalogKey: "));
			form.Controls.Add(new System.Web.UI.WebControls.Label { ID = "returned", Text = Convert.ToString(Session["Returned"]) });
			form.Controls.Add(new LiteralControl("</p>"));
			base.OnInit(e);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			string chosen = Request.HttpMethod == "POST" ? Menu.FirstOrDefault(a => Request.Form[a.Substring(a.LastIndexOf('.') + 1)] != null) : null;
			if (chosen == null)
				return;
			int key;
			int.TryParse(vendorKey.Text, out key);
			object[] args = chosen.EndsWith("PopupApplet") ? new object[] { key, vendorPartNumber.Text } : null;
			AppletSession session = AppletSession.Current;
			session.Start(chosen, null, values => { Session["Returned"] = values[0]; return Result.Success; }, args);
			Response.Redirect(session.FrontUrl, false);
			Context.ApplicationInstance.CompleteRequest();
		}
	}
}
