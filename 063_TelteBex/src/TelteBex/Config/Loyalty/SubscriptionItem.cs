using System.Collections.Generic;
using TelteBex.Config.Loyalty;

namespace TelteBex.Config.Loyalty
{
    /// <summary>A sellable card subscription from a provider's Client section: the item rung up and its price.</summary>
    public class SubscriptionItem
    {
        public SubscriptionItem(AtgSetting setting)
        {
            Name = setting.GetStringValue("Name", setting.Key);
            ItemId = setting.GetIntValue("ItemId", 0);
            Amount = setting.GetDoubleValue("Amount", 0.0);
        }

        public string Name { get; private set; }
        public int ItemId { get; private set; }
        public double Amount { get; private set; }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>A promo of a provider's Client section (Promos), by its Aloha id.</summary>
    public class PromoDetail
    {
        public PromoDetail(AtgSetting setting)
        {
            Id = setting.GetStringValue("Id", string.Empty);
            Name = setting.GetStringValue("Name", setting.Key);
        }

        public string Id { get; private set; }
        public string Name { get; private set; }
    }
}

namespace TelteBex
{
    /// <summary>
    /// Lists in a loyalty provider's Client section: each entry of the named section (new cards
    /// under name, renewals under name + "Renew", promos under "Promos") is one item. An absent
    /// section gives an empty list.
    /// </summary>
    public static class LoyaltyClientSettings
    {
        public static IList<SubscriptionItem> GetClientSubscriptionItems(this AtgSettings settings, string provider, string name)
        {
            List<SubscriptionItem> items = new List<SubscriptionItem>();
            foreach (AtgSetting entry in Entries(settings, provider, name))
                items.Add(new SubscriptionItem(entry));
            return items;
        }

        public static IList<SubscriptionItem> GetClientRenewSubscriptionItems(this AtgSettings settings, string provider, string name)
        {
            return GetClientSubscriptionItems(settings, provider, name + "Renew");
        }

        public static IList<PromoDetail> GetClientPromos(this AtgSettings settings, string provider)
        {
            List<PromoDetail> promos = new List<PromoDetail>();
            foreach (AtgSetting entry in Entries(settings, provider, "Promos"))
                promos.Add(new PromoDetail(entry));
            return promos;
        }

        private static IEnumerable<AtgSetting> Entries(AtgSettings settings, string provider, string name)
        {
            AtgSetting section = settings.GetClientServiceProviderSetting(provider).GetSettingByKey(name);
            if (section == null) yield break;
            foreach (string key in section.GetSettingKeys())
                yield return section.GetSettingByKey(key);
        }
    }
}
