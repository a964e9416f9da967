using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

namespace Welririx.Inventory.Tests
{
	/// <summary>The program as the README starts it: the host serving the built site.</summary>
	public sealed class Site : IDisposable
	{
		public const string Address = "http://127.0.0.1:8097";
		readonly Process host;

		public Site()
		{
			host = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(Database.Root, "src", "bin", "Host.exe") + "\" 8097")
			{
				UseShellExecute = false,
				RedirectStandardOutput = true,
			});
			host.StandardOutput.ReadLine();
		}

		public void Dispose()
		{
			host.Kill();
		}
	}

	[CollectionDefinition("Site")]
	public class SiteCollection : ICollectionFixture<Site>
	{
	}

	/// <summary>Opens pages and posts their forms as a browser does, cookies included.</summary>
	public class Browser
	{
		readonly HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = new Uri(Site.Address) };

		public string Url { get; private set; }
		public string Html { get; private set; }

		public Browser Open(string url)
		{
			return Load(client.GetAsync(url).Result);
		}

		Browser Load(HttpResponseMessage response)
		{
			response.EnsureSuccessStatusCode();
			Url = response.RequestMessage.RequestUri.PathAndQuery;
			Html = response.Content.ReadAsStringAsync().Result;
			return this;
		}

		IEnumerable<Dictionary<string, string>> Inputs()
		{
			return Regex.Matches(Html, "<input([^>]*)>").Cast<Match>().Select(m => Regex.Matches(m.Groups[1].Value, "(\\w+)=\"([^\"]*)\"")
				.Cast<Match>().ToDictionary(a => a.Groups[1].Value, a => WebUtility.HtmlDecode(a.Groups[2].Value)));
		}

		/// <summary>The name of the form's field that is id or ends with "$" + id.</summary>
		string Name(string id)
		{
			return Regex.Matches(Html, "name=\"([^\"]*)\"").Cast<Match>().Select(m => WebUtility.HtmlDecode(m.Groups[1].Value))
				.FirstOrDefault(n => n == id || n.EndsWith("$" + id)) ?? id;
		}

		/// <summary>Presses the submit button whose command (or text) is button, with the fields
		/// given as name, value pairs changed (a null value leaves the field out).</summary>
		public Browser Press(string button, params string[] fields)
		{
			Dictionary<string, string> form = Inputs().Where(a => a.ContainsKey("name") && (!a.ContainsKey("type") || a["type"] == "text" || a["type"] == "hidden"
				|| a["type"] == "checkbox" && a.ContainsKey("checked"))).ToDictionary(a => a["name"], a => a.ContainsKey("value") ? a["value"] : a.ContainsKey("type") && a["type"] == "checkbox" ? "on" : "");
			foreach (Match area in Regex.Matches(Html, "<textarea[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</textarea>", RegexOptions.Singleline))
				form[WebUtility.HtmlDecode(area.Groups[1].Value)] = WebUtility.HtmlDecode(area.Groups[2].Value).TrimStart('\r', '\n');
			for (int i = 0; i < fields.Length; i += 2)
			{
				form.Remove(Name(fields[i]));
				if (fields[i + 1] != null)
					form[Name(fields[i])] = fields[i + 1];
			}
			Dictionary<string, string> submit = Inputs().First(a => a.ContainsKey("type") && a["type"] == "submit"
				&& (a["name"].StartsWith("__cmd:" + button + ":") || a["value"] == button));
			form[submit["name"]] = submit["value"];
			string action = WebUtility.HtmlDecode(Regex.Match(Html, "<form[^>]*action=\"([^\"]*)\"").Groups[1].Value);
			return Load(client.PostAsync(new Uri(new Uri(Site.Address + Url), action), new FormUrlEncodedContent(form)).Result);
		}

		/// <summary>The value of the text box whose ID is id.</summary>
		public string Value(string id)
		{
			Dictionary<string, string> input = Inputs().FirstOrDefault(a => a.ContainsKey("name") && a["name"] == Name(id));
			return input == null ? null : input.ContainsKey("value") ? input["value"] : "";
		}

		public string Text
		{
			get { return WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(Html, "<[^>]+>", " "), "\\s+", " ")); }
		}
	}
}
