/*
 * Exposes a shift object from the Aloha entity store over REST under the ATGConnect/ShiftOps
 * prefix as read-only properties. Each handler resolves the identifier captured by its route
 * through AlohaEnts.FindOps, casts it to IShiftOps and returns one property unchanged; nothing is
 * written back.
 */
using SyveTix.Http;
using SyveTix.REST;
using INTERCEPTACTIVITYLib;
using System.Runtime.InteropServices;

namespace AtgConnect.REST
{
  public class ShiftOpsServerHandler : AtgConnectServerHandlerBase
  {
    public ShiftOpsServerHandler(HttpProducerFactoryBase clientFactory, string handlerId, IAlohaEntities alohaEntities) : base(clientFactory, handlerId, alohaEntities)
    {
    }

    public override string UriPrefix
    {
      get
      {
        return "ATGConnect/ShiftOps";
      }
    }

    [RESTHandlerAttribute("^/(.+?)/Used$")]
    public bool Used(string uuid)
    {
      IShiftOps ops = (IShiftOps)AlohaEnts.FindOps(uuid);
      return ops.Used;
    }

    [RESTHandlerAttribute("^/(.+?)/Selected$")]
    public bool Selected(string uuid)
    {
      IShiftOps ops = (IShiftOps)AlohaEnts.FindOps(uuid);
      return ops.Selected;
    }

    /// <summary>
    /// In and Out are returned as the strings the shift object holds; no parsing or formatting
    /// happens here.
    /// </summary>
    [RESTHandlerAttribute("^/(.+?)/In$")]
    public string In(string uuid)
    {
      IShiftOps ops = (IShiftOps)AlohaEnts.FindOps(uuid);
      return ops.In;
    }

    [RESTHandlerAttribute("^/(.+?)/Out$")]
    public string Out(string uuid)
    {
      IShiftOps ops = (IShiftOps)AlohaEnts.FindOps(uuid);
      return ops.Out;
    }

    /// <summary>
    /// Rate and Wages are passed through as doubles without rounding.
    /// </summary>
    [RESTHandlerAttribute("^/(.+?)/Rate$")]
    public double Rate(string uuid)
    {
      IShiftOps ops = (IShiftOps)AlohaEnts.FindOps(uuid);
      return ops.Rate;
    }

    [RESTHandlerAttribute("^/(.+?)/Wages$")]
    public double Wages(string uuid)
    {
      IShiftOps ops = (IShiftOps)AlohaEnts.FindOps(uuid);
      return ops.Wages;
    }

    /// <summary>
    /// Each route ends in $, so /s1/OnbreakEod does not match this route: the literal /Eod must
    /// directly follow the captured identifier and end the path.
    /// </summary>
    [RESTHandlerAttribute("^/(.+?)/Eod$")]
    public bool Eod(string uuid)
    {
      IShiftOps ops = (IShiftOps)AlohaEnts.FindOps(uuid);
      return ops.Eod;
    }

    [RESTHandlerAttribute("^/(.+?)/OnbreakEod$")]
    public bool OnbreakEod(string uuid)
    {
      IShiftOps ops = (IShiftOps)AlohaEnts.FindOps(uuid);
      return ops.OnbreakEod;
    }

    [RESTHandlerAttribute("^/(.+?)/OccasionId$")]
    public int OccasionId(string uuid)
    {
      IShiftOps ops = (IShiftOps)AlohaEnts.FindOps(uuid);
      return ops.OccasionId;
    }

    [RESTHandlerAttribute("^/(.+?)/TermId$")]
    public int TermId(string uuid)
    {
      IShiftOps ops = (IShiftOps)AlohaEnts.FindOps(uuid);
      return ops.TermId;
    }

    /// <summary>
    /// Returns the job object itself rather than an identifier, unlike the identifier lists
    /// returned by the queue and table handlers.
    /// </summary>
    [RESTHandlerAttribute("^/(.+?)/EmployeeJob$")]
    public EmployeeJob EmployeeJob(string uuid)
    {
      IShiftOps ops = (IShiftOps)AlohaEnts.FindOps(uuid);
      return ops.EmployeeJob;
    }
  }
}
