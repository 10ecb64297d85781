namespace TelteBex.Config.DisplayBoards
{
    /// <summary>One display board under the RendaTros section (AtgSettings.GetDisplayBoards); the
    /// values stay the strings written there, and the readers parse them.</summary>
    public class DisplayBoardItem
    {
        private readonly AtgSetting setting;

        public DisplayBoardItem(AtgSetting setting)
        {
            this.setting = setting;
        }

        /// <summary>The board number, as written.</summary>
        public string DisplayId
        {
            get { return setting.GetStringValue("DisplayId", null); }
        }

        public string IPAddress
        {
            get { return setting.GetStringValue("IPAddress", null); }
        }

        public string PortNumber
        {
            get { return setting.GetStringValue("PortNumber", null); }
        }

        public string IsSimpleOcd
        {
            get { return setting.GetStringValue("IsSimpleOcd", null); }
        }
    }
}
