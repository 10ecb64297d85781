using System.Data;
using System.Windows.Forms;

namespace DrariRio
{
	public class MemberSelectionController : Controller
	{
		// subscribe to the 'Canceled' event to find out when item selection was canceled
		public event LookupCanceledDelegate Canceled;
		// subscribe to the 'Finished' event to find out which action was selected
		public event LookupFinishedDelegate Finished;
		// fill this table with the list of items that should be displayed in the list
		public DataTable DataTable { get; set; }

        // to be shown in the title of the item selection screen
        public string Message { get; private set; }

		public MemberSelectionController(TelteBex.ILogWriter logWriter, IPresenter presenter, Settings settings) : base(logWriter, presenter, settings)
		{
			// Empty handlers keep the event fields non-null, so OnCancel and OnOK can raise them
			// without a null check even when nobody subscribed.
			Canceled += delegate { };
			Finished += delegate { };
		}

		// must call this when the user hits the 'CANCEL' key
		public void OnCancel()
		{
			View.Cancel();
			Canceled(CancelType.ReturnToPreviousScreen);
		}

		// must call this when the user selects one of the items in the list
		public void OnOK(SelectedMember selected)
		{
			// A null selection leaves the screen open and raises no event, so Finished only ever
			// receives a real member.
			if (selected == null)
			{
				MessageBox.Show(Settings.TextYouMustSelectAnItemError);
				return;
			}

			// The view closes before subscribers run, so a handler that opens another screen does
			// not open it underneath this one.
			View.CloseOK();
			Finished(selected); 
		}
    }
}
