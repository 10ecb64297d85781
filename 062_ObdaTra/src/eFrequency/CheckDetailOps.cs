/*
 * Converts an eFreqCheckDetail into the FQ_ structures of the eFrequency DLL wrapper. Header
 * fields are copied directly, while item lists and coupon info are marshalled into blocks from
 * Marshal.AllocHGlobal and passed as IntPtr. GetFQCheckDetail and GetFQCouponInfo each call
 * GetCheckItems, so every call allocates a new item block and overwrites the cached _fqcheckItems.
 * Nothing in this class frees those blocks; they stay allocated until Marshal.FreeHGlobal is
 * called on them.
 */
using System;
using System.Runtime.InteropServices;
using DaltaDex;
using efreqWrapper;

namespace eFrequency
{
    [Serializable]
    public class CheckDetailOps
    {
        /// <summary>
        /// Managed copy of the last converted item list, replaced on each GetCheckItems call.
        /// </summary>
        private EFreqDLLWrapper.FQ_CheckItem[] _fqcheckItems;
        /// <summary>
        /// Set only by the constructor and read by every method, so a null check detail fails on
        /// first use, not at construction.
        /// </summary>
        private eFreqCheckDetail _checkDetail = null;
        /// <summary>
        /// One-element array holding the coupon last built by GetFQCouponInfoAsArray.
        /// </summary>
        private EFreqDLLWrapper.FQ_CouponInfo[] _couponArray;

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public CheckDetailOps(eFreqCheckDetail efCheck)
        {
            _checkDetail = efCheck;
        }

        #region Methods for converting a eFrequency check to a FQ_CheckDetail object.

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public EFreqDLLWrapper.FQ_CheckDetail GetFQCheckDetail()
        {
            EFreqDLLWrapper.FQ_CheckDetail fQCheckD = new EFreqDLLWrapper.FQ_CheckDetail();
            fQCheckD.openTime = _checkDetail.OpenTime;
            fQCheckD.dayPartID = _checkDetail.DayPart;
            fQCheckD.revenueCenterID = _checkDetail.RevenueCenter;
            fQCheckD.tableDefID = _checkDetail.TableDefId;
            fQCheckD.tableID = _checkDetail.TableId;
            fQCheckD.queueID = _checkDetail.QueueId;
            fQCheckD.employeeID = _checkDetail.EmpId;

            fQCheckD.employeeNickname = _checkDetail.EmpName;
            fQCheckD.currencyDesignator = TelteBex.AtgSettings.Instance.AlohaIniSettings.GetIntValue("COUNTRYCURRENCYCODE", 840);
            fQCheckD.total = _checkDetail.CheckTotal;
            // Count and pointer both come from CheckItems, so checkItems addresses checkItemCount
            // FQ_CheckItem structures laid out back to back.
            fQCheckD.checkItemCount = GetItemCount();
            fQCheckD.checkItems = GetCheckItems();

            return fQCheckD;
        }


        /// <summary>
        /// Builds the coupon information structure for this check.  
        /// </summary>
        /// <param name="cardnum">Loyalty cardnumber</param>
        /// <param name="dob">eFrequency datatype date</param>
        /// <param name="timeStmp">Timestamp for the check</param>
        /// <returns>FQ_CouponInfo structure for the check.</returns>

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public EFreqDLLWrapper.FQ_CouponInfo GetFQCouponInfo(string cardnum, EFreqDLLWrapper.FQ_Date dob, int timeStmp)
        {
            EFreqDLLWrapper.FQ_CouponInfo coupInfo = new EFreqDLLWrapper.FQ_CouponInfo();
            coupInfo.cardNumber = cardnum;
            coupInfo.dateOfBusiness = dob;
            coupInfo.checkID = (uint)TelteBex.Utils.GetHumanReadableId(_checkDetail.CheckId);
            coupInfo.employeeID = _checkDetail.EmpId;
            coupInfo.timeStamp = timeStmp;
            // The coupon gets its own item block, separate from any block made for the check
            // detail.
            coupInfo.itemCount = GetItemCount();
            coupInfo.itemIDs = GetCheckItems();
            return coupInfo;
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IntPtr GetFQCouponInfoAsArray(string cardnum, EFreqDLLWrapper.FQ_Date dob, int timeStmp)
        {
            _couponArray = new EFreqDLLWrapper.FQ_CouponInfo[1];
            // Get the FQInfo object from this check cust object.

            _couponArray[0] = this.GetFQCouponInfo(cardnum, dob, timeStmp);

            int sizeTotal = System.Runtime.InteropServices.Marshal.SizeOf(typeof(EFreqDLLWrapper.FQ_CouponInfo));
            // The block holds exactly one FQ_CouponInfo; fDeleteOld is false because the fresh
            // memory holds no earlier structure to release.
            IntPtr ip = System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeTotal);

            System.Runtime.InteropServices.Marshal.StructureToPtr(_couponArray[0], new IntPtr(ip.ToInt32()), false);

            return ip;
        }
        
        /// <summary>
        /// Returns the total check after subtracting all the discounts etc.        
        /// </summary>
        /// <returns>Check total after discounts</returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public double GetDiscountedTotal()
        {
            // Only non-null items are summed, so an empty list gives 0.0; discounted prices 4.50
            // and 3.50 give 8.00.
            double totalPrice = 0.0;
            foreach (eFreqItem fItem in _checkDetail.CheckItems)
            {
                if (fItem != null)
                {
                    totalPrice += fItem.DiscountedPrice;
                }
            }
            return totalPrice;
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int GetItemCount()
        {
            // Null slots are counted too, unlike in GetDiscountedTotal.
            return _checkDetail.CheckItems.Length;
        }

        /// <summary>
        /// Converts one eFreqCheckItem to a EFreqDLLWrapper.FQ_CheckItem structure, which is passed to the wrapper
        /// </summary>
        /// <param name="item">eFreq Item to convert</param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public EFreqDLLWrapper.FQ_CheckItem GetCheckItem(eFreqItem item)
        {
            EFreqDLLWrapper.FQ_CheckItem fqitem = new EFreqDLLWrapper.FQ_CheckItem();
            fqitem.checkItemID = item.CheckItemEntryID;
            fqitem.parentCheckItemID = item.ParentCheckItemEntryId;
            fqitem.itemID = item.ItemId;
            fqitem.orderTime = item.OrderTime;
            fqitem.orderModeID = item.OrderMode;
            fqitem.price = item.Price;
            fqitem.discountPrice = item.DiscountedPrice;
            // comp is true for any type but DT_INVALID and DT_PROMO, and promo for any type but
            // DT_INVALID and DT_COMP. DT_COMP sets only comp, DT_PROMO only promo, DT_INVALID
            // neither, and any other type sets both.
            fqitem.comp = (item.DiscountedByCompOrPromo == TelteBex.DiscountType.DT_INVALID || item.DiscountedByCompOrPromo == TelteBex.DiscountType.DT_PROMO) ? false : true;
            fqitem.promo = (item.DiscountedByCompOrPromo == TelteBex.DiscountType.DT_INVALID || item.DiscountedByCompOrPromo == TelteBex.DiscountType.DT_COMP) ? false : true;
            fqitem.splitFactor = item.SplitFactor;
            fqitem.splitPrimary = item.SplitPrimary;
            return fqitem;
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IntPtr GetCheckItems()
        {
            _fqcheckItems = new EFreqDLLWrapper.FQ_CheckItem[GetItemCount()];
            for (int i = 0; i < _checkDetail.CheckItems.Length; i++)
            {
                // GetCheckItem reads every item field, so a null slot throws here although
                // GetDiscountedTotal skips it.
                _fqcheckItems[i] = GetCheckItem(_checkDetail.CheckItems[i]);
            }

            int size = Marshal.SizeOf(typeof(EFreqDLLWrapper.FQ_CheckItem));
            // Items sit back to back in one block, item j at offset j * size; with a 40-byte
            // struct, j = 2 starts at byte 80.
            IntPtr ip = Marshal.AllocHGlobal(size * _checkDetail.CheckItems.Length);
            
            for (int j = 0; j < _checkDetail.CheckItems.Length; j++)
            {
                Marshal.StructureToPtr(_fqcheckItems[j], new IntPtr(ip.ToInt32() + j * size), false);
            }
           
            // Only the start address is returned; callers take the item count from GetItemCount.
            return ip;

        }

        #endregion
    }
}
