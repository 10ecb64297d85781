/*
 * Holds fixed, read-only lookup tables about attribute functions: which functions are singletons,
 * where each function may appear, and which function matches which well-known attribute. Every
 * table is built once by a static initializer. Each Association table is filled through
 * collection-initializer braces and only then locked with SetReadOnly, so entries can be added
 * only inside those braces. IsAppearanceAllowed combines the three appearance tables into one
 * yes-or-no answer.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace GuestManagerCommon
{
    public static class PartyAttributeConstants
    {
        /// <summary>
        /// Returns a read-only wrapper over a list that nothing else references, so these sixteen
        /// functions cannot be changed at run time.
        /// </summary>
        public static ReadOnlyCollection<AttributeFunction> SingletonFunctions
        {
            get { return _SingletonFunctions; }
        }

        /// <summary>
        /// A location listed in the location whitelist allows only the functions paired with it. A
        /// function listed in the function whitelist may appear only at its paired locations. Any
        /// blacklisted pair is refused. For example, Vip at AddChangeReservationSelection gives
        /// false, because that location is listed with only FirstTime and Custom. A location that
        /// is absent from all three tables allows every function.
        /// </summary>
        public static bool IsAppearanceAllowed(AttributeFunction Function, AttributeLocation Location)
        {
            bool Allowed = true;
            // Both graceful lookups count only keys that have at least one pair, so an unlisted
            // location or function adds no restriction.
            if (_AppearanceRestrictionLocationWhiteList.ContainsKey(Location))
            {
                Allowed &= _AppearanceRestrictionLocationWhiteList.ContainsAssociation(Function, Location);
            }
            if (_AppearanceRestrictionFunctionWhiteList.ContainsKey(Function))
            {
                Allowed &= _AppearanceRestrictionFunctionWhiteList.ContainsAssociation(Function, Location);
            }
            bool Blocked = _AppearanceRestrictionBlackList.ContainsAssociation(Function, Location);
            return (Allowed && !Blocked);
        }

        /// <summary>
        /// The mapping is One to One, so callers can use Counterpart or GetCounterpart in both
        /// directions. An unlisted function yields default(WellKnownAttributes) because the
        /// association is graceful.
        /// </summary>
        public static Association<AttributeFunction, WellKnownAttributes> BitflagAttributeFunctions
        {
            get { return _BitflagAttributeFunctions; }
        }

        #region Private Members
        private static ReadOnlyCollection<AttributeFunction> _SingletonFunctions = new List<AttributeFunction>()
			{
				AttributeFunction.Vip,
				AttributeFunction.FirstTime,
				AttributeFunction.Incomplete,
				AttributeFunction.SeatSoon,
				AttributeFunction.SeatWarning,
				AttributeFunction.Paged,
				AttributeFunction.Reservation,
				AttributeFunction.OnlineReservation,
				AttributeFunction.InStoreReservation,
				AttributeFunction.Confirmation,
				AttributeFunction.Arrived,
				AttributeFunction.NotArrived,
				AttributeFunction.CheckPrinted,
				AttributeFunction.CheckTendered,
				AttributeFunction.CallAhead,
				AttributeFunction.OnlineAhead
			}.AsReadOnly();
        /// <summary>
        /// Keyed in practice by location: AddChangeReservationSelection allows FirstTime and
        /// Custom, while AddGuestToWaitListSelection and SeatUnlistedSelection allow Vip,
        /// Incomplete, FirstTime and Custom.
        /// </summary>
        private static Association<AttributeFunction, AttributeLocation> _AppearanceRestrictionLocationWhiteList =
            new Association<AttributeFunction, AttributeLocation>(true){
            { AttributeFunction.FirstTime, AttributeLocation.AddChangeReservationSelection },
            { AttributeFunction.Custom, AttributeLocation.AddChangeReservationSelection  }, 
            { AttributeFunction.Vip, AttributeLocation.AddGuestToWaitListSelection  }, 
            { AttributeFunction.Incomplete, AttributeLocation.AddGuestToWaitListSelection  }, 
            { AttributeFunction.FirstTime, AttributeLocation.AddGuestToWaitListSelection  }, 
            { AttributeFunction.Custom, AttributeLocation.AddGuestToWaitListSelection  }, 
            { AttributeFunction.Vip, AttributeLocation.SeatUnlistedSelection  }, 
            { AttributeFunction.Incomplete, AttributeLocation.SeatUnlistedSelection },
            { AttributeFunction.FirstTime, AttributeLocation.SeatUnlistedSelection  },
            { AttributeFunction.Custom, AttributeLocation.SeatUnlistedSelection }
            }.SetAssociationType(AssociationType.Many, AssociationType.Many).SetReadOnly();
        /// <summary>
        /// Built with no entries and then made read-only, so Add would throw. It stays empty and
        /// never restricts IsAppearanceAllowed. The blacklist below is built the same way.
        /// </summary>
        private static Association<AttributeFunction, AttributeLocation> _AppearanceRestrictionFunctionWhiteList =
            new Association<AttributeFunction, AttributeLocation>(true).SetAssociationType(AssociationType.Many, AssociationType.Many).SetReadOnly();
        private static Association<AttributeFunction, AttributeLocation> _AppearanceRestrictionBlackList =
            new Association<AttributeFunction, AttributeLocation>(true).SetAssociationType(AssociationType.Many, AssociationType.Many).SetReadOnly();

        /// <summary>
        /// Five one-to-one pairs. A second entry for the same function would not be rejected by
        /// Add, but GetCounterpart would still return the first one added.
        /// </summary>
        private static Association<AttributeFunction, WellKnownAttributes> _BitflagAttributeFunctions =
            new Association<AttributeFunction, WellKnownAttributes>(true){
            {AttributeFunction.Incomplete, WellKnownAttributes.Incomplete},
            {AttributeFunction.FirstTime, WellKnownAttributes.FirstTime},
            {AttributeFunction.Vip, WellKnownAttributes.VIPVisit},
            {AttributeFunction.CheckPrinted, WellKnownAttributes.CheckPrinted},
            {AttributeFunction.CheckTendered, WellKnownAttributes.CheckTendered}
            }.SetAssociationType(AssociationType.One, AssociationType.One).SetReadOnly();
        #endregion
    }
}
