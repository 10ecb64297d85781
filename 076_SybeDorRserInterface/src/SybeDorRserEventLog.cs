/*
 * Host-side contract that supplies the scan date, configuration, identifiers and a scan switch,
 * and receives each event found.
 */
using System;

namespace SybeDorRserInterface
{
    public interface SybeDorRserEventLog
    {
        void LogEvent(RserLogEvent ev);
        DateTime GetScanDate();
        string GetPOSVersion();
        int GetHaspKeyNumber();
        int GetUnitNumber();
        RserScanConfig GetScanConfig();
        bool DoScan();
    }
}
