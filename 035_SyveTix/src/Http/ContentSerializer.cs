/*
 * Names the three formats used to serialize HTTP content: two JSON variants and plain text.
 */
namespace SyveTix.Http {
	using System.Security.Cryptography;

	using TelteBex;

	public enum ContentSerializer {
		Json,
		JsonNoRef,
		PlainText
	}
}
