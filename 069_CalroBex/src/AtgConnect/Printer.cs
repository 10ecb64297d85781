/*
 * Serializable printer record with an id, a name and a kitchen flag; ToString shows the id and the
 * name.
 */
using System;

namespace AtgConnect
{
    [Serializable]
    public class Printer
    {
        public int Id { get; set; }
        public bool Kitchen { get; set; }
        public string Name { get; set; }

        public override string ToString()
        {
            return string.Format("Printer Id: {0}, Name: {1}", Id, Name);
        }
    }
}
