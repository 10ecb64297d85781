/*
 * Wraps a customer ListBox with up and down buttons that page through it: each press counts how
 * many items fit in the viewport and scrolls that many lines. The parts to scroll are found by
 * walking the templated visual tree for the first VirtualizingStackPanel and the first
 * ScrollViewer. Before the list has been rendered, neither is found and paging does nothing.
 * Selection works as a tap signal: a change is forwarded through SelectionChanged and then
 * cleared. The selection is also cleared whenever the control becomes visible, so picking the same
 * customer again raises a new event.
 */
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Collections.ObjectModel;
using System.Windows.Controls.Primitives;

namespace TalvaTor
{
    /// <summary>
    /// Interaction logic for ScrollableCustomerList.xaml
    /// </summary>
    public partial class ScrollableCustomerList : UserControl
    {

        /// <summary>
        /// Re-raised with the ListBox's own sender and arguments, before the selection is cleared.
        /// </summary>
        public event SelectionChangedEventHandler SelectionChanged;

        public ScrollableCustomerList()
        {
            InitializeComponent();
            // Clearing on each show means no customer stays highlighted from an earlier visit.
            this.IsVisibleChanged += OnVisibleChanged;
        }

        public void SetCustomers(ObservableCollection<Customer> collection)
        {
            // The list stays bound to the caller's collection, so items added to or removed from
            // it show up without another call.
            CustomerListBox.ItemsSource = collection;
        }

        private void upButton_Click(object sender, RoutedEventArgs e)
        {
            ScrollUp();
        }

        private void downButton_Click(object sender, RoutedEventArgs e)
        {
            ScrollDown();
        }

        #region Private methods

        /// <summary>
        /// Depth-first, pre-order search. Each child is tested before its own subtree and the first
        /// match wins, so among nested matches the outermost one on the earliest branch is
        /// returned. Returns null when nothing in the subtree matches, including before the
        /// template is applied.
        /// </summary>
        private childItem FindVisualChild<childItem>(DependencyObject obj) where childItem : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is childItem)
                {
                    return (childItem)child;
                }

                childItem childOfChild = FindVisualChild<childItem>(child);
                if (childOfChild != null)
                {
                    return childOfChild;
                }
            }
            return null;
        }

        /// <summary>
        /// Same depth-first search as FindVisualChild, specialised for VirtualizingStackPanel.
        /// Children that are not FrameworkElements are skipped without searching beneath them.
        /// </summary>
        private VirtualizingStackPanel FindVirtulizingPanel(FrameworkElement  ancestor)
        {
            int children = VisualTreeHelper.GetChildrenCount(ancestor);
            for (int i = 0; i < children; i++)
            {
                FrameworkElement childAsFE = (VisualTreeHelper.GetChild(ancestor, i) as FrameworkElement);
                if (childAsFE != null)
                {
                    if (childAsFE is VirtualizingStackPanel)
                    {
                        return childAsFE as VirtualizingStackPanel;
                    }

                    VirtualizingStackPanel descendent = FindVirtulizingPanel(childAsFE);

                    if (descendent != null)
                    {
                        return descendent;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Counts items whose index lies between VerticalOffset and VerticalOffset +
        /// ViewportHeight, inclusive. For example, offset 3 and viewport 4 over 10 items counts
        /// i = 3..7, which is five. Returns 0 when no panel is found, so paging then does nothing.
        /// </summary>
        private int GetNumberOfVisibleElements()
        {
            VirtualizingStackPanel panel = FindVirtulizingPanel(this);
            if (panel == null)
            {
                return 0;
            }
            int count = 0;
            for (int i = 0; i < CustomerListBox.Items.Count; i++)
            {
                if (i >= panel.VerticalOffset &&
                    i <= panel.VerticalOffset + panel.ViewportHeight)
                {
                    count++;
                }
            }
            return count;
        }


        private enum ScrollDirection
        {
            Up,
            Down
        }

        private void ScrollInDirection(ScrollDirection direction)
        {
            // If five items are visible, one press issues five LineDown or LineUp calls, which
            // moves one screenful when the panel scrolls by items. A count of 0 or a missing
            // ScrollViewer leaves the position unchanged.
            int linesToScroll = GetNumberOfVisibleElements();
            ScrollViewer sv = this.FindVisualChild<ScrollViewer>(this);

            if (sv != null)
            {
                for (int i = 0; i < linesToScroll; i++)
                {
                    if (direction == ScrollDirection.Down)
                    {
                        sv.LineDown();
                    }
                    else
                    {
                        sv.LineUp();
                    }
                }
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Also used by the up button, so outside code can page the list the same way.
        /// </summary>
        public void ScrollUp()
        {
            ScrollInDirection(ScrollDirection.Up);
        }

        public void ScrollDown()
        {
            ScrollInDirection(ScrollDirection.Down);
        }

        #endregion

        #region Event handlers

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Subscribers run before the reset, so while they handle the event the ListBox still
            // reports the item as selected.
            if (SelectionChanged != null)
            {
                SelectionChanged(sender, e);
            }
            resetSelection();
        }

        private void OnVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (IsVisible)
            {
                resetSelection();
            }
        }

        private void resetSelection()
        {
            // Setting the index to -1 clears the selection, so choosing the same customer next
            // time counts as a change.
            CustomerListBox.SelectedIndex = -1;
        }

        #endregion
    }
}
