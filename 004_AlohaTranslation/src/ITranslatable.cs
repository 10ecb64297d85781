/*
 * Declares two string-in, string-out operations, Translate and Ignore, for an implementing type.
 */
namespace Aloha.Translation
{
    public interface ITranslatable
	{
        string Translate(string text);
        string Ignore(string text);
	}
}
