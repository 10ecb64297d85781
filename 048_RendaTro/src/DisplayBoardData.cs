/*
 * Holds one display board's settings as a value type. A default instance counts as empty.
 */
using TelteBex;
namespace RendaTro
{
    struct DisplayBoardData
    {
        public int id;
        public int owner_id;
        public int usernumber;
        public int port;
        public DisplayBoardTypes type;
        public int terminal;
        public bool is_active;
        public bool display_prices;
        public int InitCtrlTerm;
        public bool bConsolidateItems;

        /// <summary>
        /// True when both id and terminal are zero; other fields are not checked.
        /// </summary>
        public bool IsEmpty
        {
            get { return ((id == 0) && (terminal == 0)); }
        }
    }
}
