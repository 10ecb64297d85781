/*
 * Keeps a local, editable copy of a POS order entry for the display board. One constructor
 * snapshots an EntryObject3's current property values into private fields. A second constructor
 * duplicates an existing copy, and MakeEntryList turns a whole entry array into a list of copies.
 * The properties then read and write those fields directly, with no validation and no link back to
 * the source entry.
 */
using System.Collections.Generic;

using AlohaFOHLib;

namespace RendaTro
{
    public partial class DisplayBoardEntryObject
    {
        private uint itChanged;
        private string sDisplayChitName;
        private string sDisplayLongName;
        private string sDisplayName;
        private string sDisplayPrice;
        private uint uId;
        private uint uItemId;
        private uint uLevel;
        private uint uModCode;
        private uint uMode;
        private string sModString;
        private uint uNoDisplay;
        private double dPrice;
        private uint uQuantity;
        private uint uSelected;
        private uint uType;
        /// <summary>
        /// Not filled from EntryObject3, so it stays 0 after that constructor. The copy constructor
        /// carries it over, and callers may set it directly.
        /// </summary>
        public uint entry_surcharge_units;

        /// <summary>
        /// Leaves every field at its default: the strings null and the numbers 0.
        /// </summary>
        public DisplayBoardEntryObject() { }

        /// <summary>
        /// Copies the fields the board shows from a POS entry.
        /// </summary>
        public DisplayBoardEntryObject(AlohaFOHLib.EntryObject3 entry)
        {
            // Each source property is read once here. Later changes on the POS entry do not reach
            // this object unless it is rebuilt.
            itChanged = entry.Changed;
            sDisplayChitName = entry.DisplayChitName;
            sDisplayLongName = entry.DisplayLongName;
            sDisplayName = entry.DisplayName;
            sDisplayPrice = entry.DisplayPrice;
            uId = entry.Id;
            uItemId = entry.ItemId;
            uLevel = entry.Level;
            uModCode = entry.ModCode;
            uMode = entry.Mode;
            sModString = entry.ModString;
            uNoDisplay = entry.NoDisplay;
            dPrice = entry.Price;
            uQuantity = entry.Quantity;
            uSelected = entry.Selected;
            uType = entry.TypeValue;
        }

        /// <summary>
        /// Field-by-field copy that includes entry_surcharge_units. The strings are immutable, so
        /// changing a property on either object never affects the other. A null argument throws
        /// NullReferenceException.
        /// </summary>
        public DisplayBoardEntryObject(DisplayBoardEntryObject entry)
        {
            itChanged = entry.itChanged;
            sDisplayChitName = entry.sDisplayChitName;
            sDisplayLongName = entry.sDisplayLongName;
            sDisplayName = entry.sDisplayName;
            sDisplayPrice = entry.sDisplayPrice;
            uId = entry.uId;
            uItemId = entry.uItemId;
            uLevel = entry.uLevel;
            uModCode = entry.uModCode;
            uMode = entry.uMode;
            sModString = entry.sModString;
            uNoDisplay = entry.uNoDisplay;
            dPrice = entry.dPrice;
            uQuantity = entry.uQuantity;
            uSelected = entry.uSelected;
            uType = entry.uType;
            entry_surcharge_units = entry.entry_surcharge_units;
        }

        /// <summary>
        /// Returns a new list even for a null array, so callers never get null. The list keeps the
        /// array's order, one copy per element. A null element would fail inside the constructor.
        /// </summary>
        public static List<DisplayBoardEntryObject> MakeEntryList(AlohaFOHLib.EntryObject3[] entryArray)
        {
            List<DisplayBoardEntryObject> eList = new List<DisplayBoardEntryObject>();

            if (entryArray != null)
            {
                foreach (AlohaFOHLib.EntryObject3 alEntry in entryArray)
                {
                    eList.Add(new DisplayBoardEntryObject(alEntry));
                }
            }

            return eList;
        }

        #region Properties

        /// <summary>
        /// Plain pass-through accessors: setters store any value as given.
        /// </summary>
        public uint Changed
        {
            get { return this.itChanged; }
            set { this.itChanged = value; }
        }

        public string DisplayChitName
        {
            get { return this.sDisplayChitName; }
            set { this.sDisplayChitName = value; }
        }

        public string DisplayLongName
        {
            get { return this.sDisplayLongName; }
            set { this.sDisplayLongName = value; }
        }

        public string DisplayName
        {
            get { return this.sDisplayName; }
            set { this.sDisplayName = value; }
        }

        public string DisplayPrice
        {
            get { return this.sDisplayPrice; }
            set { this.sDisplayPrice = value; }
        }

        public uint Id
        {
            get { return this.uId; }
            set { this.uId = value; }
        }

        public uint ItemId
        {
            get { return this.uItemId; }
            set { this.uItemId = value; }
        }

        public uint Level
        {
            get { return this.uLevel; }
            set { this.uLevel = value; }
        }

        public uint ModCode
        {
            get { return this.uModCode; }
            set { this.uModCode = value; }
        }

        public uint Mode
        {
            get { return this.uMode; }
            set { this.uMode = value; }
        }

        public string ModString
        {
            get { return this.sModString; }
            set { this.sModString = value; }
        }

        public uint NoDisplay
        {
            get { return this.uNoDisplay; }
            set { this.uNoDisplay = value; }
        }

        /// <summary>
        /// The numeric Price and the DisplayPrice text are stored separately, and setting one does
        /// not update the other.
        /// </summary>
        public double Price
        {
            get { return this.dPrice; }
            set { this.dPrice = value; }
        }

        public uint Quantity
        {
            get { return this.uQuantity; }
            set { this.uQuantity = value; }
        }

        public uint Selected
        {
            get { return this.uSelected; }
            set { this.uSelected = value; }
        }

        public uint TypeValue
        {
            get { return this.uType; }
            set { this.uType = value; }
        }

        #endregion
    }
}
