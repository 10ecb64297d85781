using System;
using System.Text.RegularExpressions;
using SyveTix.Http;

namespace SyveTix.REST
{
	using System.Web.Security;

	// you can decorate any method with this class to make it accessible
	// via a REST call

	// specific method determines if it is GET, PUT, POST, DELETE
	// same regular expression can be used for api, only
	// difference is the actual call

	[AttributeUsage(AttributeTargets.Method)]
	public class RESTHandlerAttribute : Attribute
	{
		public readonly Regex regexp;
		public readonly MethodType methodType;
		public readonly bool encryptRequired;

		// make it a required
		public RESTHandlerAttribute(string url, MethodType methodType, bool encryptRequired)
		{
			// The URL pattern is not anchored, so it matches anywhere in the raw URL unless the
			// pattern itself uses ^ or $.
			regexp = new Regex(url);
			this.methodType = methodType;
			this.encryptRequired = encryptRequired;
		}
		/// <summary>
		/// Encryption defaults to not required.
		/// </summary>
		public RESTHandlerAttribute(string url, MethodType methodType)
			: this(url, methodType, mustBeEncryptedDefault)
		{
		}

		//default to GET
		public RESTHandlerAttribute(string url)
			: this(url, MethodType.GET)
		{
		}

		public enum MethodType
		{
			GET,
			POST,
			PUT,
			DELETE,
			TRACE,
			OPTIONS,
			HEAD
		}
		private const bool mustBeEncryptedDefault = false;
	}
}
