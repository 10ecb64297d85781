/*
purpose: Support the manipulation of AlohaTables.

see:	http://www.codeproject.com/Articles/245533/MVVM-Without-Commands-or-Messengers
*/
using System.Windows;
using System.Windows.Controls;
using System.Collections.Specialized;			// for INotifyCollectionChanged
using System.Windows.Threading;					// for Dispatchers
using AtgUX;
using AtgConnect;

namespace TalbeZo.ViewModels
{
	/// <summary>
	/// Tree node for one table whose children are CheckVM nodes built from that table's checks.
	/// </summary>
	class TableVM : TreeViewItem<TableVM, ITreeViewItem, CheckVM>
	{

		#region Class Members
		private ITableOps	_tableOps = null;
		private ITerminalOps _termOps = null;
		#endregion

		#region Constructor
		public TableVM(ITableOps tableOps, ITerminalOps termOps) : base(null, false)
		{
			_tableOps = tableOps;
			_termOps = termOps;

			// Children are filled here from _tableOps.GetChecks(), with this node passed to each
			// CheckVM as its parent.
			LoadChildren();
		}
		#endregion Constructor

		protected override void LoadChildren()
		{
			foreach (AtgConnect.ICheckOps check in _tableOps.GetChecks())
			{
				this.Children.Add(new CheckVM(this, check));
			}
		}

		#region Properties 
		public ITableOps TableOps
		{
			get { return _tableOps; }
		}
		#endregion

		#region Impersonations (TableOps)
		public int Id
		{
			get { return _tableOps.Id; }
		}

		public string Name
		{
			get { return _tableOps.Name; }
		}

		// Public Methods
		public int OwnerId()
		{
			return _tableOps.OwnerId();
		}
		public string Description
		{
			// Falls back to the table Name when no TableDef is attached.
			get { return (_tableOps.TableDef != null)
					? _tableOps.TableDef.Description
					: _tableOps.Name; } 
		}
		#endregion Impersonations

		#region public helpers
		/// <summary>
		/// Matches by Id rather than by reference, so a different CheckVM instance for the same
		/// check is still found; returns -1 when none matches.
		/// </summary>
		public int GetCheckIndex(CheckVM check)
		{
			for (int n = 0; n < this.Children.Count; ++n)
				if(check.Id == this.Children[n].Id)
					return n;

			return -1;
		}
		#endregion
	}
}
