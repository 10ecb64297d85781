/*
 * Defines three more serializable records in the same contract namespace as the other floor-plan
 * types. FloorPlanSchedule is an auto-property row keyed by id that ties a floorplan_id to a site,
 * start and optional end dates, day_of_week and priority bytes, and modification stamps.
 * TablePosition places a table by TableId in a room of a floor plan with two coordinate pairs, a
 * size and a rotation, and TableTypeDisplay collects image names, location codes and font sizes
 * for one table type. None holds logic: values are stored and read back unchanged, and callers
 * supply any meaning and validation.
 */
using System;
using System.Runtime.Serialization;
using Melbevia.GuestManager.GuestManagerCommon;

namespace GuestManagerCommon
{
    /// <summary>
    /// Unlike the other records it has no constructor or backing fields, so a new instance starts
    /// from CLR defaults. id, site_id, floorplan_id, day_of_week and priority are 0, both
    /// non-nullable dates are DateTime.MinValue, and effective_end_date and last_modified_reference
    /// are null. Its lower-case, underscored property names are also its serialized member names.
    /// </summary>
    [DataContract(Namespace="http://GuestManagerServices")]
    public class FloorPlanSchedule
    {
        /// <summary>
        /// PrimaryKey comes from Melbevia.GuestManager.GuestManagerCommon, not from the
        /// serialization library. It is the only key marker in these records.
        /// </summary>
        [PrimaryKey][DataMember] public long id { get; set; }
        /// <summary>
        /// site_id is an int while id and floorplan_id are longs, matching the int SiteId and long
        /// ids used by Room and Table.
        /// </summary>
        [DataMember] public int site_id { get; set; }
        [DataMember] public long floorplan_id { get; set; }
        [DataMember] public System.DateTime effective_start_date { get; set; }
        /// <summary>
        /// Nullable, unlike effective_start_date, so code that reads it must handle the no-value
        /// case before comparing dates.
        /// </summary>
        [DataMember] public Nullable<System.DateTime> effective_end_date { get; set; }
        /// <summary>
        /// Stored as single bytes, so each holds 0 to 255; nothing here checks the value.
        /// </summary>
        [DataMember] public byte day_of_week { get; set; }
        [DataMember] public byte priority { get; set; }
        /// <summary>
        /// last_modified_reference may be null while last_modified_timestamp cannot; an unset
        /// timestamp reads as DateTime.MinValue rather than null.
        /// </summary>
        [DataMember] public Nullable<int> last_modified_reference { get; set; }
        [DataMember] public System.DateTime last_modified_timestamp { get; set; }
    }


    /// <summary>
    /// X/Y and CurrentX/CurrentY are two independent coordinate pairs, stored and serialized
    /// separately, with nothing here keeping them in step.
    /// </summary>
    [DataContract(Namespace="http://GuestManagerServices")]
    public class TablePosition
    {
        private long m_Id;
        private long m_FloorPlanId;
        private long m_RoomId;
        private long m_TableId;
        private int m_X;
        private int m_Y;
        private int m_CurrentX;
        private int m_CurrentY;
        private int m_Wide;
        private int m_High;
        private int m_Rotation;

        /// <summary>
        /// All eleven fields start at zero, so a new position has equal X/Y and CurrentX/CurrentY
        /// until a caller sets them.
        /// </summary>
        public TablePosition()
        {
            m_Id = 0;
            m_FloorPlanId = 0;
            m_RoomId = 0;
            m_TableId = 0;
            m_X = 0;
            m_Y = 0;
            m_CurrentX = 0;
            m_CurrentY = 0;
            m_Wide = 0;
            m_High = 0;
            m_Rotation = 0;
        }
  
        /// <summary>
        /// Prints every field, including both coordinate pairs, in declaration order.
        /// </summary>
        public override string ToString()
        {
            return string.Format("Id={0} FloorPlanId={1} RoomId={2} TableId={3} X={4} Y={5} Current X={6} Current Y={7} Wide={8} High={9} Rotation={10}",
                                m_Id, m_FloorPlanId, m_RoomId, m_TableId, m_X, m_Y, m_CurrentX, m_CurrentY, m_Wide, m_High, m_Rotation);                                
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
        public long TableId
        {
            get { return m_TableId; }
            set { m_TableId = value; }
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
        /// <summary>
        /// Set independently of X; updating one pair never updates the other.
        /// </summary>
        [DataMember]
        public int CurrentX
        {
          get { return m_CurrentX; }
          set { m_CurrentX = value; }
        }
        [DataMember]
        public int CurrentY
        {
          get { return m_CurrentY; }
          set { m_CurrentY = value; }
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
        #endregion
    }

 
    /// <summary>
    /// Display settings for one table type, linked by TableTypeId. It holds a Custom flag, a
    /// FileName and ResourceName, a BottomMargin, image name strings for a run of states and
    /// markers, three short location codes, a TurnAlert short and three font sizes. All strings
    /// start empty and all numbers at zero. A serializer that skips the constructor leaves missing
    /// strings null instead.
    /// </summary>
    [DataContract(Namespace="http://GuestManagerServices")]
    public class TableTypeDisplay
    {
        private long m_Id;
        private long m_TableTypeId;
        private bool m_Custom;
        private string m_FileName;
        private string m_ResourceName;
        private int m_BottomMargin;
        private string m_OpenImage;
        private string m_SeatedImage;
        private string m_ActiveImage;
        private string m_DirtyImage;
        private string m_ClosedImage;
        private string m_ExtendSeatedImage;
        private string m_ExtendActiveImage;
        private string m_AssignedImage;
        private string m_FirstTimeImage;
        private string m_VIPImage;
        private short m_GuestImageLocation;
        private string m_CheckPrintImage;
        private string m_CheckTenderImage;
        private short m_CheckImageLocation;
        private short m_TurnAlert;
        private short m_SuggestImageLocation;
        private string m_Suggest1Image;
        private string m_Suggest2Image;
        private string m_Suggest3Image;
        private string m_Suggest4Image;
        private string m_Suggest5Image;
        private short m_TableNameFontSize;
        private short m_ServerNameFontSize;
        private short m_TimerFontSize;

        /// <summary>
        /// Assigns all 30 fields, in an order that differs from the declarations. A field added
        /// later must also be set here, or it starts as null rather than empty.
        /// </summary>
        public TableTypeDisplay()
        {
            m_Id = 0;
            m_TableTypeId = 0;
            m_Custom = false;
            m_FileName = string.Empty;
            m_ResourceName = string.Empty;
            m_BottomMargin = 0;
            m_OpenImage = string.Empty;
            m_SeatedImage = string.Empty;
            m_ActiveImage = string.Empty;
            m_DirtyImage = string.Empty;
            m_ClosedImage = string.Empty;
            m_ExtendSeatedImage = string.Empty;
            m_ExtendActiveImage = string.Empty;
            m_AssignedImage = string.Empty;
            m_FirstTimeImage = string.Empty;
            m_VIPImage = string.Empty;
            m_GuestImageLocation = 0;
            m_TurnAlert = 0;
            m_SuggestImageLocation = 0;
            m_CheckImageLocation = 0;
            m_CheckPrintImage = string.Empty;
            m_CheckTenderImage = string.Empty;
            m_Suggest1Image = string.Empty;
            m_Suggest2Image = string.Empty;
            m_Suggest3Image = string.Empty;
            m_Suggest4Image = string.Empty;
            m_Suggest5Image = string.Empty;
            m_TableNameFontSize = 0;
            m_ServerNameFontSize = 0;
            m_TimerFontSize = 0;
        }

        /// <summary>
        /// Identifies the record only by Id and TableTypeId; none of the image names or sizes
        /// appear.
        /// </summary>
        public override string ToString()
        {
            return String.Format("Table Type Display : Id={0} TableTypeId={1}", m_Id, m_TableTypeId);
        }

        
        #region Data Members

        [DataMember]
        public long Id
        {
          get { return m_Id; }
          set { m_Id = value; }
        }
        [DataMember]
        public long TableTypeId
        {
            get { return m_TableTypeId; }
            set { m_TableTypeId = value; }
        }
        [DataMember]
        public bool Custom
        {
            get { return m_Custom; }
            set { m_Custom = value; }
        }
        [DataMember]
        public string FileName
        {
            get { return m_FileName; }
            set { m_FileName = value; }
        }
        [DataMember]
        public string ResourceName
        {
            get { return m_ResourceName; }
            set { m_ResourceName = value; }
        }
        [DataMember]
        public int BottomMargin
        {
            get { return m_BottomMargin; }
            set { m_BottomMargin = value; }
        }
        [DataMember]
        public string OpenImage
        {
            get { return m_OpenImage; }
            set { m_OpenImage = value; }
        }
        [DataMember]
        public string SeatedImage
        {
            get { return m_SeatedImage; }
            set { m_SeatedImage = value; }
        }
        [DataMember]
        public string ActiveImage
        {
            get { return m_ActiveImage; }
            set { m_ActiveImage = value; }
        }
        [DataMember]
        public string DirtyImage
        {
            get { return m_DirtyImage; }
            set { m_DirtyImage = value; }
        }
        [DataMember]
        public string ClosedImage
        {
            get { return m_ClosedImage; }
            set { m_ClosedImage = value; }
        }
        [DataMember]
        public string ExtendSeatedImage
        {
            get { return m_ExtendSeatedImage; }
            set { m_ExtendSeatedImage = value; }
        }
        [DataMember]
        public string ExtendActiveImage
        {
            get { return m_ExtendActiveImage; }
            set { m_ExtendActiveImage = value; }
        }
        [DataMember]
        public string AssignedImage
        {
            get { return m_AssignedImage; }
            set { m_AssignedImage = value; }
        }
        [DataMember]
        public string FirstTimeImage
        {
            get { return m_FirstTimeImage; }
            set { m_FirstTimeImage = value; }
        }
        [DataMember]
        public string VIPImage
        {
            get { return m_VIPImage; }
            set { m_VIPImage = value; }
        }
        /// <summary>
        /// The Suggest properties are declared before the Check ones, although the fields list
        /// Check first. DataContractSerializer ignores declaration order for members without an
        /// Order and writes them alphabetically, so moving properties does not change the payload.
        /// </summary>
        [DataMember]
        public string Suggest1Image
        {
            get { return m_Suggest1Image; }
            set { m_Suggest1Image = value; }
        }
        [DataMember]
        public string Suggest2Image
        {
            get { return m_Suggest2Image; }
            set { m_Suggest2Image = value; }
        }
        [DataMember]
        public string Suggest3Image
        {
            get { return m_Suggest3Image; }
            set { m_Suggest3Image = value; }
        }
        [DataMember]
        public string Suggest4Image
        {
            get { return m_Suggest4Image; }
            set { m_Suggest4Image = value; }
        }
        [DataMember]
        public string Suggest5Image
        {
            get { return m_Suggest5Image; }
            set { m_Suggest5Image = value; }
        }

        /// <summary>
        /// Serialized as CheckPrintedImage although the field is m_CheckPrintImage;
        /// CheckTenderedImage and m_CheckTenderImage differ in the same way.
        /// </summary>
        [DataMember]
        public string CheckPrintedImage
        {
            get { return m_CheckPrintImage; }
            set { m_CheckPrintImage = value; }
        }
        [DataMember]
        public string CheckTenderedImage
        {
            get { return m_CheckTenderImage; }
            set { m_CheckTenderImage = value; }
        }
        [DataMember]
        public short GuestImageLocation
        {
            get { return m_GuestImageLocation; }
            set { m_GuestImageLocation = value; }
        }
        [DataMember]
        public short TurnAlert
        {
            get { return m_TurnAlert; }
            set { m_TurnAlert = value; }
        }
        [DataMember]
        public short SuggestImageLocation
        {
            get { return m_SuggestImageLocation; }
            set { m_SuggestImageLocation = value; }
        }
        [DataMember]
        public short CheckImageLocation
        {
            get { return m_CheckImageLocation; }
            set { m_CheckImageLocation = value; }
        }
        /// <summary>
        /// The three font sizes default to 0 and accept any short, including zero and negatives.
        /// </summary>
        [DataMember]
        public short TableNameFontSize
        {
            get { return m_TableNameFontSize; }
            set { m_TableNameFontSize = value; }
        }
        [DataMember]
        public short ServerNameFontSize
        {
            get { return m_ServerNameFontSize; }
            set { m_ServerNameFontSize = value; }
        }
        [DataMember]
        public short TimerFontSize
        {
            get { return m_TimerFontSize; }
            set { m_TimerFontSize = value; }
        }
        #endregion
    }
}
