// Stand-in for the platform's applet model (Welririx.UI.Web, .Events, Welririx.Search); see README.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Web;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.UI.Web.Events
{
	public delegate Result EventDelegate(params object[] args);
}

namespace Welririx.UI.Web
{
	public class Moniker
	{
		public string MonikerName { get; internal set; }
	}

	public class VContext
	{
		public string SourceID { get; internal set; }
		public Page Page { get; internal set; }
		public Hashtable ControlValues { get; private set; }
		public string InstanceId { get; internal set; }
		public Moniker Moniker { get; internal set; }
		/// <summary>The value controls of the page last shown, by the key of their value.</summary>
		internal Dictionary<string, System.Web.UI.Control> Fields = new Dictionary<string, System.Web.UI.Control>();
		internal Dictionary<string, string> TabContents = new Dictionary<string, string>();

		internal VContext() { ControlValues = new Hashtable(); }
	}

	/// <summary>The applets of one user's session, the one whose window is in front, and the
	/// messages for the next page shown.</summary>
	public class AppletSession
	{
		public const string StartUrl = "/Start.axd";
		internal readonly Dictionary<string, VisualApplet> Applets = new Dictionary<string, VisualApplet>();
		internal VisualApplet Front;
		internal readonly List<string> Messages = new List<string>();
		internal readonly Dictionary<string, string> FieldMessages = new Dictionary<string, string>();
		int next;

		public static AppletSession Current
		{
			get
			{
				AppletSession session = (AppletSession)HttpContext.Current.Session["Welririx"];
				if (session == null)
					HttpContext.Current.Session["Welririx"] = session = new AppletSession();
				return session;
			}
		}

		/// <summary>The address of the window in front, or of the start page.</summary>
		public string FrontUrl
		{
			get
			{
				if (Front == null)
					return StartUrl;
				string view = Front.Views[Front.Views.Count - 1].Url;
				return view + (view.Contains("?") ? "&" : "?") + "app=" + Front.VContext.InstanceId;
			}
		}

		/// <summary>Creates an applet by its ID, runs SetDefaultValues and the InitView that fits args;
		/// a child that the parent has open already is shown again with the InitView that fits args.</summary>
		public Result Start(string appletId, VisualApplet parent, EventDelegate onClose, object[] args)
		{
			VisualApplet open = Applets.Values.FirstOrDefault(a => parent != null && a.Parent == parent && a.VContext.Moniker.MonikerName == appletId);
			if (open != null)
			{
				open.ParentDelegate = onClose;
				return open.Begin(args ?? new object[0], false);
			}
			VisualApplet applet = (VisualApplet)Activator.CreateInstance(ServerApplication.FindType(appletId));
			string id = (++next).ToString(CultureInfo.InvariantCulture);
			applet.VContext.InstanceId = id;
			applet.VContext.Moniker = new Moniker { MonikerName = appletId };
			applet.Session = this;
			applet.Parent = parent;
			applet.ParentDelegate = onClose;
			Applets[id] = applet;
			return applet.Begin(args ?? new object[0], true);
		}

		internal void Close(VisualApplet applet)
		{
			applet.CleanUp();
			Applets.Remove(applet.VContext.InstanceId);
			if (Front == applet)
				Front = applet.Parent != null && Applets.ContainsValue(applet.Parent) ? applet.Parent : null;
		}
	}

	internal class View
	{
		public string Url;
		public Page Page;
	}

	/// <summary>The logic of a screen: its components, state, control values, windows and children.</summary>
	public class VisualApplet
	{
		readonly Hashtable state = new Hashtable();
		internal readonly List<View> Views = new List<View>();
		internal AppletSession Session;
		internal VisualApplet Parent;

		public VisualApplet()
		{
			VContext = new VContext();
			CompList = new ComponentList();
		}

		public VContext VContext { get; private set; }
		public ComponentList CompList { get; private set; }
		public EventDelegate ParentDelegate { get; internal set; }
		public User CurrentUser { get { return User.Current; } }
		public ServerApplication ServerApplication { get { return ServerApplication.Instance; } }
		public Page Page { get { return VContext.Page; } }
		protected virtual string PageUrl { get { return ""; } }
		protected string PagePath { get { return HttpRuntime.AppDomainAppVirtualPath.TrimEnd('/'); } }

		public object NewComponent(string typeName)
		{
			return ServerApplication.NewComponent(typeName, null, CurrentUser);
		}

		#region life
		public virtual Result InitView() { return Result.Success; }
		protected virtual Result InitialLoad() { return Result.Success; }
		protected virtual Result SetDefaultValues() { return Result.Success; }
		protected virtual void SaveStateSettings(bool final) { }
		protected virtual Result RetrieveStateSettings() { return Result.Success; }
		protected virtual void CleanUpStateSettings() { }
		protected virtual Result DeleteGridRows(GridState gs, string comp) { return Result.Success; }
		public virtual Result DefaultSelectRule() { return Result.Success; }

		internal Result Begin(object[] args, bool defaults)
		{
			Result result = defaults ? SetDefaultValues() : Result.Success;
			MethodInfo initView = GetType().GetMethods().FirstOrDefault(m => m.Name == "InitView" && Fits(m.GetParameters(), args));
			if (result.IsSuccess && initView != null)
				result = (Result)initView.Invoke(this, args);
			SaveStateSettings(false);
			return result;
		}

		static bool Fits(ParameterInfo[] parameters, object[] args)
		{
			return parameters.Length == args.Length && parameters.Zip(args, (p, a) => a == null ? !p.ParameterType.IsValueType : p.ParameterType.IsInstanceOfType(a)).All(ok => ok);
		}

		internal Result Enter(Page page, bool firstShow)
		{
			VContext.Page = page;
			View view = Views.LastOrDefault(v => v.Url == page.ViewUrl);
			if (view != null)
				view.Page = page;
			return RetrieveStateSettings() + (firstShow ? InitialLoad() : Result.Success);
		}

		internal void Leave() { SaveStateSettings(false); }
		internal void CleanUp() { CleanUpStateSettings(); }

		/// <summary>Runs the applet's method marked [CommandMethod(name)], else its public
		/// parameterless method of that name; a grid's delete runs DeleteGridRows.</summary>
		internal Result RunCommand(string name, string sourceId)
		{
			VContext.SourceID = sourceId;
			if (name == "DeleteGridRows")
			{
				GridState gs = (GridState)GetControlValue(sourceId);
				gs.DeletedKeys = gs.SelectedRows.Select(r => r.Cells[gs.KeyColumn].Value).ToList();
				return DeleteGridRows(gs, gs.Bind.Split('.')[0]);
			}
			MethodInfo method = GetType().GetMethods().FirstOrDefault(m => m.GetParameters().Length == 0
				&& m.GetCustomAttributes(typeof(CommandMethodAttribute), true).Cast<CommandMethodAttribute>().Any(a => a.Name == name))
				?? GetType().GetMethod(name, Type.EmptyTypes);
			return (Result)method.Invoke(this, null);
		}
		#endregion

		#region state
		protected void SaveStateValue(string name, object value) { state[name] = value; }
		protected object GetStateValue(string name) { return state[name]; }
		protected void ClearStateValue(string name) { state.Remove(name); }
		#endregion

		#region control values
		/// <summary>The key of ControlValues that is id, else ends with it, else contains it.</summary>
		public string GetDecoratedName(string id)
		{
			List<string> keys = VContext.ControlValues.Keys.Cast<string>().ToList();
			return keys.FirstOrDefault(k => k == id) ?? keys.FirstOrDefault(k => k.EndsWith(id)) ?? keys.FirstOrDefault(k => k.Contains(id));
		}

		public object GetControlValueContaining(string part)
		{
			string key = GetDecoratedName(part);
			return key == null ? null : VContext.ControlValues[key];
		}

		public object GetControlValue(string id) { return VContext.ControlValues[id]; }

		/// <summary>Sets the value shown; a bound control hands it to its component as well.</summary>
		public Result SetControlValue(string id, object value)
		{
			VContext.ControlValues[id] = value;
			System.Web.UI.Control control;
			IValueControl bound = VContext.Fields.TryGetValue(id, out control) ? control as IValueControl : null;
			if (bound != null && !string.IsNullOrEmpty(bound.Bind))
				Binder.Set(GetComponentProperty(bound.Bind.Substring(0, bound.Bind.LastIndexOf('.'))), bound.Bind.Substring(bound.Bind.LastIndexOf('.') + 1), value);
			return Result.Success;
		}

		/// <summary>Resolves a Bind path such as "VendorCatalog.Part.PartNumber" through CompList.</summary>
		public object GetComponentProperty(string path)
		{
			string[] parts = path.Split(new[] { '.' }, 2);
			object component = CompList.GetByID(parts[0]);
			return parts.Length == 1 || component == null ? component : Binder.Get(component, parts[1]);
		}

		public System.Web.UI.Control FindControl(string id)
		{
			return Page == null ? null : Binder.Find(Page, id);
		}

		/// <summary>Checks the page's edit boxes: required ones filled, numeric ones numbers.</summary>
		public bool ValidatePageControls()
		{
			bool valid = true;
			foreach (KeyValuePair<string, System.Web.UI.Control> field in VContext.Fields)
			{
				EditBox box = field.Value as EditBox;
				if (box == null || box.ReadOnly)
					continue;
				string value = Convert.ToString(VContext.ControlValues[field.Key]);
				decimal number;
				string message = box.Required && value.Trim().Length == 0 ? "Required."
					: box.Numeric && value.Length > 0 && !decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out number) ? "Must be a number." : null;
				if (message != null)
				{
					Session.FieldMessages[field.Key] = message;
					valid = false;
				}
			}
			return valid;
		}
		#endregion

		#region windows and children
		void Show(string url, bool replace)
		{
			if (replace && Views.Count > 0)
				Views[Views.Count - 1] = new View { Url = url };
			else if (Views.Count == 0 || Views[Views.Count - 1].Url != url)
				Views.Add(new View { Url = url });
			Session.Front = this;
		}

		public Result SetViewPage(string url) { Show(url, true); return Result.Success; }
		public Result OpenWindow(string url, int width, int height) { Show(url, false); return Result.Success; }
		public Result OpenModalWindow(string url, int width, int height, string title) { Show(url, false); return Result.Success; }

		public Result CallChildApplet(string appletId, EventDelegate onClose, params object[] args)
		{
			return Session.Start(appletId, this, onClose, args);
		}

		public object GetDelegateProperty(EventDelegate target, string name)
		{
			return target.Target.GetType().GetProperty(name).GetValue(target.Target);
		}

		/// <summary>Closes this child applet, shows its parent again and hands values to the parent's delegate.</summary>
		public Result CloseModalView(bool final, params object[] values)
		{
			Session.Close(this);
			return ParentDelegate == null ? Result.Success : ParentDelegate(values);
		}

		/// <summary>Closes this applet's own modal page and runs its method of that name.</summary>
		public Result CloseModalView(string methodName)
		{
			CloseView(false);
			return (Result)GetType().GetMethod(methodName, Type.EmptyTypes).Invoke(this, null);
		}

		public Result CloseView(bool final)
		{
			if (Views.Count > 1)
			{
				Views.RemoveAt(Views.Count - 1);
				VContext.Page = Views[Views.Count - 1].Page;
				Session.Front = this;
			}
			else
				Session.Close(this);
			return Result.Success;
		}
		#endregion

		#region messages and strings
		public Result OpenMessageBox(string text)
		{
			Session.Messages.Add(text);
			return Result.Success;
		}

		public Result OpenErrorBox(Exception exception)
		{
			Exception inner = exception is TargetInvocationException && exception.InnerException != null ? exception.InnerException : exception;
			return OpenMessageBox(inner.Message);
		}

		/// <summary>Sets text from the strings file (Strings.resx) of the applet's assembly.</summary>
		public Result LoadLocalString(ref string text, string key)
		{
			Assembly assembly = GetType().Assembly;
			string value = new ResourceManager(assembly.GetName().Name + ".Strings", assembly).GetString(key);
			if (value == null)
				return Result.NoDataFound;
			text = value;
			return Result.Success;
		}
		#endregion
	}

	/// <summary>A viewer of one record at a time over the keys handed to it.</summary>
	public class InfoViewerApplet : VisualApplet
	{
		readonly ArrayList keys = new ArrayList();
		int position;

		public virtual Result InitView(object key)
		{
			Result result = InitInfoViewer(key, null);
			return result.IsSuccess ? InitView() : result;
		}

		/// <summary>Takes one key, or a list of keys, and makes the given key the current one.</summary>
		public Result InitInfoViewer(object key, string compId)
		{
			IList list = key as IList;
			if (list != null)
			{
				keys.Clear();
				keys.AddRange(list);
				key = list.Count > 0 ? list[0] : null;
			}
			else if (!keys.Contains(key))
				keys.Add(key);
			position = keys.IndexOf(key);
			return Result.Success;
		}

		public virtual Result InfoNextButtonClicked(object val, bool windowClosed) { return InitView(val); }
		public virtual Result InfoPreviousButtonClicked(object val, bool windowClosed) { return InitView(val); }

		/// <summary>The viewer's Next button.</summary>
		public Result InfoNext()
		{
			return position + 1 < keys.Count ? InfoNextButtonClicked(keys[position + 1], false) : Result.Success;
		}

		/// <summary>The viewer's Previous button.</summary>
		public Result InfoPrevious()
		{
			return position > 0 ? InfoPreviousButtonClicked(keys[position - 1], false) : Result.Success;
		}
	}
}

namespace Welririx.Search
{
	using Welririx.UI.Web;

	/// <summary>A screen that searches a collection with its search fields and lists it in a grid.</summary>
	public class SearchApplet : VisualApplet
	{
		bool searchOnShow;

		/// <summary>Shows the search page (Search.axd) that holds the layout user control.</summary>
		public Result InitView(bool modal, string layout)
		{
			return InitView(modal, false, layout);
		}

		public Result InitView(bool modal, bool searchAtOnce, string layout)
		{
			searchOnShow = searchAtOnce;
			string url = PagePath + "/Search.axd?layout=" + HttpUtility.UrlEncode(layout);
			return modal ? OpenModalWindow(url, 636, 636, null) : OpenWindow(url, 800, 636);
		}

		protected override Result InitialLoad()
		{
			Result result = base.InitialLoad();
			if (searchOnShow)
			{
				searchOnShow = false;
				result += PerformSearch();
			}
			return result;
		}

		/// <summary>The Search button.</summary>
		public virtual Result PerformSearch()
		{
			return PerformSearch(null, false);
		}

		/// <summary>Loads the collection that the page's results grid names with wheres and, unless
		/// substitute, the filled search fields, and fills the grid.</summary>
		protected virtual Result PerformSearch(DBOperativeCollection wheres, bool substitute)
		{
			Grid grid = Binder.All<Grid>(Page).FirstOrDefault(g => g.Collection != null);
			if (grid == null)
				return Result.Success;
			DBOperativeCollection conditions = new DBOperativeCollection();
			if (wheres != null)
				conditions.AddRange(wheres);
			if (!substitute)
			{
				foreach (EditBox box in Binder.All<EditBox>(Page).Where(b => b.SearchField != null))
				{
					string value = Convert.ToString(VContext.ControlValues[box.UniqueID] ?? box.Text);
					if (value.Length > 0)
						conditions.Add(new IDOperativeByCommonID(null, box.SearchField, ComparisonOperator.StartsWith, value));
				}
			}
			return grid.State(this).Search(conditions);
		}
	}
}
