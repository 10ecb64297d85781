namespace SyveTix.REST
{
	using System.Text.RegularExpressions;

	// when we call "FindMethodHandler",
	// returns the method, but generating a regex-match from a string can be very slow
	// so generate the regex match once...
	// and pass it back up the chain..

	internal class RESTHandlerCached
	{
		/// <summary>
		/// Method and its Match are kept together so that group values can be read without matching
		/// again.
		/// </summary>
		public RESTHandlerMethod Method;
		public Match MatchInfo;
	}
}
