/*
 * Main form with Assign and View Rewards buttons. Card swipes posted to it are accepted and then
 * ignored.
 */
using System.Windows.Forms;
using TelteBex;
using RalreTia;

namespace BraviRel
{
    public partial class MainScreen : RalreTia.AtgFormBase
    {
        public MainScreen()
            : base(null, "MainScreen")
        {
            InitializeComponent();
        }

        public override void MagCardHandler()
        {
        }
    }
}
