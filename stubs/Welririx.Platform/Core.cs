// Stand-in for the platform's Welririx.Core (results, component factory, user); see README.md.
using System;
using System.Configuration;
using System.Linq;
using System.Web.Compilation;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.Core
{
	public enum ResultSeverity { Success, Information, Warning, Error }

	/// <summary>Outcome of an operation; a + b keeps the worse of the two.</summary>
	public class Result
	{
		public const long NoDataFoundCode = 100;
		public static readonly Result Success = new Result(0, ResultSeverity.Success, null, null);
		public static readonly Result NoDataFound = new Result(NoDataFoundCode, ResultSeverity.Information, "No data found.", null);

		public Result(long code, ResultSeverity severity, string message, Exception exception)
		{
			Code = code;
			Severity = severity;
			Message = message;
			Exception = exception;
		}

		public long Code { get; private set; }
		public ResultSeverity Severity { get; private set; }
		public string Message { get; private set; }
		public Exception Exception { get; private set; }
		public bool IsSuccess { get { return Severity != ResultSeverity.Error; } }
		public bool HasFailed { get { return !IsSuccess; } }
		public bool IsNoDataFound { get { return IsSuccess && Code == NoDataFoundCode; } }

		public static Result operator +(Result a, Result b)
		{
			if (a == null) return b;
			if (b == null) return a;
			return b.Severity > a.Severity ? b : a;
		}
	}

	public class ResultException : Exception
	{
		public ResultException(Result result) : base(result.Message) { Result = result; }
		public Result Result { get; private set; }
	}

	public static class Converter
	{
		public static int CastToInt(object value)
		{
			return Convert.ToInt32(value);
		}
	}

	public class Employee
	{
		public Employee(string code) { Code = code; }
		public string Code { get; private set; }
		public override string ToString() { return Code; }
	}

	/// <summary>The signed-in user; sign-in is not rebuilt, the employee code is a setting.</summary>
	public class User
	{
		public static readonly User Current = new User { Employee = new Employee(ConfigurationManager.AppSettings["EmployeeCode"]) };
		public Employee Employee { get; private set; }
	}

	public class ServerApplication
	{
		public static readonly ServerApplication Instance = new ServerApplication();

		/// <summary>Finds a type of the program by its full name, in the loaded assemblies or the site's bin.</summary>
		public static Type FindType(string typeName)
		{
			return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName)).FirstOrDefault(t => t != null)
				?? (System.Web.Hosting.HostingEnvironment.IsHosted ? BuildManager.GetType(typeName, false) : null);
		}

		/// <summary>Creates a business component or collection by its full type name; a component
		/// parent shares its data provider (and so its transaction).</summary>
		public object NewComponent(string typeName, object parent, User user)
		{
			Component comp = (Component)Activator.CreateInstance(FindType(typeName));
			Component owner = parent as Component;
			comp.Provider = owner != null ? owner.Provider : new DataProvider();
			return comp;
		}
	}
}
