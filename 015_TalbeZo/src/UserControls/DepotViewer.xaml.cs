/*
 * Fills a tree view with the list chosen in a data-type combo box. The selected DataTypeVM
 * supplies everything by name: the resource key of the item template, and either a DepotViewerVM
 * property or an IAlohaEntities property to read by reflection. Each new selection first detaches
 * the old items, then swaps the template, then binds the new list.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using ZallenixTypes;
using TalbeZo.ViewModels;

namespace TalbeZo.UserControls
{
    /// <summary>
    /// Interaction logic for DepotViewer.xaml
    /// </summary>
    public partial class DepotViewer : UserControl
    {
        public DepotViewer()
        {
            InitializeComponent();
        }

        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var newDataContext = e.NewValue;
        }

        private void cmbDataType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if(DataContext == null)
            {
                return;
            }

            if (!(DataContext is DepotViewerVM vm))
            {
                return;
            }

            if (e.AddedItems.Count == 0 || !(e.AddedItems[0] is DataTypeVM dataTypeVM))
            {
                return;
            }

            // The key named by the selected item is searched up the element tree and then in the
            // application resources.
            var refItemTemplate = this.FindResource(dataTypeVM.ItemTemplate);
            if (refItemTemplate == null)
            {
                return;
            }

            try
            {
                // The old items are detached before the template changes, so the new template is
                // never applied to the previous data type's items.
                trvDataView.ItemsSource = null;
            }
            catch (Exception)
            {
            }


            trvDataView.ItemTemplate = (DataTemplate)refItemTemplate;

            object dataMemberObj = null;

            // An empty ViewModelProp means the list comes from the entities. For example,
            // DataMember "X" reads IAlohaEntities.X on vm.AlohaEntities; otherwise the named
            // DepotViewerVM property is read from vm itself.
            if (string.IsNullOrEmpty(dataTypeVM.ViewModelProp))
            {
                var prop = typeof(AtgConnect.IAlohaEntities).GetProperty(dataTypeVM.DataMember);
                if (prop == null)
                {
                    return;
                }

                dataMemberObj = prop.GetValue(vm.AlohaEntities, null);
            }
            else
            {
                var prop = typeof(DepotViewerVM).GetProperty(dataTypeVM.ViewModelProp);
                if (prop == null)
                {
                    return;
                }

                dataMemberObj = prop.GetValue(vm, null);
            }


            // A null value leaves the tree empty.
            trvDataView.ItemsSource = (System.Collections.IEnumerable)dataMemberObj;
        }
    }
}
