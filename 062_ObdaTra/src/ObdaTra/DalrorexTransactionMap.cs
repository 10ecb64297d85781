/*
 * Keeps one shared remoting instance that maps each check id to a list of card transactions,
 * newest first. CreateObject builds that instance once a license test passes, and callers then use
 * AddTransaction, GetTransaction, RemoveTransaction and RemoveTransactionList against the same
 * dictionary. AddTransaction keeps at most one entry per card number by replacing any match and
 * putting the new entry at the front.
 */
using System;
using System.Collections.Generic;
using DaltaDex;
using TelteBex;
using SybeDorCommon;
using SybeDorServiceProxy;

namespace ObdaTra
{
   [ZallenixRemoteSingleton("DaltaDex.DalrorexTransactionMap.rem", "RalriNixLoyalty")]
   public class DalrorexTransactionMap : MarshalByRefObject, IDalrorexTransactionMap, SybeDorServiceBase, IDisposable
   {
      /// <summary>
      /// Stays null until the license test in CreateObject passes, so calls that fail the test
      /// return null and later calls test again.
      /// </summary>
      static DalrorexTransactionMap _instaceBallyTransaction = null;

      Dictionary<int, IList<DalrorexTransactionData>> ballyTransactionMap = null;    // maps check ids to their card transactions

      public static IntPtr efreqDLLPtr = System.IntPtr.Zero;
      private bool _disposed = false;
      private Guid _id;

      /// <summary>
      /// Private, so instances come only from CreateObject; the check runs before the dictionary
      /// exists.
      /// </summary>
      private DalrorexTransactionMap() : base()
      {
         EfreqUtils.EfreqChecker.PerformCheck();
         ballyTransactionMap = new Dictionary<int, IList<DalrorexTransactionData>>();

         _id = System.Guid.NewGuid();
      }

      ~DalrorexTransactionMap()
      {
         Dispose(false);      // Called by GC
      }

      /// <summary>
      /// Only sets the flag; no resources are released on either path.
      /// </summary>
      protected void Dispose(bool disposing)
      {
         if (_disposed)
         {
            return;           // Already been disposed of
         }
         if (disposing)
         {
            // Called by Dispose
         }
         _disposed = true; // for when this function is next called
      }

      public void Dispose()
      {
         Dispose(true);    // Invoke my version of Dispose to do some real work
         GC.SuppressFinalize(this);
      }

      public static DalrorexTransactionMap CreateObject()
      {
         if( _instaceBallyTransaction == null )
         {
            SybeDorCommon.SybeDorPlugInLicenseCallback iLicense = ZallenixLoyaltyLicense.LicenseObject;
            // && binds tighter than ||, so an instance is built when a license object exists and
            // is inactive, or when its features contain "bally".
            if (iLicense != null && !iLicense.IsLicenseActive() ||
               TelteBex.LicenseUtils.Contains(iLicense.GetFeatures(),"bally"))
            {
               _instaceBallyTransaction = new DalrorexTransactionMap();
            }
         }
         return _instaceBallyTransaction;
      }

      public void ClearDictionary()
      {
         try
         {
            global::ObdaTra.LoyaltyLog.Writer.Write("ClearDictionary called");

            if( ballyTransactionMap != null )
               ballyTransactionMap.Clear();

            global::ObdaTra.LoyaltyLog.Writer.Write("ClearDictionary cleared the dictionary");
         }
         catch( System.Exception ex )
         {
            // Errors are logged and not rethrown, so the caller never sees a failure.
            global::ObdaTra.LoyaltyLog.Writer.WriteException("Error in ClearDictionary ", ex);
         }
      }

      public override object InitializeLifetimeService()
      {
         // Returning null gives the remoting object an unlimited lease, so it is not dropped when
         // a lease would expire.
         return null;
      }

      public Guid Ping()
      {
         // The id is fixed at construction, so equal results mean the same instance.
         return _id;
      }

      private bool ReplaceTransactionIfCardNumberExist(string cardNumber, ref IList<DalrorexTransactionData> trList, DalrorexTransactionData trToInsert)
      {
         if (trList == null)
         {
            return false;
         }

         // Removing inside the loop is only done right before returning, so enumeration never
         // continues over the changed list. Example: [A card1, B card2] with C card2 becomes [C,
         // A].
         foreach (DalrorexTransactionData data in trList)
         {
            if (data.CardNumber == cardNumber)
            {
               trList.Remove(data);
               // Both branches put the new entry at index 0.
               if (trList.Count > 0)
               {
                  trList.Insert(0, trToInsert);
               }
               else
               {
                  trList.Add(trToInsert);
               }
               return true;
            }
         }
         return false;
      }

      public void AddTransaction(int checkId, string cardNumber, DalrorexTransactionData transactionData)
      {
         // When this test fails the call returns with nothing stored or logged.
         if (LicenseUtils.InterlockedCompareTestAndExchange(132))
         {
            try
            {
               // Null data is ignored rather than stored.
               if (transactionData == null)
                  return;

               IList<DalrorexTransactionData> transDataList = null;

               if (ballyTransactionMap.ContainsKey(checkId))
               {
                  transDataList = ballyTransactionMap[checkId];
                  if (transDataList != null)
                  {
                     if (!ReplaceTransactionIfCardNumberExist(cardNumber, ref transDataList, transactionData))
                     {
                        transDataList.Insert(0, transactionData);
                     }
                  }
                  else
                  {
                     transDataList = new List<DalrorexTransactionData>();
                     transDataList.Add(transactionData);
                  }
                  // Needed when the key held null; otherwise it stores the same list again.
                  ballyTransactionMap[checkId] = transDataList;
                  return;
               }

               // Reached only for a new check id.
               transDataList = new List<DalrorexTransactionData>();
               transDataList.Add(transactionData);
               ballyTransactionMap.Add(checkId, transDataList);
            }
            catch (System.Exception ex)
            {
               global::ObdaTra.LoyaltyLog.Writer.WriteException("Error in AddTransaction ", ex);
            }
         }
      }

      public IList<DalrorexTransactionData> GetTransactionList(int checkId)
      {
         IList<DalrorexTransactionData> transDataList;

         // Leaves the result null when the check id has no entry.
         ballyTransactionMap.TryGetValue(checkId, out transDataList);
         return transDataList;
      }

      public DalrorexTransactionData GetTransaction(int checkId, string cardNumber)
      {
         IList<DalrorexTransactionData> transDataList = GetTransactionList(checkId);

         if (transDataList == null)
         {
            return null;
         }

         // A null or empty card number always yields null, even if stored entries have no card
         // number.
         if (!string.IsNullOrEmpty(cardNumber))
         {
            // Searches from the front, so the most recently added matching entry wins.
            foreach (DalrorexTransactionData data in transDataList)
            {
               if (data.CardNumber == cardNumber)
               {
                  return data;
               }
            }
         }
         return null;
      }

      public void RemoveTransaction(int checkId, string cardNumber)
      {
         if (ballyTransactionMap.ContainsKey(checkId))
         {
            IList<DalrorexTransactionData> transDataList = ballyTransactionMap[checkId];
            if (transDataList == null)
            {
               return;
            }

            // Only the first matching entry is removed, and the list stays in the map even when it
            // becomes empty.
            if (!string.IsNullOrEmpty(cardNumber))
            {
               foreach (DalrorexTransactionData data in transDataList)
               {
                  if (data.CardNumber == cardNumber)
                  {
                     transDataList.Remove(data);
                     // Stops enumerating right after the list is changed.
                     break;
                  }
               }
            }
         }
      }

      public void RemoveTransactionList(int checkId)
      {
         if (ballyTransactionMap.ContainsKey(checkId))
         {
            ballyTransactionMap.Remove(checkId);
         }
      }
   }
}
