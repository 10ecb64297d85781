/*
 * Carries the data for a table being opened: table, guest, party size, loyalty card, cell number,
 * an optional server and free-form details. MoveTableEventArgs reuses it as the destination of a
 * move. The nested Server identifies a server either by id or by four name fields. GetServerId
 * turns the names into an id by scanning the employee list and keeps the result. Equality covers
 * table, loyalty card, server and guest name.
 */
using System;
using System.Collections.Generic;
using System.Text;
using TelteBex;
using AtgConnect;

namespace SybeDorGuestIntegratedInterface
{
    [Serializable]
    public class OpenTableEventArgs : EventArgs, IEquatable<OpenTableEventArgs>
    {
        /// <summary>
        /// Identifies a server; while serverId is null, the four name fields are its identity.
        /// </summary>
        [Serializable]
        public class Server
        {
            public string firstName;
            public string lastName;
            public string middleName;
            public string nickName;
            public int? serverId = null;

            public override bool Equals(object obj)
            {
                if (!(obj is Server))
                {
                    return false;
                }

                Server rhs = (Server)obj;
                // Ids decide only when both sides have one: ids 7 and 7 match even with different
                // names, while 7 against null falls back to comparing all four names exactly.
                if (null != serverId && null != rhs.serverId)
                {
                    return (serverId.Value == rhs.serverId.Value);
                }

                return (firstName == rhs.firstName && lastName == rhs.lastName && middleName == rhs.middleName && nickName == rhs.nickName);
            }

            /// <summary>
            /// Looks up a missing id by scanning entities.Employees for the first employee whose
            /// four names equal these. The id found is stored in serverId, so later calls skip the
            /// scan and Equals can compare by id.
            /// </summary>
            public int GetServerId(IAlohaEntities entities, ILogWriter debout)
            {
                try
                {
                    if (null == serverId)
                    {
                        foreach (Employee employee in entities.Employees)
                        {
                            if (employee.FirstName.Equals(firstName) &&
                                employee.LastName.Equals(lastName) &&
                                employee.MiddleName.Equals(middleName) &&
                                employee.NickName.Equals(nickName))
                            {
                                serverId = employee.Id;
                                break;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // The exception is logged and not rethrown; if no id was set before it, the
                    // not-found warning below still runs.
                    debout.WriteException("GetServerId", e);
                }

                if (null == serverId) // match still not found
                {
                    debout.Write(LogSeverityLevel.warning, "**WARNING**: Possible configuration issue found:");
                    debout.Write(LogSeverityLevel.warning, "Failed to find match for employee with the following name:");
                    debout.Write(LogSeverityLevel.warning, "First Name: \"{0}\"", firstName);
                    debout.Write(LogSeverityLevel.warning, "Middle Name: \"{0}\"", middleName);
                    debout.Write(LogSeverityLevel.warning, "Last Name: \"{0}\"", lastName);
                    debout.Write(LogSeverityLevel.warning, "Nick Name: \"{0}\"", nickName);
                    debout.Write(LogSeverityLevel.warning, "*ALL* fields must match in Aloha's employee database and Guest Manager's employee database.");
                }

                // A result of -1 means no match; serverId itself stays null in that case, so the
                // next call scans again.
                return null != serverId ? serverId.Value : -1;
            }
        }

        public int TableId;
        public string GuestName = "";
        public int PartySize;
        public string LoyaltyCard;
        public string CellNumber;
        public Server ServerInfo;
        /// <summary>
        /// Extra key/value pairs; ToString prints them, but they play no part in equality.
        /// </summary>
        public Dictionary<string, string> Details = new Dictionary<string, string>();

        public override bool Equals(object obj)
        {
            if (!(obj is OpenTableEventArgs))
            {
                return false;
            }

            OpenTableEventArgs rhs = (OpenTableEventArgs)obj;
            // ServerInfo is compared through Server.Equals, with two null values counting as
            // equal. PartySize, CellNumber
            // and Details do not take part.
            return (TableId == rhs.TableId
                && LoyaltyCard == rhs.LoyaltyCard
                && object.Equals(ServerInfo, rhs.ServerInfo)
                && GuestName == rhs.GuestName);
        }

        /// <summary>
        /// TableId takes part in Equals, so equal args hash alike (043 keeps them in a HashSet).
        /// </summary>
        public override int GetHashCode()
        {
            return TableId;
        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();

            // An empty or null LoyaltyCard prints as "null"; CellNumber is passed to string.Format
            // as is, so a null prints as an empty string.
            builder.Append(string.Format("OpenTableEventArgs: TableId = {0}, LoyaltyCard = {1}",
                                            TableId, string.IsNullOrEmpty(LoyaltyCard) ? "null" : LoyaltyCard));
            builder.Append(string.Format(", CellNumber = {0}",  CellNumber));
            if (null != ServerInfo)
            {
                builder.Append(string.Format(", ServerName (last, first) = {0}, {1}", ServerInfo.lastName, ServerInfo.firstName));
            }
            else
            {
                builder.Append(", No Server Provided");
            }

            // The pairs are appended in the dictionary's enumeration order.
            foreach (KeyValuePair<string, string> keyValuePair in Details)
            {
                builder.Append(string.Format(", {0} = {1}", keyValuePair.Key, keyValuePair.Value));
            }

            return builder.ToString();
        }

        /// <summary>
        /// Typed overload for IEquatable; it compares the same four fields as Equals(object), so
        /// the two must be changed together.
        /// </summary>
        public bool Equals(OpenTableEventArgs rhs)
        {
            return (TableId == rhs.TableId
                && LoyaltyCard == rhs.LoyaltyCard
                && object.Equals(ServerInfo, rhs.ServerInfo)
                && GuestName == rhs.GuestName);
        }
    }
}
