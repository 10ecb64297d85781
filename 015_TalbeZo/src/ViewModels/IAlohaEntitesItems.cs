/*
 * Exposes Item objects through a dictionary keyed by a long identifier.
 */
using System.Collections.Generic;
using AtgConnect;

namespace TalbeZo.ViewModels
{
    interface IAlohaEntitesItems
    {
        Dictionary<long, Item> ItemsById { get; }
    }
}
