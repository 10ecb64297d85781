using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Melbevia.Platform.WcfTransport;
using Aloha.Platform.Serialization;

namespace GuestManagerCommon
{
    [Serializable]
    [AlohaSerializableClass(6001)]
    public class GuestManagerEventArgs : DistributedEventArgs
    {
        [AlohaSerializableMember(1001)]
        public Guid ClientId { get; set; }
        [AlohaSerializableMember(1002)]
        public Guid ServerId { get; set; }
        [AlohaSerializableMember(1003)]
        public Guid WorkflowId { get; set; }
        [AlohaSerializableMember(1004)]
        public DateTime TimeStamp { get; set; }
    }

    [Serializable]
    [DataContract]
    [AlohaSerializableClass(6004)]
    public class PartyAttributeEventArgs : GuestManagerEventArgs
    {
        [AlohaSerializableMember(1001)]
        [DataMember]
        public long PartyId { get; set; }

        [AlohaSerializableMember(1002)]
        [DataMember]
        public PartyAttributeEventType EventType { get; set; }

        [AlohaSerializableMember(1003)]
        [DataMember]
        public List<PartyAttribute> PartyAttributeList { get; set; }

        /// <summary>
        /// Returns a new list and never changes OriginalList. PartyAttributeList must be non-null
        /// for AddUpdateListed, DeleteListed and SetEntireList.
        /// </summary>
        public List<PartyAttribute> PerformListModification(List<PartyAttribute> OriginalList)
        {
            List<PartyAttribute> ResultList = new List<PartyAttribute>();
            switch (EventType)
            {
                case PartyAttributeEventType.AddUpdateListed:
                    //Add or update
                    ResultList.AddRange(OriginalList); //Start with the current list
                    foreach (PartyAttribute newAttribute in PartyAttributeList) //Each one in this operation
                    {
                        // Remove then add, so an update moves the attribute to the end of the list
                        // and leaves only one per attribute.
                        ResultList.RemoveAll(pa => pa.CorrespondsTo(newAttribute)); //Remove the old, if it exists
                        ResultList.Add(newAttribute); //And add the new one in
                    }
                    break;
                case PartyAttributeEventType.DeleteListed:
                    //Delete
                    ResultList.AddRange(OriginalList);  //Start with the current list
                    foreach (PartyAttribute deletedAttribute in PartyAttributeList) //Each one in this operation
                    {
                        ResultList.RemoveAll(pa => pa.CorrespondsTo(deletedAttribute)); //That don't exist in the current list
                    }
                    break;
                // Replaces the whole list, dropping every original entry.
                case PartyAttributeEventType.SetEntireList:
                    //Replace entire list
                    ResultList.AddRange(PartyAttributeList);
                    break;
                case PartyAttributeEventType.None:
                    //Do nothing - this is an event that has nothing to do with PartyAttributes, but we are listening on the same channel
                    ResultList.AddRange(OriginalList);  //Start with the current list
                    break;
                case PartyAttributeEventType.ClearAll:
                    break; //don't add anything
                // Unknown event types leave the list unchanged, the same as None.
                default:
                    ResultList.AddRange(OriginalList);
                    break;
            }
            return ResultList;
        }
    }
}
