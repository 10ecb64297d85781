/*
 * Data holder carrying only the name of a custom activity.
 */
using DaltaDex;

namespace Zallenix.Loyalty.TelteTor.Entities
{
    public class CustomActivityParams
    {
        /// <summary>
        /// Activity name
        /// </summary>
        public string Name { get; set; }
    }
}
