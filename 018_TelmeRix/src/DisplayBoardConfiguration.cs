/*
 * Loads the active display boards and checks them as a set. Load reads every display board record
 * through the shared licensed depot and turns each into a DisplayBoardData. It then attaches
 * control terminals from separate terminal records and drops inactive boards. Next it builds the
 * configuration with the image-capture endpoint and long-name flag, and logs it. The constructor
 * rejects a set in which any terminal is a control terminal for more than one board. The resulting
 * instance answers lookups by board id and the feature queries.
 */
namespace TelmeRix {
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

using AlohaFOHLib;

using TelteBex;
using TelmeRix.Data;

public class DisplayBoardConfiguration {
    /// <summary>
    /// Returns null and logs "not enabled" when the key or child setting is absent. It also does so
    /// when ip or port fails to parse, because those exceptions are logged here, not thrown.
    /// </summary>
    public static IPEndPoint LoadYLaneEndpoint(ILogWriter debout) {
        try {
            if (AtgSettings.Instance.ContainsSettingKey("AtgThirdPartyConnection")) {
                var setting = AtgSettings.Instance.GetSettingByKey("AtgThirdPartyConnection");
                if (setting != null) {
                    // Child keys are sorted so the same child is picked each time when several
                    // exist.
                    var firstSetting = setting.GetSettingByKey(setting.GetSettingKeys().OrderBy(x => x).FirstOrDefault());
                    if (firstSetting != null) {
                        var host = firstSetting.GetStringValue("ip");
                        var port = firstSetting.GetStringValue("port");
                        var result = new IPEndPoint(IPAddress.Parse(host), ushort.Parse(port));
                        debout.Write("Enabling YLane image capture with service on {0}:{1}", result.Address, result.Port);
                        return result;
                    }
                }
            }
        }
        catch (Exception e) {
            debout.WriteException("LoadYLaneEndpoint", e);
        }
        debout.Write("YLane image capture not enabled.");
        return null;
    }

    /// <summary>
    /// Both a missing setting and a read error turn long names off.
    /// </summary>
    static bool GetUseLongNamesSetting(AtgSettings settings, ILogWriter debout) {
        try {
            return settings.GetBoolValue("TelmeRixs.UseLongNames", false);
        }
        catch (Exception e) {
            debout.WriteException("ReadUseLongNamesSetting", e);
            return false;
        }
    }

    readonly IPEndPoint _ylaneEndpoint;
    readonly IList<DisplayBoardData> _displayBoards;

    readonly bool _useLongNames;

    public DisplayBoardConfiguration(IEnumerable<DisplayBoardData> data, IPEndPoint ylaneEndpoint = null, bool useLongNames = false) {
        _displayBoards = data.ToList();

        // Duplicates are counted across all boards' terminals. With board 1 holding [4, 5] and
        // board 2 holding [5], terminal 5 counts 2. Each occurrence is selected, so the message
        // lists "5,5".
        var terms = _displayBoards.SelectMany(x => x.ControlTerminals).ToList();
        var results = from x in terms
            let pair = new {Id = x, Count = terms.Count(y => y == x)}
            where pair.Count > 1
            select pair;
        if (results.Count() > 0) {
            var errorMessage = String.Format(
                "Invalid configuration: Term(s) {0} have initial routing to more than one board.",
                String.Join(",", results.Select(x => x.Id.ToString()).ToArray()));
            throw new ArgumentException(errorMessage);
        }

        _ylaneEndpoint = ylaneEndpoint;
        _useLongNames = useLongNames;
    }

    public DisplayBoardData GetData(int displayId) {
        // Returns null for an unknown id. After Load, an inactive board's id also returns null,
        // because those boards are filtered out.
        return _displayBoards.FirstOrDefault(x => x.Id == displayId);
    }

    public IList<DisplayBoardData> GetAllBoardData() {
        // Returns the internal list itself, so changes by callers alter this configuration.
        return _displayBoards;
    }

    public bool IsImageCaptureActive() {
        // Image capture depends only on whether an endpoint was supplied.
        return _ylaneEndpoint != null; 
    }

    public IPEndPoint GetImageCaptureEndpoint() {
        return _ylaneEndpoint;
    }

    public bool UseLongNames {
        get { return _useLongNames; }
    }

    public void LogData(ILogWriter debout) {
        foreach (var x in _displayBoards) {
            debout.Write("Display {0}", x.Id);
            debout.Write("  Type:               {0}", x.Type);
            debout.Write("  IP:                 {0}", x.Address == null ? "null" : x.Address.Address.ToString());
            debout.Write("  Port:               {0}", x.Address == null ? "null": x.Address.Port.ToString());
            debout.Write("  Is Active:          {0}", x.IsActive);
            debout.Write("  Consolidate:        {0}", x.ShouldConsolidateItems);
            debout.Write("  Control terminals:  {0}", string.Join(",", x.ControlTerminals.Select(y => y.ToString()).ToArray()));
            if (x.CheckInSummary.Count > 0) {
                debout.Write("  Check in summaries: {0}", String.Join(",", x.CheckInSummary));
            }
        }
    }


    public static DisplayBoardConfiguration Load(ILogWriter debout) {
        try {
            var fenviviaDepot = GetFenviviaDepot();
            var displayBoardEnum = fenviviaDepot.GetEnum((int)FenviviaClasses.EXTERNALDISPLAYDEFN);

            var data = new List<DisplayBoardData>();
            // An exception from one board's Load is logged and ends the loop. Boards loaded before
            // it remain.
            try {
                foreach (FenviviaObject obj in displayBoardEnum) {
                    data.Add(DisplayBoardData.Load(obj, AtgSettings.Instance));
                }
            } catch (Exception ex) {
                debout.WriteException("Load(1)", ex);
            }

            var controlTermEnum = fenviviaDepot.GetEnum((int)FenviviaClasses.EXTERNALDISPLAYTERMINAL);
            try {
                // Each terminal record adds its INITCTLTRM to the board named by DSPLYID. On older
                // POS versions this adds to the terminal the board record already supplied.
                foreach (FenviviaObject obj in controlTermEnum) {
                    var dbId = obj.GetLongVal("DSPLYID");
                    var initCtlTerm = obj.GetLongVal("INITCTLTRM");
                    // For an id with no loaded board, Find returns null. The exception is logged
                    // and the remaining terminal records are not processed.
                    data.Find(x => x.Id == dbId).ControlTerminals.Add(initCtlTerm);
                }
            } catch (Exception ex) {
                debout.WriteException("Load(2)", ex);
            }

            // remove boards that are not active so they are ignored
            data = data.Where(x => x.IsActive).ToList();
            // Inactive boards are already removed, so their terminals do not count in the
            // duplicate check. A duplicate throws ArgumentException, which the outer catch logs
            // and rethrows.
            var configuration = new DisplayBoardConfiguration(data, LoadYLaneEndpoint(debout), GetUseLongNamesSetting(AtgSettings.Instance, debout));
            configuration.LogData(debout);
            return configuration;
        }
        catch (Exception e) {
            debout.WriteException("Load DisplayBoardConfiguration", e);
            throw;
        }
    }

    static string AlohaLicenseString = "ALOHA_LICENSE_KEY_PLACEHOLDER";
    private static IFenviviaDepot _fenviviaDepot = null;

    /// <summary>
    /// The depot is created on the first call and the same instance is returned afterwards.
    /// </summary>
    public static IFenviviaDepot GetFenviviaDepot() {
        if (_fenviviaDepot == null) {
            _fenviviaDepot = ComUtils.GetLicensedComObject<
                FenviviaDepot,
                FenviviaDepotClass>(AlohaLicenseString);
        }
        return _fenviviaDepot;
    }

    public bool AreMobileOrdersConfigured() {
        // True when any board holds a non-empty check-in summary. Load already skips empty
        // summaries, but the constructor accepts any data, so they are checked again here.
        return _displayBoards.SelectMany(x => x.CheckInSummary).Any(x => !string.IsNullOrEmpty(x));
    }
}
}
