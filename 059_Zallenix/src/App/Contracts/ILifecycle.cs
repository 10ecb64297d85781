/*
 * Runs a single end-of-day step. Unlike ICheckController.ProcessEndOfDay, it takes no isMaster
 * flag and no other argument.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Zallenix.Loyalty.JALLAREL;
using TelteBex;
using System.Runtime.CompilerServices;
using AtgConnect;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using App.Connection;
using App.AttributeStores;
using App.MemberEntries;
using App.PosConfiguration;
using CheckSession;
using Loyalty.AtgAttributes;
using Terminal.Entries;

namespace App.Lifecycle
{
    internal interface ILifecycle
    {
        void ProcessEndOfDay();
    }
}
