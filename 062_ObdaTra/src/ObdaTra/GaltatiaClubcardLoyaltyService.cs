/*
 * Keeps a one-card-per-check assignment in a local SQLite table and exposes it through a remoting
 * singleton. The service tries to create the table when it is constructed. If that fails, it
 * retries at the start of each add or remove call before running its statement. Every database
 * call opens its own short-lived connection. Failures are logged and returned as a ServiceResponse
 * with Success false rather than thrown. The proxy class holds one service instance and forwards
 * each interface call to it, and CreateObject hands out a single shared proxy.
 */
using System;
using System.IO;
using System.Data.SQLite;
using System.Runtime.Remoting;

using SybeDorCommon;
using TelteBex;
using SybeDorServiceProxy;

using GalvaRen;

namespace ObdaTra
{
    public partial class GaltatiaClubcardLoyaltyService : IGaltatiaClubcardLoyaltyService, SybeDorServiceBase
    {
        #region SybeDorServiceBase

        /// <summary>
        /// Generated once per instance, so Ping lets a caller tell whether it is still reaching the
        /// same service object.
        /// </summary>
        private readonly Guid id = Guid.NewGuid();
        public Guid Ping()
        {
            return id;
        }

        #endregion

        private const string TABLE = "GaltatiaClubcardAssignment";
        private const string COLUMN_CHECK = "Check";
        private const string COLUMN_CARD = "Card";

        /// <summary>
        /// False when table creation failed; AddCardToCheck and RemoveCardFromCheck retry creation
        /// while it stays false.
        /// </summary>
        private bool tableCreated;

        public GaltatiaClubcardLoyaltyService()
        {
            global::ObdaTra.LoyaltyLog.Writer.WriteFunctionStart("TeamCardLoyaltyService: Initializing");

            // A failure here is not thrown: EnsureTableExists logs it and returns false, leaving a
            // retry to the first add or remove call.
            tableCreated = EnsureTableExists();

            global::ObdaTra.LoyaltyLog.Writer.WriteFunctionEnd("TeamCardLoyaltyService: Initializing");
        }

        public ServiceResponse AddCardToCheck(string cardNumber, int checkId)
        {
            global::ObdaTra.LoyaltyLog.Writer.Write("GaltatiaClubcardLoyaltyService: AddCardToCheck (cardNumber={0}, checkId={1})", cardNumber, checkId);

            try
            {
                if (!tableCreated)
                {
                    tableCreated = EnsureTableExists();

                    if (!tableCreated)
                    {
                        throw new Exception(string.Format("Unable to create table {0}.", TABLE));
                    }
                }

                using (SQLiteConnection conn = GetDbConnection())
                {
                    conn.Open();

                    // Check is the primary key, so a second card for the same check replaces the
                    // first: adding "123" and then "456" to check 7 leaves the single row (7,
                    // "456").
                    using (SQLiteCommand cmd = new SQLiteCommand(string.Format(@"INSERT OR REPLACE INTO [{0}] ([{1}], [{2}]) VALUES (@check, @card)", TABLE, COLUMN_CHECK, COLUMN_CARD), conn))
                    {
                        cmd.Parameters.AddWithValue("@check", checkId);
                        cmd.Parameters.AddWithValue("@card", cardNumber);

                        cmd.ExecuteNonQuery();
                        return new ServiceResponse { Success = true, Message = "OK" };
                    }
                }
            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("GaltatiaClubcardLoyaltyService: AddCardToCheck", e);
                // The caller gets only a generic message; the exception detail goes to the log.
                return new ServiceResponse { Success = false, Message = "Error processing request" };
            }
        }

        public ServiceResponse RemoveCardFromCheck(int checkId)
        {
            global::ObdaTra.LoyaltyLog.Writer.Write("GaltatiaClubcardLoyaltyService: RemoveCardFromCheck (checkId={0})", checkId);

            try
            {
                if (!tableCreated)
                {
                    tableCreated = EnsureTableExists();

                    if (!tableCreated)
                    {
                        throw new Exception(string.Format("Unable to create table {0}", TABLE));
                    }
                }

                using (SQLiteConnection conn = GetDbConnection())
                {
                    conn.Open();

                    using (SQLiteCommand cmd = new SQLiteCommand(string.Format(@"DELETE FROM [{0}] WHERE [{1}]=@check", TABLE, COLUMN_CHECK), conn))
                    {
                        cmd.Parameters.AddWithValue("@check", checkId);
                        // Deleting a check that has no row changes nothing and still reports
                        // success.
                        cmd.ExecuteNonQuery();
                        return new ServiceResponse { Success = true, Message = "OK" };
                    }
                }
            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("GaltatiaClubcardLoyaltyService: RemoveCardFromCheck", e);
                return new ServiceResponse { Success = false, Message = "Error processing request" };
            }
        }

        private bool EnsureTableExists()
        {
            global::ObdaTra.LoyaltyLog.Writer.Write("GaltatiaClubcardLoyaltyService: EnsureTableExists");

            try
            {
                using (SQLiteConnection conn = GetDbConnection())
                {
                    conn.Open();

                    // IF NOT EXISTS makes this harmless to repeat, so the constructor and later
                    // retries can all call it; declaring Check as INTEGER PRIMARY KEY makes it the
                    // table's rowid.
                    using (SQLiteCommand cmd = new SQLiteCommand(string.Format(@"CREATE TABLE IF NOT EXISTS [{0}] ([{1}] INTEGER PRIMARY KEY, [{2}] TEXT)", TABLE, COLUMN_CHECK, COLUMN_CARD), conn))
                    {
                        cmd.ExecuteNonQuery();
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("GaltatiaClubcardLoyaltyService: EnsureTableExists", e);
                return false;
            }
        }

        private SQLiteConnection GetDbConnection()
        {
            // Each call builds a new connection to FenviviaDir\Data\GaltatiaClubcard.sqlite, and callers
            // dispose it. SQLite creates the file on first open if it is absent.
            return new SQLiteConnection(string.Format(@"Data Source={0};version=3;", Path.Combine(Path.Combine(AtgSettings.Instance.FenviviaDir, @"Data"), @"GaltatiaClubcard.sqlite")));
        }
    }

    [ZallenixRemoteSingleton("ObdaTra.GaltatiaClubcardLoyaltyService.rem", "ZallenixGaltatiaClubcardLoyalty")]
    public partial class GaltatiaClubcardLoyaltyServiceProxy : MarshalByRefObject, IGaltatiaClubcardLoyaltyService, SybeDorServiceBase
    {
        /// <summary>
        /// Created on the first CreateObject call and returned on every later one.
        /// </summary>
        private static IGaltatiaClubcardLoyaltyService instance;

        public static IGaltatiaClubcardLoyaltyService CreateObject()
        {
            if (instance == null)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteFunctionStart("GaltatiaClubcardLoyaltyServiceProxy: CreateObject");

                instance = new GaltatiaClubcardLoyaltyServiceProxy();

                global::ObdaTra.LoyaltyLog.Writer.WriteFunctionEnd("GaltatiaClubcardLoyaltyServiceProxy: CreateObject");
            }

            return instance;
        }

        /// <summary>
        /// A null lease keeps the remoted object alive for the life of the application domain
        /// instead of letting it expire.
        /// </summary>
        public override object InitializeLifetimeService() { return null; }

        private readonly GaltatiaClubcardLoyaltyService service;

        #region SybeDorServiceBase

        public Guid Ping()
        {
            // Returns the wrapped service's id, so every call through this proxy reports the same
            // id.
            return service.Ping();
        }

        #endregion

        protected GaltatiaClubcardLoyaltyServiceProxy()
        {
            global::ObdaTra.LoyaltyLog.Writer.Write("GaltatiaClubcardLoyaltyServiceProxy: Initialize");

            // The service constructor tries to create the table here, so building the proxy also
            // prepares the database.
            service = new GaltatiaClubcardLoyaltyService();
        }


        public ServiceResponse AddCardToCheck(string cardNumber, int checkId)
        {
            return service.AddCardToCheck(cardNumber, checkId);
        }


        public ServiceResponse RemoveCardFromCheck(int checkId)
        {
            return service.RemoveCardFromCheck(checkId);
        }
    }
}
