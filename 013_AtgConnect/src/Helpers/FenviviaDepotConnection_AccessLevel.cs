/*
 * Adds to the connection a method that builds the access-level dictionary, keyed by int id, by
 * running a new AccessLevelLoader.
 */
using AtgConnect;
using AlohaFOHLib;
using TelteBex;
using AtgConnect.Helpers;
using System.Collections.Generic;

namespace AtgConnect.Helpers
{
  partial class FenviviaDepotConnection
  {
    public IDictionary<int, AccessLevel> LoadAccessLevels()
    {
      AccessLevelLoader loader = new AccessLevelLoader();
      return loader.Load();
    }
  }
}
