// Stand-in for the platform's web controls (Welririx.UI.Web.Controls) on the real System.Web
// controls; see README.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.UI.Web;

namespace Welririx.UI.Web
{
	/// <summary>A control whose value the applet holds in ControlValues under its UniqueID.</summary>
	internal interface IValueControl
	{
		string Bind { get; }
		void Post(VisualApplet applet, NameValueCollection form);
		void Show(VisualApplet applet);
	}

	/// <summary>Resolves Bind paths and column names on components, and finds controls.</summary>
	internal static class Binder
	{
		public static object Get(object owner, string path)
		{
			foreach (string name in path.Split('.'))
				owner = owner == null ? null : owner.GetType().GetProperty(name).GetValue(owner);
			return owner;
		}

		/// <summary>Sets a property from a posted value; a value that does not convert is left out.</summary>
		public static void Set(object owner, string name, object value)
		{
			if (owner == null)
				return;
			System.Reflection.PropertyInfo property = owner.GetType().GetProperty(name);
			Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
			try
			{
				object converted = value == null || (type != typeof(string) && value as string == "") ? null
					: Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
				if (converted == null && property.PropertyType.IsValueType && type == property.PropertyType)
					converted = Activator.CreateInstance(type);
				property.SetValue(owner, converted);
			}
			catch (FormatException) { }
			catch (OverflowException) { }
		}

		public static string Format(object value)
		{
			return value is DateTime ? ((DateTime)value).ToString("yyyy-MM-dd") : Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		public static IEnumerable<T> All<T>(Control root) where T : Control
		{
			if (root == null)
				yield break;
			foreach (Control child in root.Controls)
			{
				if (child is T)
					yield return (T)child;
				foreach (T inner in All<T>(child))
					yield return inner;
			}
		}

		public static Control Find(Control root, string id)
		{
			return All<Control>(root).FirstOrDefault(c => string.Equals(c.ID, id, StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>A submit button that posts a command name and the ID of the control that raised it.</summary>
		public static void RenderButton(HtmlTextWriter writer, string command, string sourceId, string text)
		{
			writer.AddAttribute(HtmlTextWriterAttribute.Type, "submit");
			writer.AddAttribute(HtmlTextWriterAttribute.Name, "__cmd:" + command + ":" + sourceId);
			writer.AddAttribute(HtmlTextWriterAttribute.Value, text);
			writer.RenderBeginTag(HtmlTextWriterTag.Input);
			writer.RenderEndTag();
		}
	}
}

namespace Welririx.UI.Web.Controls
{
	[AttributeUsage(AttributeTargets.Method)]
	public class CommandMethodAttribute : Attribute
	{
		public CommandMethodAttribute(string name) { Name = name; }
		public string Name { get; private set; }
	}

	public abstract class PageCommand
	{
		internal abstract void Apply(AppletSession session);
	}

	/// <summary>Shows the message beside the control.</summary>
	public class CmdSetValidationMsg : PageCommand
	{
		readonly string controlId;
		readonly string message;

		public CmdSetValidationMsg(string controlId, string message)
		{
			this.controlId = controlId;
			this.message = message;
		}

		internal override void Apply(AppletSession session) { session.FieldMessages[controlId] = message; }
	}

	public class CmdUpdateRecordSuccess : PageCommand
	{
		internal override void Apply(AppletSession session) { session.Messages.Add("The record was saved."); }
	}

	/// <summary>A page of an applet (query string "app"): hands the posted values to the applet,
	/// runs the posted command or InitialLoad, then shows the window that it brought to the front.</summary>
	public class Page : System.Web.UI.Page, IRequiresSessionState
	{
		VisualApplet applet;
		bool redirected;
		string front;

		public Page() { EnableViewState = false; }

		public string HeaderTitle { get; set; }
		public string ViewPage { get { return VirtualPathUtility.GetFileName(Request.FilePath); } }

		internal string ViewUrl
		{
			get { string raw = Request.RawUrl; return raw.Substring(0, Math.Max(0, raw.LastIndexOf("app=") - 1)); }
		}

		internal VisualApplet Applet
		{
			get
			{
				if (applet == null && Request.QueryString["app"] != null)
					AppletSession.Current.Applets.TryGetValue(Request.QueryString["app"], out applet);
				return applet;
			}
		}

		public Result AddCommand(PageCommand command)
		{
			command.Apply(applet.Session);
			return Result.Success;
		}

		void Collect(NameValueCollection form)
		{
			applet.VContext.Fields.Clear();
			foreach (Control control in Binder.All<Control>(this).Where(c => c is IValueControl))
			{
				applet.VContext.Fields[control.UniqueID] = control;
				if (form != null)
					((IValueControl)control).Post(applet, form);
			}
		}

		protected override void OnPreLoad(EventArgs e)
		{
			base.OnPreLoad(e);
			if (Applet == null)
			{
				Go(AppletSession.StartUrl);
				return;
			}
			front = applet.Session.FrontUrl;
			bool post = Request.HttpMethod == "POST";
			Collect(post ? Request.Form : null);
			string command = post ? Request.Form.AllKeys.FirstOrDefault(k => k != null && k.StartsWith("__cmd:")) : null;
			try
			{
				Result result = applet.Enter(this, !post);
				if (command != null)
				{
					string[] parts = command.Split(new[] { ':' }, 3);
					result = applet.RunCommand(parts[1], parts[2]);
				}
				if (result.HasFailed && result.Message != null)
					applet.OpenMessageBox(result.Message);
			}
			catch (Exception ex)
			{
				applet.OpenErrorBox(ex);
			}
		}

		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			if (redirected)
				return;
			AppletSession session = applet.Session;
			if (session.Applets.ContainsValue(applet))
				applet.Leave();
			if (!session.Applets.ContainsValue(applet) || session.FrontUrl != front && session.FrontUrl != Request.RawUrl)
			{
				Go(session.FrontUrl);
				return;
			}
			session.Front = applet;
			Collect(null);
			foreach (IValueControl control in applet.VContext.Fields.Values.Cast<IValueControl>().ToList())
				control.Show(applet);
			Control top = (Control)Form ?? this;
			top.Controls.AddAt(0, new System.Web.UI.WebControls.Label { ID = "messages", Text = HttpUtility.HtmlEncode(string.Join(" ", session.Messages)) });
			top.Controls.AddAt(0, new LiteralControl("<h1>" + HttpUtility.HtmlEncode(HeaderTitle) + "</h1>"));
			session.Messages.Clear();
			session.FieldMessages.Clear();
		}

		void Go(string url)
		{
			redirected = true;
			Response.Redirect(url, false);
			Context.ApplicationInstance.CompleteRequest();
		}

		protected override void Render(HtmlTextWriter writer)
		{
			if (!redirected)
				base.Render(writer);
		}
	}

	public class InfoViewerPage : Page
	{
	}

	/// <summary>A text box: Bind, Required, Numeric, an optional popup command, or the field a search filters.</summary>
	public class EditBox : TextBox, IValueControl
	{
		string message;

		public string Bind { get; set; }
		public string SearchField { get; set; }
		public bool Required { get; set; }
		public bool Numeric { get; set; }
		public string Popup { get; set; }
		public string Caption { get; set; }

		void IValueControl.Post(VisualApplet applet, NameValueCollection form)
		{
			if (form[UniqueID] != null && !ReadOnly)
				applet.SetControlValue(UniqueID, form[UniqueID]);
		}

		void IValueControl.Show(VisualApplet applet)
		{
			Dictionary<string, string> messages = applet.Session.FieldMessages;
			if (!messages.TryGetValue(UniqueID, out message))
				messages.TryGetValue(ID, out message);
			Hashtable values = applet.VContext.ControlValues;
			if (Bind != null && message == null && applet.CompList.GetByID(Bind.Split('.')[0]) != null)
				Text = Binder.Format(applet.GetComponentProperty(Bind));
			else if (values.Contains(UniqueID))
				Text = Convert.ToString(values[UniqueID]);
			values[UniqueID] = Text;
		}

		protected override void Render(HtmlTextWriter writer)
		{
			if (Caption != null)
			{
				writer.RenderBeginTag(HtmlTextWriterTag.Label);
				writer.WriteEncodedText(Caption + (Required ? " *" : "") + " ");
				writer.RenderEndTag();
			}
			base.Render(writer);
			if (Popup != null)
				Binder.RenderButton(writer, Popup, UniqueID, "...");
			if (message != null)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Class, "message");
				writer.RenderBeginTag(HtmlTextWriterTag.Span);
				writer.WriteEncodedText(message);
				writer.RenderEndTag();
			}
			writer.WriteBreak();
		}
	}

	public class HTMLComments : EditBox
	{
		public HTMLComments() { TextMode = TextBoxMode.MultiLine; }
	}

	public class CheckBox : System.Web.UI.WebControls.CheckBox, IValueControl
	{
		public string Bind { get; set; }

		void IValueControl.Post(VisualApplet applet, NameValueCollection form)
		{
			applet.SetControlValue(UniqueID, form[UniqueID] != null);
		}

		void IValueControl.Show(VisualApplet applet)
		{
			Hashtable values = applet.VContext.ControlValues;
			if (Bind != null && applet.CompList.GetByID(Bind.Split('.')[0]) != null)
				Checked = Convert.ToBoolean(applet.GetComponentProperty(Bind));
			else if (values.Contains(UniqueID))
				Checked = (bool)values[UniqueID];
			values[UniqueID] = Checked;
		}
	}

	/// <summary>A titled panel (GroupingText).</summary>
	public class GroupBox : Panel
	{
	}

	public class Label : System.Web.UI.WebControls.Label
	{
	}

	/// <summary>A line of labels; the applet fills their text.</summary>
	public class TextTemplate : Panel
	{
		public List<Label> Labels { get { return Controls.OfType<Label>().ToList(); } }
	}

	public class NavigationBar : Panel
	{
	}

	/// <summary>A button that posts Command; Source names the control that raises it (itself by default).</summary>
	public class TextButton : WebControl
	{
		public string Command { get; set; }
		public string Text { get; set; }
		public string Source { get; set; }

		protected override void Render(HtmlTextWriter writer)
		{
			Binder.RenderButton(writer, Command, Source == null ? UniqueID : NamingContainer.FindControl(Source).UniqueID, Text);
		}
	}

	/// <summary>The value of a grid: its rows as last shown, the selected ones, edits and deletes.</summary>
	public class GridState
	{
		internal List<GridRow> Rows = new List<GridRow>();
		internal string Collection;
		internal string[] Columns;
		internal string KeyColumn;
		internal VisualApplet Applet;
		DBOperativeCollection lastSearch;
		bool refresh;

		public GridState() { SelectedRows = new List<GridRow>(); }

		public string Bind { get; internal set; }
		public List<GridRow> SelectedRows { get; internal set; }
		public IList DeletedKeys { get; internal set; }

		public class GridCell
		{
			public object Value { get; set; }
			internal string Edit;
		}

		public class GridRow
		{
			public GridRow() { Cells = new Dictionary<string, GridCell>(); }
			public Dictionary<string, GridCell> Cells { get; private set; }
		}

		/// <summary>Re-reads the rows when the grid is next shown.</summary>
		public Result Refresh(bool refresh)
		{
			this.refresh = refresh;
			return Result.Success;
		}

		/// <summary>Edited cells become the rows' values.</summary>
		public Result AcceptEdits()
		{
			foreach (GridCell cell in Rows.SelectMany(r => r.Cells.Values).Where(c => c.Edit != null))
			{
				cell.Value = cell.Edit;
				cell.Edit = null;
			}
			return Result.Success;
		}

		void Fill(IEnumerable items)
		{
			Rows = new List<GridRow>();
			foreach (object item in items)
			{
				GridRow row = new GridRow();
				foreach (string column in Columns)
					row.Cells[column] = new GridCell { Value = Binder.Get(item, column) };
				Rows.Add(row);
			}
			SelectedRows = new List<GridRow>();
		}

		internal Result Search(DBOperativeCollection conditions)
		{
			lastSearch = conditions;
			refresh = false;
			ComponentCollection items = (ComponentCollection)Applet.NewComponent(Collection);
			Result result = items.Load(conditions);
			Fill(items);
			return result;
		}

		/// <summary>Rows of a bound grid come from its collection each time it is shown; a search
		/// grid keeps its rows until refreshed.</summary>
		internal void Prepare()
		{
			if (Bind != null)
				Fill((IEnumerable)Applet.GetComponentProperty(Bind) ?? new object[0]);
			else if (refresh && lastSearch != null)
				Search(lastSearch);
		}
	}

	/// <summary>A table with a select box per row; rows from its Bind path or from a search of
	/// Collection; Editable columns take edits; its control value is a GridState.</summary>
	public class Grid : WebControl, INamingContainer, IValueControl
	{
		public string Bind { get; set; }
		public string Collection { get; set; }
		public string Columns { get; set; }
		public string KeyColumn { get; set; }
		public string Editable { get; set; }
		public bool Selectable { get; set; }
		public bool Deletable { get; set; }

		protected override HtmlTextWriterTag TagKey { get { return HtmlTextWriterTag.Div; } }

		internal GridState State(VisualApplet applet)
		{
			GridState state = applet.VContext.ControlValues[UniqueID] as GridState;
			if (state == null)
				applet.VContext.ControlValues[UniqueID] = state = new GridState();
			state.Bind = Bind;
			state.Collection = Collection;
			state.Columns = Columns.Split(',');
			state.KeyColumn = KeyColumn;
			state.Applet = applet;
			return state;
		}

		bool IsEditable(string column)
		{
			return Editable != null && Editable.Split(',').Contains(column);
		}

		void IValueControl.Post(VisualApplet applet, NameValueCollection form)
		{
			GridState state = State(applet);
			state.SelectedRows = state.Rows.Where((row, i) => form[UniqueID + "$s" + i] != null).ToList();
			for (int i = 0; i < state.Rows.Count; i++)
			{
				for (int c = 0; c < state.Columns.Length; c++)
				{
					string edit = form[UniqueID + "$e" + i + "_" + c];
					if (edit != null && IsEditable(state.Columns[c]))
						state.Rows[i].Cells[state.Columns[c]].Edit = edit;
				}
			}
		}

		void IValueControl.Show(VisualApplet applet)
		{
			GridState state = State(applet);
			state.Prepare();
			Table table = new Table();
			TableRow header = new TableRow();
			header.Cells.Add(new TableHeaderCell());
			foreach (string column in state.Columns)
				header.Cells.Add(new TableHeaderCell { Text = HttpUtility.HtmlEncode(column) });
			table.Rows.Add(header);
			for (int i = 0; i < state.Rows.Count; i++)
			{
				GridState.GridRow row = state.Rows[i];
				TableRow line = new TableRow();
				TableCell select = new TableCell();
				select.Controls.Add(new System.Web.UI.WebControls.CheckBox { ID = "s" + i, Checked = state.SelectedRows.Contains(row) });
				line.Cells.Add(select);
				for (int c = 0; c < state.Columns.Length; c++)
				{
					GridState.GridCell cell = row.Cells[state.Columns[c]];
					TableCell shown = new TableCell();
					if (IsEditable(state.Columns[c]))
						shown.Controls.Add(new TextBox { ID = "e" + i + "_" + c, Text = cell.Edit ?? Binder.Format(cell.Value) });
					else
						shown.Text = HttpUtility.HtmlEncode(Binder.Format(cell.Value));
					line.Cells.Add(shown);
				}
				table.Rows.Add(line);
			}
			Controls.Clear();
			Controls.Add(table);
		}

		protected override void RenderContents(HtmlTextWriter writer)
		{
			base.RenderContents(writer);
			if (Selectable)
				Binder.RenderButton(writer, "DefaultSelectRule", UniqueID, "Select");
			if (Deletable)
				Binder.RenderButton(writer, "DeleteGridRows", UniqueID, "Delete");
		}
	}

	/// <summary>Holds the tab pages.</summary>
	public class TabPane : Panel
	{
		protected override void AddParsedSubObject(object obj)
		{
			if (obj is TabPage)
				base.AddParsedSubObject(obj);
		}
	}

	/// <summary>A tab (a titled panel) whose content, a user control, the applet loads.</summary>
	public class TabPage : Panel
	{
		public string Moniker { get; set; }
		public string Method { get; set; }
		public string AppletId { get; set; }

		public Result LoadContent(string path)
		{
			((Page)Page).Applet.VContext.TabContents[UniqueID] = path;
			Show(path);
			return Result.Success;
		}

		void Show(string path)
		{
			Controls.Clear();
			Control content = Page.LoadControl(path);
			content.ID = ID + "_c";
			Controls.Add(content);
		}

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			VisualApplet applet = ((Page)Page).Applet;
			string path;
			if (applet != null && applet.VContext.TabContents.TryGetValue(UniqueID, out path))
				Show(path);
		}
	}
}

namespace Welririx.Search
{
	using Welririx.UI.Web.Controls;

	/// <summary>The search page (Search.axd?layout=...): the layout user control and the Search button.</summary>
	public class SearchPage : Welririx.UI.Web.Controls.Page
	{
		protected override void OnInit(EventArgs e)
		{
			HtmlForm form = new HtmlForm();
			Controls.Add(new LiteralControl("<!DOCTYPE html><html><body>"));
			Controls.Add(form);
			Controls.Add(new LiteralControl("</body></html>"));
			Control layout = LoadControl(Request.QueryString["layout"]);
			layout.ID = "lay";
			form.Controls.Add(layout);
			form.Controls.Add(new TextButton { ID = "tbSearch", Command = "PerformSearch", Text = "Search" });
			base.OnInit(e);
		}
	}
}
