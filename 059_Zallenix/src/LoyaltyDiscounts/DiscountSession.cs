/*
 * Holds one loyalty discount on a check, kept either as links that pair a loyalty line key with a
 * per-line order item or as one check-wide DiscountOrderItem, and keeps a total, reference and
 * discount id in step with those items. The setters for discount id and type push the new value
 * onto the existing items. AddEntry and Recalculate derive the total and reference from the items.
 * A private flag set on construction and on changes, and cleared by SetId, tells Serialize whether
 * cells must be rewritten. LoadDiscount reads the same cell layout back and rebuilds the items.
 */
namespace LoyaltyDiscounts {

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Diagnostics;

    using AtgConnect;
    using Zallenix.Loyalty.JALLAREL.WebService;

    using TelteBex;

    using App.Discounts;
    using App.DiscountStorage;
    using App.Identity;
    using App.DiscountKinds;
    using LineKeys;
    using ItemIdentityComparers;
    using DiscountLinks;
    using Zallenix.Loyalty.JALLAREL;
    using CodedValues;
    using CheckSnapshots;
    using RecordStorage;

    /// <summary>
    /// Which shape is used is settled by GetCategory: a non-null DiscountItem means scope Yes.
    /// Precedence between the shapes differs by method: Recalculate prefers DiscountItem, while
    /// ApplyDiscountId, ApplyLineType and the end of LoadDiscount prefer a non-empty OrderItems.
    /// </summary>
    [DebuggerDisplay( "Id={PosId}, Code={Code}, Reference={Reference}, ProductEntryId={ProductEntryId}" )]
    internal class DiscountSession : IDiscount, IDiscountStore, IIdentifiable {

        /// <summary>
        /// Returned by <see cref="GetEntryIds"/> when no entry ids are known.
        /// </summary>
        private static int[] EmptyIds = new int[] { };

        /// <summary>
        /// A signature of the aggregate function in 'Aggregate' method
        /// </summary>
        public delegate TState Accumulator<TState, TElement>( TState state, TElement elem );
        /// <summary>
        /// Aggregation function to summarize the price
        /// </summary>
        private static Accumulator<double, DiscountLink> SumPriceAggregator =
            ( a, c ) => a + c.Item.Price;

        /// <summary>
        /// Aggregation function to pick up the reference of the last item.
        /// </summary>
        private static Accumulator<string, DiscountLink> ReferenceAggregator =
            ( a, c ) => c.Item.Reference;

        /// <summary>
        /// Copied onto every item by ApplyDiscountId, written as the header's discount id, and used
        /// by LoadDiscount to find the matching comp or promotion in the snapshot.
        /// </summary>
        private int _discountId;
        /// <summary>
        /// Either the sum of the link prices or the single item's price; Serialize writes it as
        /// money at the start of cell 1.
        /// </summary>
        private double _total;
        private DiscountKind _discountType;
        /// <summary>
        /// Stays null until SetEntries or LoadDiscount fills it; LoadDiscount can set it back to
        /// null when the snapshot has no matching entry.
        /// </summary>
        private List<int> _entryIds;

        public List<DiscountLink> OrderItems;                 // contains (loyalty line key, OrderItem) pairs

        /// <summary>
        /// Single discount order item, used instead of the per-line order items.
        /// </summary>
        public DiscountOrderItem DiscountItem;

        /// <summary>
        /// Written as a 16-bit hex field in the header, read back with ReadFourDigits, and copied
        /// onto each item that LoadDiscount rebuilds.
        /// </summary>
        public int LoyaltyCost;

        private int _id;
        private string _reference;
        private string _description;
        private string _discountCode;
        private string _loyaltyId;

        public int GetId() { return _id; }
        private void AssignId( int value ) { _id = value; }

        public string GetReference() { return _reference; }
        private void SetReference( string value ) { _reference = value; }

        public double GetTotal() { return _total; }
        private void SetTotal( double value ) { _total = value; }

        public string GetDescription() { return _description; }
        public void SetDescription( string value ) { _description = value; }

        public string GetDiscountCode() { return _discountCode; }
        /// <summary>
        /// This value is what GetDiscountCode returns and what Serialize writes at the end of the header.
        /// </summary>
        public void SetDiscountCode( string value ) { _discountCode = value; }

        public string GetLoyaltyId() { return _loyaltyId; }
        public void SetLoyaltyId( string value ) { _loyaltyId = value; }

        /// <summary>
        /// Uses the first link's parent key only; gives -1 when there are no links, even if
        /// DiscountItem is set.
        /// </summary>
        public int GetPosDiscountId() {
            return OrderItems != null && OrderItems.Count > 0 ? OrderItems[0].ParentRef.ExactValue : -1;
        }

        public int GetDiscountId() { return _discountId; }
        public void SetDiscountId( int value ) { ApplyDiscountId( value ); }

        public DiscountKind DiscountType {
            get { return _discountType; }
        }

        /// <summary>
        /// The items are only touched when the kind actually changes, so setting the same kind
        /// twice does not retag them.
        /// </summary>
        public void SetDiscountType( DiscountKind value ) {
            if ( _discountType != value ) {
                _discountType = value;
                ApplyLineType( value );
            }
        }

        public DiscountScope GetCategory() {
            if ( DiscountItem == null ) return DiscountScope.No;
            return DiscountScope.Yes;
        }

        /// <summary>
        /// The existing list is cleared rather than replaced, so a sequence obtained earlier from
        /// GetEntryIds sees the new ids; entries must not be null because foreach would throw.
        /// </summary>
        public void SetEntries( IList<Entry> entries ) {
            if ( _entryIds == null ) {
                _entryIds = new List<int>();
            } else {
                _entryIds.Clear();
            }
            foreach ( Entry entry in entries ) {
                _entryIds.Add( entry.Id );
            }
        }

        /// <summary>
        /// Returns the live list, not a copy, so later calls to SetEntries change what the caller
        /// sees.
        /// </summary>
        public IEnumerable<int> GetEntryIds() {
            if ( _entryIds == null ) {
                return EmptyIds;
            }
            return _entryIds;
        }

        /// <summary>
        /// A new session is flagged for writing and has id -1, so its first Serialize writes every
        /// cell, including the header.
        /// </summary>
        public DiscountSession() {
            SetStored( true );
            AssignId( -1 );
        }

        /// <summary>
        /// The key comes from the loyalty item and the stored item from orderEntry. The reference
        /// is overwritten by the latest entry while the total accumulates: prices 2.5 then 1.0 give
        /// a total of 3.5.
        /// </summary>
        public void AddEntry( Zallenix.Loyalty.JALLAREL.WebService.OrderItem orderLoyalty, Zallenix.Loyalty.JALLAREL.WebService.OrderItem orderEntry ) {
            if ( OrderItems == null ) {
                OrderItems = new List<DiscountLink>();
            }
            OrderItems.Add( new DiscountLink( LineKey.FromOrderItem( orderLoyalty ), orderEntry ) );
            SetReference( orderEntry.Reference );
            SetTotal( GetTotal() + orderEntry.Price );
            SetStored( true );
        }

        /// <summary>
        /// Linear search that returns the first link whose parent key matches under
        /// ItemIdentityComparer; orderItem is null when it returns false.
        /// </summary>
        public bool TryGetEntry( LineKey loyaltyItem, out Zallenix.Loyalty.JALLAREL.WebService.OrderItem orderItem ) {
            orderItem = null;
            if ( OrderItems != null && OrderItems.Count > 0 ) {
                foreach ( DiscountLink item in OrderItems ) {
                    if ( ItemIdentityComparer.Instance().Equals( item.ParentRef, loyaltyItem ) ) {
                        orderItem = item.Item;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Unchanged ids return early. Otherwise each link's item gets the id as its linked record,
        /// or, when there are no links, the single item's LoyaltyPoints receives it.
        /// </summary>
        private void ApplyDiscountId( int value ) {
            if ( value == _discountId ) return;
            _discountId = value;
            if ( OrderItems != null && OrderItems.Count > 0 ) {
                foreach ( DiscountLink item in OrderItems ) {
                    item.Item.SetLinkedRecord( LineKey.ForUniform( value ) );
                }
            } else if ( DiscountItem != null ) {
                DiscountItem.LoyaltyPoints = value;
            }
        }

        /// <summary>
        /// The switch reads the field, which SetDiscountType has already updated. For an
        /// unsupported kind the exception leaves _discountType holding the new value.
        /// </summary>
        private void ApplyLineType( DiscountKind value ) {
            if ( global::FeatureFlags.FeatureFlags.IsEnabled( 240 ) ) return;
            CacheRegion lineType;
            switch ( _discountType ) {
            case DiscountKind.Comp:
                lineType = CacheRegion.Comp;
                break;
            case DiscountKind.Promo:
                lineType = CacheRegion.Promotion;
                break;
            default:
                throw new NotSupportedException( "DiscountType " + _discountType + " is not supported." );
            }
            if ( OrderItems != null && OrderItems.Count > 0 ) {
                foreach ( DiscountLink item in OrderItems ) {
                    item.Item.PricingDetail = lineType;
                }
            } else if ( DiscountItem != null ) {
                DiscountItem.Detail = lineType;
            }
        }

        /// <summary>
        /// True after construction, AddEntry or a change found by UpdateTotals; false after SetId.
        /// Serialize skips rewriting the cell contents when it is false and the id is not negative.
        /// </summary>
        private bool _isStored;
        public bool IsStored() { return _isStored; }
        private void SetStored( bool value ) {
            _isStored = value;
        }

        /// <summary>
        /// After an id is assigned, Serialize only resizes the cells until the total, reference or
        /// entries change again.
        /// </summary>
        public void SetId( int id ) {
            AssignId( id );
            SetStored( false );
        }

        /// <summary>
        /// A total that differs under FloatComparison marks the session for writing.
        /// </summary>
        private void UpdateTotals( double totalDiscount, string reference ) {
            if ( FloatComparison.Equals( totalDiscount, GetTotal() ) == false ) {
                SetTotal( totalDiscount );
                SetStored( true );
            }
            if ( reference != GetReference() ) {
                // A null reference and an empty one are treated alike. Going from null to ""
                // stores "" but leaves the flag as it was, while going from "A" to "" sets it.
                bool bothNull = String.IsNullOrEmpty( reference ) && String.IsNullOrEmpty( GetReference() );
                SetStored( IsStored() || ( bothNull == false ) );
                SetReference( reference );
            }
        }

        /// <summary>
        /// Without a single item, the total is the sum of the link prices and the reference is the
        /// last link's. No links give 0.0 and String.Empty, which still count as changes if the
        /// previous values differ.
        /// </summary>
        public DiscountSession Recalculate() {
            if ( DiscountItem != null ) {
                UpdateTotals( DiscountItem.Price, DiscountItem.Reference );
            } else {
                double totalDiscount = Aggregate<double>( SumPriceAggregator, 0.0d );
                string reference = Aggregate<string>( ReferenceAggregator, String.Empty );
                UpdateTotals( totalDiscount, reference );
            }
            return this;
        }

        /// <summary>
        /// Folds the links in list order and returns initialState unchanged when OrderItems is null
        /// or empty.
        /// </summary>
        public T Aggregate<T>( Accumulator<T, DiscountLink> aggregate, T initialState ) {
            T result = initialState;
            if ( OrderItems != null ) {
                foreach ( DiscountLink elem in OrderItems ) {
                    result = aggregate( result, elem );
                }
            }
            return result;
        }

        private int GetCellCount() {
            // 0         - DiscountHeader
            // 1         - DetailExtension
            // 2 - 2+n-1 - # of Reference, followed by the reference info
            if ( OrderItems != null && OrderItems.Count > 0 ) {
                // Cells 0 and 1 come first, and the references fill cell 2 onward, with the count
                // sharing cell 2. For example, 4 links give 6 cells, indices 0 to 5; no links give
                // 3.
                return 3 + OrderItems.Count - 1;
            }
            return 3;
        }

        /// <summary>
        /// When the feature check fails, nothing is written, not even the resize. The header in
        /// cell 0 is written last, so the early returns skip only it or everything after the
        /// resize. Its field order (kind, discount id, price kind, scope, cost, code) must match
        /// what LoadDiscount reads.
        /// </summary>
        void IDiscountStore.Serialize( bool needsEntryId, CodedValueWriterList data ) {
            if ( global::FeatureFlags.FeatureFlags.IsEnabled( 244 ) == false ) return;

            // The resize comes before the early returns, so the cell count tracks the link count
            // even when nothing else is rewritten.
            data.ResizeTo( GetCellCount() );

            // If the entry already has an id and nothing changed, resizing the cells is enough.
            if ( IsStored() == false && GetId() >= 0 ) return;

            // 0th cell - DiscountHeader
            // 1st cell - DetailExtension
            data[1].AppendMoney( GetTotal() ).AppendString( GetReference() );

            // 2nd - # of Reference
            if ( OrderItems != null ) {
                // The count is appended to cell 2 before the loop, so the first reference follows
                // it in that same cell; LoadDiscount reads the count before that reference.
                data[2].AppendHex32( OrderItems.Count );
                for ( int i = 0; i < OrderItems.Count; i++ ) {
                    // Reference i goes to cell 2+i, so with 3 links, cells 2, 3 and 4 each hold a
                    // price followed by a line key.
                    CodedValueWriter detail = data[2 + i];    // reference info
                    // reference to discount: price
                    detail.AppendMoney( OrderItems[i].Item.Price );
                    // reference to discount: loyalty line key
                    detail.AppendKeyPart( OrderItems[i].ParentRef );
                }
            }

            // If the discount entry id is already known and nothing should be cared about the other query,
            // there's no need to fill the data with info of 'DiscountHeader'.
            if ( needsEntryId && GetId() >= 0 ) return;

            // 0 - DiscountHeader
            data[0].AppendDiscountKind( _discountType )
                .AppendHex32( GetDiscountId() )
                .AppendPriceKind( PriceKind.None )
                .AppendDiscountScope( GetCategory() )
                .AppendHex16( LoyaltyCost )
                .AppendString( GetDiscountCode() );
        }

        #region Deserialize Steps

        /// <summary>
        /// Returns null when seq is null or nothing matches. Otherwise it returns whatever the
        /// converter gives for the first match, here the snapshot entry's own list.
        /// </summary>
        private static List<int> FindEntryIds<T>(
                                    IEnumerable<T> seq,
                                    Predicate<T> predicate,
                                    Converter<T, List<int>> getEntryIds ) {
            if ( seq != null ) {
                T item;
                item = Utils.FindFirst<T>( seq, predicate );
                if ( item != null ) {
                    return getEntryIds( item );
                }
            }
            return null;
        }

        /// <summary>
        /// The header is read only when needsEntryId is false, mirroring Serialize, which skips
        /// writing it when needsEntryId is set and the id is known. Cell 1 is always read.
        /// </summary>
        void IDiscountStore.LoadDiscount( bool needsEntryId, CheckSnapshot data, RecordCache results ) {
            if ( global::FeatureFlags.FeatureFlags.IsEnabled( 248 ) == false ) return;
            if ( needsEntryId == false ) {
                // from 0th cell
                SetDiscountType( results[0].ReadDiscountType() );
                // Both setters act on the items present before the rebuild below, since they push
                // values onto the current OrderItems or DiscountItem.
                SetDiscountId( results[0].ReadEightDigits() );
                // The price kind is read only to move past it to the scope field.
                results[0].ReadPriceType();
                DiscountScope dedictionFlag = results[0].ReadDiscountScope();
                LoyaltyCost = results[0].ReadFourDigits();
                SetDiscountCode( results[0].ReadRemainder() );
                // Unlike ApplyLineType, which throws for other kinds, any kind other than Comp
                // maps to the Promotion region here.
                CacheRegion lineType = ( _discountType == DiscountKind.Comp ) ? CacheRegion.Comp : CacheRegion.Promotion;

                //////////////////////////////////////////////
                // Deserialize the references
                //////////////////////////////////////////////
                if ( dedictionFlag == DiscountScope.No && results[2].IsSourceEmpty() == false ) {
                    // The list is replaced. If the scope is No but cell 2 is empty, neither branch
                    // rebuilds anything and the existing items stay.
                    OrderItems = new List<DiscountLink>();
                    int refCount = results[2].ReadEightDigits();
                    // Set up each reference 
                    // Reference data is divided, filling the cells from the 2nd cell on
                    for ( int i = 0; i < refCount; i++ ) {
                        CodedValueReader refResult = results[i + 2];   // 2 + i is the correct index.
                        // Skipped cells produce no link, so OrderItems can end up shorter than
                        // refCount: a count of 3 with cell 3 empty yields 2 links.
                        if ( refResult.IsSourceEmpty() || refResult.IsAtEnd() ) {
                            continue;
                        }
                        double refPrice = refResult.ReadAmount();   // cell[2+i] contains the reference price
                        LineKey prodEntryId = refResult.ReadLineKey();    // followed by the reference line key
                        var orderEntryLoyalty = new Zallenix.Loyalty.JALLAREL.WebService.OrderItem();
                        // Each rebuilt item is tied to the discount id and receives the cost and
                        // code just read from the header, with quantity 1.
                        orderEntryLoyalty.SetLinkedRecord( LineKey.ForUniform( GetDiscountId() ) );
                        orderEntryLoyalty.PricingDetail = lineType;
                        orderEntryLoyalty.LoyaltyCost = LoyaltyCost;
                        orderEntryLoyalty.DiscountCode = GetDiscountCode();
                        orderEntryLoyalty.Quantity = 1;
                        orderEntryLoyalty.Type = "LOYALTY_DISCOUNT";
                        orderEntryLoyalty.Price = refPrice;
                        var entry = new DiscountLink( prodEntryId, orderEntryLoyalty );
                        OrderItems.Add( entry );
                    }
                } else {
                    // A scope of Yes builds the check-wide item without a price or reference; both
                    // are filled from cell 1 at the end.
                    if ( dedictionFlag == DiscountScope.Yes ) {
                        DiscountItem = new DiscountOrderItem() {
                            LoyaltyPoints = GetDiscountId(),
                            Detail = lineType,
                            LoyaltyCost = this.LoyaltyCost,
                            DiscountCode = GetDiscountCode(),
                            Type = "LOYALTY_DISCOUNT",
                        };
                    }
                }

                ////////////////////////////////////////////
                // Deserialized EntryIds(ProductIds) to be able to accept this line(discount)
                ////////////////////////////////////////////
                switch ( _discountType ) {
                // Entry ids come from the snapshot comp or promotion whose Id equals the discount
                // id. For any other kind, _entryIds keeps its earlier value.
                case DiscountKind.Comp:
                    _entryIds = FindEntryIds<CheckComp>( data.GetCompList(),
                        ( a ) => { return a.Id == GetDiscountId(); },           // item selector
                        ( b ) => { return b.EntryIds; } );            // Converter to list of int
                    break;
                case DiscountKind.Promo:
                    _entryIds = FindEntryIds<CheckPromotion>( data.GetPromotionList(),
                        ( a ) => { return a.Id == GetDiscountId(); },           // item selector
                        ( b ) => { return b.EntryIds; }); // Converter to list of int
                    break;
                }
            }

            //////////////////////////////////////////////
            // Update Price & Reference with Serialized data[1] 
            //////////////////////////////////////////////
            SetTotal( results[1].ReadAmount() );  // get price
            // Cell 1 is read whatever needsEntryId is, matching Serialize, which writes cell 1
            // whenever it writes at all.
            SetReference( results[1].ReadRemainder() );  // get reference
            // Synchronize all references
            if ( OrderItems != null ) {
                // Links take only the reference; their prices keep the per-cell amounts. A
                // non-null but empty OrderItems prevents the single item from being updated.
                foreach ( DiscountLink item in OrderItems ) {
                    item.Item.Reference = GetReference();
                }
            } else if ( DiscountItem != null ) {
                // The single item takes both the total and the reference from cell 1.
                DiscountItem.Price = GetTotal();
                DiscountItem.Reference = GetReference();
            }
        }

        #endregion
    }
}
