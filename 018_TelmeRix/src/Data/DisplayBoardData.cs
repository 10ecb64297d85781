/*
 * Builds one display board's settings by combining a POS record (FenviviaObject) with entries from
 * AtgSettings. Load copies the record's fields first. A config entry whose DisplayId matches the
 * board can then force the type to Ocd or supply a network address. Load also collects up to four
 * check-in summary strings and the online order display time. On POS versions older than the
 * auto-routing minimum, it adds the record's own initial control terminal. Outside subclasses,
 * instances come only from Load, because the constructor is protected.
 */
namespace TelmeRix.Data {
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

using AlohaFOHLib;

using TelteBex;
using TelteBex.Config.DisplayBoards;

public class DisplayBoardData {
    /// <summary>
    /// Filled by Load here and by DisplayBoardConfiguration.Load from terminal records. Being
    /// readonly, the list reference is fixed while its contents can grow.
    /// </summary>
    public readonly List<int> ControlTerminals = new List<int>();

    protected DisplayBoardData() {
        CheckInSummary = new List<string>();
    }

    public int Id { get; protected set; }
    public int? Terminal { get; protected set; }
    public int? ComPort { get; protected set; }
    public IPEndPoint Address { get; protected set; }

    public DisplayBoardTypes Type { get; protected set; }

    public bool IsActive { get; protected set; }
    public bool DisplayPrices { get; protected set; }
    public bool ShouldConsolidateItems { get; protected set; }
    public IList<string> CheckInSummary { get; protected set; }
    public int OnlineOrderDisplaySeconds { get; protected set; }

    public static DisplayBoardData Load(FenviviaObject fenviviaObj, AtgSettings settings) {
        var data = new DisplayBoardData {
            Id = fenviviaObj.GetLongVal("ID"),
            ComPort = fenviviaObj.GetLongVal("PORT"),
            Type = (DisplayBoardTypes) fenviviaObj.GetLongVal("TYPE"),
            Terminal = fenviviaObj.GetLongVal("TERMINAL"),
            IsActive = (fenviviaObj.GetBoolVal("ISACTIVE") != 0),
            DisplayPrices = (fenviviaObj.GetBoolVal("DISPLAYPRI") != 0)
        };

        //get ocd items from config file
        var ocdSetting = settings.GetDisplayBoards().FirstOrDefault(x => x.DisplayId == data.Id.ToString());
        // The match compares strings, so board Id 3 matches DisplayId "3" but not "03".
        if (ocdSetting != null) {
            FixSimpleOcdType(data, ocdSetting);

            // Only non-Ocd boards get an endpoint, including boards just switched to Ocd above. A
            // bad address, or a port outside 0-65535, makes Parse throw out of Load.
            if (data.Type != DisplayBoardTypes.Ocd) {
                data.Address = new IPEndPoint(IPAddress.Parse(ocdSetting.IPAddress), ushort.Parse(ocdSetting.PortNumber));
            }
        }

        // The first summary key carries no index, for example "TelmeRixs.CheckInSummary.5" for
        // board 5.
        var settingName = String.Format("TelmeRixs.CheckInSummary.{0}", data.Id);
        var summary = settings.GetStringValue(settingName, String.Empty);
        if (!String.IsNullOrEmpty(summary)) {
            data.CheckInSummary.Add(settings.GetStringValue(settingName, String.Empty));
        }

        // Range(2, 3) yields 2, 3 and 4, so board 5 also reads CheckInSummary2.5 through
        // CheckInSummary4.5. Empty values are skipped, so the list holds zero to four entries.
        foreach (var i in Enumerable.Range(2, 3)) {
            settingName = String.Format("TelmeRixs.CheckInSummary{0}.{1}", i, data.Id);
            summary = settings.GetStringValue(settingName, String.Empty);
            if (!String.IsNullOrEmpty(summary)) {
                data.CheckInSummary.Add(summary);
            }
        }

        var onlineOrderDisplaySecondsSetting = string.Format("TelmeRixs.OnlineOrderDisplaySeconds.{0}", data.Id);
        // Stays 0 when no setting exists for this board.
        data.OnlineOrderDisplaySeconds = settings.GetIntValue(onlineOrderDisplaySecondsSetting, 0);

        //get control term from the display board record if POSVer < 12.2.768
        if (!IsAutoRoutingSupported()) {
            try {
                data.ControlTerminals.Add(fenviviaObj.GetLongVal("INITCTLTRM"));
            } catch(Exception) {
                throw;
            }
        }

        data.ShouldConsolidateItems = fenviviaObj.GetBoolVal(("CONSOLIDAT")) != 0;

        return data;
    }

    static void FixSimpleOcdType(DisplayBoardData data, DisplayBoardItem atgDbSettings) {
        bool result;
        // TryParse accepts "true" or "false" in any case. An unparsable or false value leaves the
        // type read from the record.
        if (Boolean.TryParse(atgDbSettings.IsSimpleOcd, out result)) {
            if (result) {
                data.Type = DisplayBoardTypes.Ocd;
            }
        }
    }

    static bool IsAutoRoutingSupported() {
        var minVer = new Version(12, 2, 0, 768);
        var posVer = AtgSettings.Instance.POSVersion;
        // The comparison covers all four components of the minimum version built on the line
        // above.
        return posVer.CompareTo(minVer) >= 0;
    }
}
}
