/*
 * Declares three marker attributes with empty constructors. ListSeparatorAttribute alone carries
 * data, a char in SeperatorChar. Reading these markers is left to other code.
 */
namespace Melbevia.GuestManager.GuestManagerCommon
{
    public class PrimaryKeyAttribute : System.Attribute
    {

        public PrimaryKeyAttribute()
        {
        }
    }

    public class DbIgnoreAttribute : System.Attribute
    {
        public DbIgnoreAttribute()
        {
        }
    }

    public class ListSeparatorAttribute : System.Attribute
    {
        public char SeperatorChar { get; set; }

        public ListSeparatorAttribute()
        {
        }

    }
}
