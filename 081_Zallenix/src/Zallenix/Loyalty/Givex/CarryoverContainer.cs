/*
 * Root of the XML carryover file, holding the time the file was built, the business day and one
 * attribute container per object type.
 */
namespace Zallenix.Loyalty.Givex
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    [Serializable]
    public class CarryoverContainer
    {
        private List<ObjectAttributeContainer> _objectTypes;
        private DateTime _created;
        private DateTime _dob;

        public List<ObjectAttributeContainer> ObjectTypes { get => _objectTypes; set => _objectTypes = value; }

        public DateTime Created { get => _created; set => _created = value; }

        public DateTime DayOfBusiness { get => _dob; set => _dob = value; }

        /// <summary>
        /// XmlSerializer needs this constructor. Any value the XML does not supply keeps the
        /// current-time default set here.
        /// </summary>
        public CarryoverContainer()
        {
            this.Created = DateTime.Now;
            this.DayOfBusiness = DateTime.Now;
            this.ObjectTypes = new List<ObjectAttributeContainer>();
        }

        /// <summary>
        /// Creates a container holding exactly one object-type entry, with Created still set to the
        /// time of construction.
        /// </summary>
        public CarryoverContainer(ObjectAttributeContainer obj, DateTime dob) : this()
        {
            this.DayOfBusiness = dob;
            this.ObjectTypes.Add(obj);
        }
    }
}
