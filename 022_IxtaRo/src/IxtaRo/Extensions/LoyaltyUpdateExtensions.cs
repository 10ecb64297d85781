/*
 * Builds the loyalty client's update arguments from the POS request. Each carded loyalty member
 * gets one UpdateArgs, and each of these shares the check's ids and RawCheckDto.
 */
using System.Collections.Generic;
using System.Linq;
using Aloha.Loyalty;
using TelteBex;

namespace IxtaRo.Extensions
{
    public static class LoyaltyUpdateExtensions
    {
        /// <summary>
        /// Turns the POS's loyalty update request into one update per loyalty card on the check,
        /// each carrying the check's entries and the card's manager overrides.
        /// </summary>
        public static IEnumerable<UpdateArgs> ToAtgType(this LoyaltyUpdateRequestedDto dto, ILogWriter log)
        {
            var check = dto.Check;
            // With no check or no member list, the request is logged and an empty sequence is
            // returned, so no update is sent.
            if (check == null || check.LoyaltyMembers == null)
            {
                log.Write("Loyalty update for check {0} has no loyalty members", dto.CheckId);
                return Enumerable.Empty<UpdateArgs>();
            }

            // Members without CardInfo are skipped. For example, three members with one lacking
            // card info give two updates. A null Entries list becomes an empty one. Each update
            // gets its own entry list, with prices cast to decimal. The final ToList fixes the
            // result, so enumerating it again does not rebuild it.
            return check.LoyaltyMembers.Where(member => member.CardInfo != null).Select(member => new UpdateArgs
            {
                CheckId = dto.CheckId,
                CardNumber = member.CardInfo.CardNumber,
                EmployeeId = dto.EmployeeId,
                QueueId = check.QueueId,
                TableId = check.TableId,
                TableDefId = check.TableDefId,
                RevenueCenterId = check.RevenueCenterId,
                ManagerOverrides = new ManagerOverrides
                {
                    MagCardOnly = member.CardInfo.ManagerOverrideForManualCardEntry,
                    MaxChecks = member.CardInfo.ManagerOverrideForMaxVisits,
                    CardSeries = member.CardInfo.ManagerOverrideForCardSeries
                },
                Entries = (check.Entries ?? new List<Aloha.EntryDto>()).Select(e => new UpdateEntry
                {
                    Id = e.Id,
                    ItemId = e.ItemId,
                    ParentCheckItemId = e.ParentCheckItemId,
                    OrderModeId = e.OrderModeId,
                    OrderTime = e.OrderTime,
                    Price = (decimal)e.Price,
                    DiscountPrice = (decimal)e.DiscountPrice,
                    IsComp = e.IsComp,
                    IsPromo = e.IsPromo,
                    SplitFactor = e.SplitFactor,
                    SplitPrimary = e.SplitPrimary
                }).ToList(),
                RawCheckDto = check
            }).ToList();
        }
    }
}
