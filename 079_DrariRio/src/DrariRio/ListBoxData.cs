/*
 * Pairs an integer id with a name; ToString returns only the name, which a list box displays.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DrariRio
{
    [ComVisible(false)]
    public class ListBoxData
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public override string ToString()
        {
            return Name;
        }
    }
}
