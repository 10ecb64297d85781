/*
 * Holds the data for one visual item on a floor plan as a serializable data contract. It records
 * the floor plan and room ids, a rectangle (X, Y, Wide, High) with rotation and display level, and
 * a Source string. It also carries optional text with a font, four colour bytes and a short
 * attribute value. There is no behaviour beyond storage and a debug string: every property reads
 * and writes its private field directly. Nulls, negatives and any rotation value pass through
 * unchanged.
 */
using System.Runtime.Serialization;


namespace GuestManagerCommon
{
    [DataContract(Namespace = "http://GuestManagerServices")]
    public class FloorVisual
    {
        private long m_Id;
        private long m_FloorPlanId;
        private long m_RoomId;
        private int m_X;
        private int m_Y;
        private int m_Wide;
        private int m_High;
        private int m_Rotation;
        private int m_DisplayLevel;
        private string m_Source;
        private string m_Text;
        private string m_Font;
        private byte m_TextColorR;
        private byte m_TextColorG;
        private byte m_TextColorB;
        private byte m_TextColorA;
        private short m_TextAttr;

        /// <summary>
        /// Gives every field a definite start value, so a new instance has no null strings. The
        /// only non-zero default is m_TextColorA = 255, so a new visual has R, G and B at 0 and A
        /// at the byte maximum. DataContractSerializer does not run this constructor when it reads
        /// an object. A deserialized instance that lacks a member therefore keeps the CLR default
        /// instead: a null string, or 0 for the A byte.
        /// </summary>
        public FloorVisual()
        {
            m_Id = 0;
            m_FloorPlanId = 0;
            m_RoomId = 0;
            m_X = 0;
            m_Y = 0;
            m_Wide = 0;
            m_High = 0;
            m_Rotation = 0;
            m_DisplayLevel = 0;
            m_Source = string.Empty;
            m_Text = string.Empty;
            m_Font = string.Empty;
            m_TextColorR = 0;
            m_TextColorG = 0;
            m_TextColorB = 0;
            m_TextColorA = 255;
            m_TextAttr = 0;
        }

        /// <summary>
        /// Covers placement and Source only. Text, Font, the colour bytes and TextAttributes are
        /// left out, so two visuals that differ only in their text print the same. A null Source
        /// prints as empty.
        /// </summary>
        public override string ToString()
        {
            return string.Format("Id = {0} FloorPlanId={1} RoomId={2} X={3} Y={4} Wide={5} High={6} Rotation={7} DisplayLevel={8} Source={9}", m_Id, m_FloorPlanId, m_RoomId, m_X, m_Y, m_Wide, m_High, m_Rotation, m_DisplayLevel, m_Source);
        }

        #region Data Members

        [DataMember]
        public long Id
        {
          get { return m_Id; }
          set { m_Id = value; }
        }
        [DataMember]
        public long FloorPlanId
        {
            get { return m_FloorPlanId; }
            set { m_FloorPlanId = value; }
        }
        [DataMember]
        public long RoomId
        {
            get { return m_RoomId; }
            set { m_RoomId = value; }
        }
        [DataMember]
        public int X
        {
          get { return m_X; }
          set { m_X = value; }
        }
        [DataMember]
        public int Y
        {
          get { return m_Y; }
          set { m_Y = value; }
        }
        [DataMember]
        public int Wide
        {
          get { return m_Wide; }
          set { m_Wide = value; }
        }
        [DataMember]
        public int High
        {
          get { return m_High; }
          set { m_High = value; }
        }
        [DataMember]
        public int Rotation
        {
          get { return m_Rotation; }
          set { m_Rotation = value; }
        }
        [DataMember]
        public int DisplayLevel
        {
          get { return m_DisplayLevel; }
          set { m_DisplayLevel = value; }
        }
        [DataMember]
        public string Source
        {
          get { return m_Source; }
          set { m_Source = value; }
        }
        [DataMember]
        public string Text
        {
            get { return m_Text; }
            set { m_Text = value; }
        }
        [DataMember]
        public string Font
        {
            get { return m_Font; }
            set { m_Font = value; }
        }
        [DataMember]
        public byte TextColorR
        {
            get { return m_TextColorR; }
            set { m_TextColorR = value; }
        }
        [DataMember]
        public byte TextColorG
        {
            get { return m_TextColorG; }
            set { m_TextColorG = value; }
        }
        [DataMember]
        public byte TextColorB
        {
            get { return m_TextColorB; }
            set { m_TextColorB = value; }
        }
        [DataMember]
        public byte TextColorA
        {
            get { return m_TextColorA; }
            set { m_TextColorA = value; }
        }
        /// <summary>
        /// Serialized under the property name TextAttributes while the backing field is m_TextAttr.
        /// No DataMember here sets a Name, so renaming a property renames its serialized element.
        /// </summary>
        [DataMember]
        public short TextAttributes
        {
            get { return m_TextAttr; }
            set { m_TextAttr = value; }
        }

        #endregion
    }
}
