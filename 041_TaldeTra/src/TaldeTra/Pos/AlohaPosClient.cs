/*
 * Wraps the Aloha POS interfaces for the current terminal and exposes check operations as simple
 * calls. Each check method resolves the terminal's ops, and then the check's ops, again on every
 * call, keyed by the terminal number read at construction. Write operations turn a failed
 * ZallenixResult into an Exception carrying its message, while the TryGetCheckAttribute overloads
 * report failure as false. Check attributes are stored with SaveTrans and read with RestoreTrans
 * under string keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using AtgConnect;
using ZallenixResult = AtgConnect.AtgResult;
using AtgConnect.Helpers;
using AlohaFOHLib;
using TelteBex;

namespace TaldeTra.Pos
{
    public class AlohaPosClient
    {
        /// <summary>
        /// Entity access for terminals, checks, items and comps; every check operation goes through
        /// it.
        /// </summary>
        private IAlohaEntities m_AlohaEntities;
        /// <summary>
        /// Used only by GetCurrentLocalStateItemInfo, which tolerates it being null.
        /// </summary>
        private SybeDorAlohaBusinessObjects m_AlohaBusinessObjects;
        /// <summary>
        /// Terminal number from settings, read once in the constructor and used for every terminal
        /// lookup.
        /// </summary>
        private int m_TerminalId;

        /// <summary>
        /// Both handles are obtained eagerly, so construction throws if either factory call throws.
        /// </summary>
        public AlohaPosClient()
        {
            Debout.Log.Write("AlohaPosClient: Initializing");
            m_TerminalId = AtgSettings.Instance.TermNum;
            InitializeAlohaEntities();
            InitializeAlohaBusinessObjects();
        }

        private void InitializeAlohaEntities()
        {
            Debout.Log.Write("AlohaPosClient: InitializeAlohaEntities");
            m_AlohaEntities = AlohaEntitiesFactory.GetAlohaEntities();
        }

        private void InitializeAlohaBusinessObjects()
        {
            Debout.Log.Write("AlohaPosClient: InitializeAlohaBusinessObjects");
            m_AlohaBusinessObjects = AlohaConnectFactory.GetARadApi<SybeDorAlohaBusinessObjects>();
        }

        private ITerminalOps GetTerminalOps()
        {
            return m_AlohaEntities.FindTerminalOps(m_TerminalId);
        }

        /// <summary>
        /// Looks up the check on this terminal and returns whatever GetCheckOps placed in the out
        /// parameter.
        /// </summary>
        private ICheckOps GetCheckOps(int checkId)
        {
            ITerminalOps terminalOps = GetTerminalOps();

            ICheckOps checkOps;
            terminalOps.GetCheckOps(checkId, out checkOps);

            return checkOps;
        }

        public IEnumerable<Category> GetCategories()
        {
            return m_AlohaEntities.Categories;
        }
        
        public int GetCurrentCheckId()
        {
            return m_AlohaEntities.GetCurrentCheckId();
        }
        
        public double GetCheckCompleteTotal(int checkId)
        {
            ICheckOps checkOps = GetCheckOps(checkId);
            return checkOps.CompleteTotal;
        }
        
        /// <summary>
        /// The balance call returns a result that is checked, and a failure is thrown with its
        /// message.
        /// </summary>
        public double GetCheckBalance(int checkId)
        {
            ICheckOps checkOps = GetCheckOps(checkId);
            
            double balance;
            ZallenixResult result = checkOps.GetCheckBalance(out balance);
            if (ZallenixResult.Failed(result)) {
                throw new Exception(result.Message);
            }

            return balance;
        }
        
        /// <summary>
        /// Fetches the top-level entries eagerly, then returns a lazy sequence that may include
        /// modifiers.
        /// </summary>
        public IEnumerable<Entry> GetCheckEntries(int checkId, bool includeModifiers = false)
        {
            ICheckOps checkOps = GetCheckOps(checkId);
            IList<Entry> entries = checkOps.GetEntries();
            return GetCheckEntries(entries, includeModifiers);
        }

        /// <summary>
        /// Works depth-first, with each entry followed by its modifiers, recursively. Entry A with
        /// modifier A1, itself modified by A1a, followed by entry B, yields A, A1, A1a, B; without
        /// includeModifiers only A and B are yielded.
        /// </summary>
        private IEnumerable<Entry> GetCheckEntries(IEnumerable<Entry> entries, bool includeModifiers)
        {
            foreach (var entry in entries)
            {
                yield return entry;
                
                if (includeModifiers)
                {
                    foreach (var modifier in GetCheckEntries(entry.Modifiers, true))
                    {
                        yield return modifier;
                    }
                }
            }
        }

        public bool IsCheckEntryVoided(Entry entry)
        {
            // An entry counts as voided only when its modifier code is exactly 8.
            return entry.ModifierCode == 8u;
        }
        
        public bool IsRefund(int checkId)
        {
            ICheckOps checkOps = GetCheckOps(checkId);
            return checkOps.Refund;
        }
        
        public void RefreshCheckDisplay(int checkId)
        {
            ICheckOps checkOps = GetCheckOps(checkId);
            
            ZallenixResult result = checkOps.RefreshCheckDisplay();
            if (ZallenixResult.Failed(result)) {
                throw new Exception(result.Message);
            }
        }
        
        /// <summary>
        /// Stores the value under the key on the check, and a failed result is thrown as an
        /// Exception with the result message. The int, double and bool overloads below follow the
        /// same pattern.
        /// </summary>
        public void SetCheckAttribute(int checkId, string key, string value)
        {
            ICheckOps checkOps = GetCheckOps(checkId);
            
            ZallenixResult result = checkOps.SaveTrans(key, value);
            if (ZallenixResult.Failed(result)) {
                throw new Exception(result.Message);
            }
        }
        
        public void SetCheckAttribute(int checkId, string key, int value)
        {
            ICheckOps checkOps = GetCheckOps(checkId);
            
            ZallenixResult result = checkOps.SaveTrans(key, value);
            if (ZallenixResult.Failed(result)) {
                throw new Exception(result.Message);
            }
        }
        
        public void SetCheckAttribute(int checkId, string key, double value)
        {
            ICheckOps checkOps = GetCheckOps(checkId);
            
            ZallenixResult result = checkOps.SaveTrans(key, value);
            if (ZallenixResult.Failed(result)) {
                throw new Exception(result.Message);
            }
        }
        
        public void SetCheckAttribute(int checkId, string key, bool value)
        {
            ICheckOps checkOps = GetCheckOps(checkId);
            
            ZallenixResult result = checkOps.SaveTrans(key, value);
            if (ZallenixResult.Failed(result)) {
                throw new Exception(result.Message);
            }
        }

        /// <summary>
        /// Returns true only when RestoreTrans succeeds; on failure, value holds whatever
        /// RestoreTrans left in it.
        /// </summary>
        public bool TryGetCheckAttribute(int checkId, string key, out string value)
        {
            ICheckOps checkOps = GetCheckOps(checkId);
            
            ZallenixResult result = checkOps.RestoreTrans(key, out value);
            
            return ZallenixResult.Succeeded(result);
        }
        
        public bool TryGetCheckAttribute(int checkId, string key, out int value)
        {
            ICheckOps checkOps = GetCheckOps(checkId);
            
            ZallenixResult result = checkOps.RestoreTrans(key, out value);
            
            return ZallenixResult.Succeeded(result);
        }
        
        public bool TryGetCheckAttribute(int checkId, string key, out double value)
        {
            ICheckOps checkOps = GetCheckOps(checkId);
            
            ZallenixResult result = checkOps.RestoreTrans(key, out value);
            
            return ZallenixResult.Succeeded(result);
        }
        
        public bool TryGetCheckAttribute(int checkId, string key, out bool value)
        {
            ICheckOps checkOps = GetCheckOps(checkId);
            
            ZallenixResult result = checkOps.RestoreTrans(key, out value);
            
            return ZallenixResult.Succeeded(result);
        }

        public void DeleteCheckAttribute(int checkId, string key)
        {
            // Deletion stores an empty string under the key.
            SetCheckAttribute(checkId, key, string.Empty);
        }

        public void AddOpenItemToCheck(int checkId, int itemId, string name, double price, out int entryId)
        {
            ICheckOps checkOps = GetCheckOps(checkId);
            
            // The item is resolved before any attempt, so an unknown id throws without touching
            // the check.
            Item openItem = m_AlohaEntities.FindItem(itemId);
            if (openItem == null) {
                throw new Exception(String.Format("Open item with id {0} not found.", itemId));
            }

            ZallenixResult result;
            // Makes up to three attempts, waiting 100 ms before the second and 200 ms before the
            // third, about 300 ms in all.
            int retryAttempts = 0;
            do
            {
                if (retryAttempts > 0) { 
                    Thread.Sleep(retryAttempts * 100);
                }
                    
                result = checkOps.AddOpenItem(openItem, name, price, out entryId);
                retryAttempts++;
            }
            while(!ZallenixResult.Succeeded(result) && retryAttempts < 3);
            
            
            // After the last attempt, a failure is thrown with that attempt's message.
            if (ZallenixResult.Failed(result)) {
                throw new Exception(result.Message);
            }
        }
        
        public IEnumerable<CheckComp> GetCheckComps(int checkId)
        {
            ICheckOps checkOps = GetCheckOps(checkId);
            return checkOps.GetComps();
        }
        
        public void DeleteCheckComp(int checkId, CheckComp comp, int employeeId = 0)
        {
            ICheckOps checkOps = GetCheckOps(checkId);
            
            // Only the employee id is set, and it is 0 when no employee is given.
            Employee employee = new Employee {
                Id = employeeId,
            };
            
            ZallenixResult result = checkOps.DeleteComp(comp, employee);
            if (ZallenixResult.Failed(result)) {
                throw new Exception(result.Message);
            }
        }
        
        public void ApplyCheckComp(
            int checkId, 
            int compId, 
            int employeeId, 
            double amount, 
            string unit, 
            string name, 
            IEnumerable<Entry> entries,
            out int compEntryId)
        {            
            ICheckOps checkOps = GetCheckOps(checkId);
            CompType comp = m_AlohaEntities.FindComp(compId);
            Employee employee = new Employee {
                Id = employeeId,
            };
            
            // The entry sequence is turned into a list before ApplyComp is called, so a lazy
            // sequence from GetCheckEntries is enumerated at this point.
            ZallenixResult result = checkOps.ApplyComp(comp, employee, amount, unit, name, entries.ToList(), out compEntryId);
            if (ZallenixResult.Failed(result)) {
                throw new Exception(result.Message);
            }
        }

        public IEnumerable<CheckPromotion> GetCheckPromotions(int checkId)
        {
            ICheckOps checkOps = GetCheckOps(checkId);
            return checkOps.GetPromotions();
        }
        

        public IEnumerable<ItemInfoObject> GetCurrentLocalStateItemInfo()
        {
            // Starts as an empty array, so callers get an empty sequence when the business objects
            // are missing or the call throws; the exception is logged, not rethrown.
            IEnumerable<ItemInfoObject> itemInfo = new ItemInfoObject[] {};
            
            try
            {
                if (m_AlohaBusinessObjects != null) {
                    itemInfo = m_AlohaBusinessObjects.GetCurrentLocalStateItemInfo(m_TerminalId);
                }
            }
            catch (Exception ex)
            {
                Debout.Log.WriteException("AlohaPosClient: GetCurrentLocalStateItemInfo", ex, "GetCurrentLocalStateItemInfo", 298);
            }
            
            return itemInfo;
        }
        
        public void PrintXml(string xml)
        {
            ITerminalOps terminalOps = GetTerminalOps();
            // Hands the XML string to the terminal ops' PrintXMLString and throws with the result
            // message if that fails.
            ZallenixResult result = terminalOps.PrintXMLString(xml);
            if (ZallenixResult.Failed(result))
            {
                throw new Exception(result.Message);
            }
        }
    }
}
