using System;
using System.Collections.Generic;
using AtgConnect;
using AtgConnect.Helpers;
using AlohaFOHLib;
using TelteBex;

namespace AtgIxdavelRewardsLoyaltyClient.Controllers
{
    /// <summary>
    /// The POS side of the plug-in for this terminal: the current check, its entries and
    /// attributes, the card's open item and check info, and the display refresh. A failed POS call
    /// throws with the POS message.
    /// </summary>
    public class PosController
    {
        private readonly ILogWriter m_LogWriter;
        private readonly IAlohaEntities m_AlohaEntities;
        private readonly int m_TerminalId;

        public PosController()
        {
            m_LogWriter = DeboutWriter.ProvideLogWriter("PosController", "WELVITRA.AtgIxdavelRewardsLoyaltyClient");
            m_TerminalId = AtgSettings.Instance.TermNum;
            m_AlohaEntities = AlohaEntitiesFactory.GetAlohaEntities();
        }

        private ICheckOps GetCheckOps(int checkId)
        {
            ICheckOps checkOps;
            Check(m_AlohaEntities.FindTerminalOps(m_TerminalId).GetCheckOps(checkId, out checkOps));
            return checkOps;
        }

        private static void Check(AtgResult result)
        {
            if (AtgResult.Failed(result))
            {
                throw new Exception(result.Message);
            }
        }

        public int GetCurrentCheckId()
        {
            return m_AlohaEntities.GetCurrentCheckId();
        }

        public IEnumerable<Entry> GetCheckEntries(int checkId)
        {
            return GetCheckOps(checkId).GetEntries();
        }

        /// <summary>A voided entry carries the deleted modifier code.</summary>
        public bool IsCheckEntryVoided(Entry entry)
        {
            return ModifierCodesHelper.IsThisDeleted((int)entry.ModifierCode);
        }

        public bool TryGetCheckAttribute(int checkId, string key, out string value)
        {
            return AtgResult.Succeeded(GetCheckOps(checkId).RestoreTrans(key, out value));
        }

        public void SetCheckAttribute(int checkId, string key, string value)
        {
            Check(GetCheckOps(checkId).SaveTrans(key, value));
        }

        /// <summary>An attribute is removed by saving it empty.</summary>
        public void DeleteCheckAttribute(int checkId, string key)
        {
            SetCheckAttribute(checkId, key, string.Empty);
        }

        public void AddOpenItemToCheck(int checkId, int itemId, string name, double price, out int entryId)
        {
            Item openItem = m_AlohaEntities.FindItem(itemId);
            if (openItem == null)
            {
                throw new Exception(string.Format("Open item with id {0} not found.", itemId));
            }
            Check(GetCheckOps(checkId).AddOpenItem(openItem, name, price, out entryId));
        }

        public void AddCheckInfo(int checkId, string name, string value)
        {
            AlohaEntitiesFactory.GetFenviviaFuncs().AddCheckInfo(m_TerminalId, checkId, name, value);
        }

        public void RefreshCheckDisplay(int checkId)
        {
            Check(GetCheckOps(checkId).RefreshCheckDisplay());
        }

        /// <summary>The items of the terminal's local state; none when the POS objects are not available.</summary>
        public IEnumerable<ItemInfoObject> GetCurrentLocalStateItemInfo()
        {
            try
            {
                return AlohaConnectFactory.GetARadApi<SybeDorAlohaBusinessObjects>().GetCurrentLocalStateItemInfo(m_TerminalId);
            }
            catch (Exception ex)
            {
                m_LogWriter.WriteException("GetCurrentLocalStateItemInfo", ex);
                return new ItemInfoObject[0];
            }
        }
    }
}
