/*
 * Checks the property-bag layer end to end. PropertyBagSerializer turns a plain object into a
 * PropertyBagImpl and back; the object holds strings, ints, a DateTime, a TimeEx and a list of
 * nested objects. PropertyBagCodex writes that bag to a byte stream and reads it back, with
 * version 1 on both sides. The round-trip test chains serialise, encode, decode and deserialise in
 * that order. The other tests use the bag directly: it rejects null for an unsigned-integer
 * property, reports missing required keys through DataValidationException, and tells bags with
 * different keys apart.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Fenvivia.Ixtafen.Loyalty.Common.DataTypes;
using Fenvivia.Ixtafen.Loyalty.Common.PropBag;
using Xunit;

namespace FenviviaIxtafenLoyaltyCommon.Tests
{
    public class PropertyBagTests
    {
        /// <summary>
        /// Property names are kept as written, lower case included; the bag keys the test reads,
        /// such as storeId, come straight from these names.
        /// </summary>
        public class Item { public string name { get; set; } public int qty { get; set; } }
        public class Order
        {
            public string checkID { get; set; }
            public int storeId { get; set; }
            public DateTime dateOfBusiness { get; set; }
            public TimeEx openTime { get; set; }
            public List<Item> items { get; set; }
        }

        [Fact]
        public void ObjectGoesThroughTheWireFormatAndBack()
        {
            var order = new Order
            {
                checkID = "A-17", storeId = 42, dateOfBusiness = new DateTime(2015, 3, 7),
                openTime = new TimeEx(13, 45, 30),
                items = new List<Item> { new Item { name = "Burger", qty = 2 }, new Item { name = "Soda", qty = 1 } }
            };
            var bag = new PropertyBagSerializer().ConvertToPropertyBag(order);

            var stream = new MemoryStream();
            // The stream is rewound between writing and reading so fromStream starts at the first
            // byte.
            PropertyBagCodex.toStream(bag, stream, 1);
            stream.Position = 0;
            var read = (PropertyBagImpl)PropertyBagCodex.fromStream(stream, 1);

            // Position equal to Length shows fromStream consumed exactly what toStream wrote, with
            // no bytes left over.
            Assert.Equal(stream.Length, stream.Position);
            // Inside the bag the int storeId is held as an unsigned integer (42u); ConvertToObject
            // turns it back into the int 42 checked below.
            Assert.Equal(42u, read.getProperty("storeId"));
            var back = new PropertyBagSerializer().ConvertToObject<Order>(read);
            Assert.Equal("A-17", back.checkID);
            Assert.Equal(42, back.storeId);
            Assert.Equal(order.dateOfBusiness, back.dateOfBusiness);
            // TimeEx exposes its time through Value, compared here with a TimeOfDay of the same
            // hours, minutes and seconds.
            Assert.Equal(new TimeOfDay(13, 45, 30), back.openTime.Value);
            Assert.Equal(new[] { "Burger", "Soda" }, back.items.ConvertAll(i => i.name));
            Assert.Equal(2, back.items[0].qty);
        }

        [Fact]
        public void BagRulesReportMissingAndNullValues()
        {
            var bag = new PropertyBagImpl();
            // A null string is accepted, while the same null for DT_UINT on the next lines is
            // rejected with CODE_NULL_VALUE as the first error.
            bag.addProperty("memo", PropertyBag.DT_STRING, null);
            bag.addProperty("note", PropertyBag.DT_STRING, "hi");
            var nullRejected = Assert.Throws<DataValidationException>(() => bag.addProperty("qty", PropertyBag.DT_UINT, null));
            Assert.Equal(DataValidationError.CODE_NULL_VALUE, ((DataValidationError)nullRejected.errorCollection()[0]).getErrorCode());

            // validateProperties pairs each required name with its expected type by position; note
            // is present, so the only error is the missing cardNumber, reported by name.
            var missing = Assert.Throws<DataValidationException>(() => bag.validateProperties(new[] { "note", "cardNumber" }, new[] { PropertyBag.DT_STRING, PropertyBag.DT_STRING }));
            var error = (DataValidationError)missing.errorCollection()[0];
            Assert.Equal(DataValidationError.CODE_MISSING_REQUIRED_PROPERTY, error.getErrorCode());
            Assert.Equal("cardNumber", error.getPropertyName());
        }

        [Fact]
        public void BagsWithDifferentKeysAreNotEqual()
        {
            var card = new PropertyBagImpl();
            card.addProperty("cardNumber", PropertyBag.DT_STRING, "6001");
            var check = new PropertyBagImpl();
            check.addProperty("checkID", PropertyBag.DT_STRING, "15");
            // Equality depends on the keys: two bags each holding one string, under cardNumber and
            // checkID, are not equal.
            Assert.False(card.Equals(check));
        }
    }
}
