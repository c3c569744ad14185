/*
 * Lists stored picture records newest first and lets the user open, delete or clear them. The list
 * binds to the shared FuturePhotoTableOperator instance. Its ItemsForDisplay is rebuilt from
 * Items, sorted by CreateDateTime in descending order, and lblShow is shown instead when Items is
 * empty. A delete removes the database row through DataBaseHelper and the image file through
 * FileHelper, and the view is then refreshed from Items.
 */
using System;
using System.Windows;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using System.Windows.Controls;
using FuturePhotoDataBase;
using FuturePhotoLibrary;
using FuturePhotoEntity;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace FuturePhotoForWP7
{
    public partial class HistoryListPage : PhoneApplicationPage
    {
        

        public HistoryListPage()
        {
            InitializeComponent();

            // Items is checked once here; with no records the list is left unbound and only the
            // empty label is shown.
            if (FuturePhotoTableOperator.GetInstance().Items.Count > 0)
            {
                FuturePhotoTableOperator.GetInstance().ItemsForDisplay = FuturePhotoTableOperator.GetInstance().Items.OrderByDescending(x => x.CreateDateTime).ToList();
                lstResult.DataContext = FuturePhotoTableOperator.GetInstance();
            }
            else
            {
                lblShow.Visibility = Visibility.Visible;
            }
        }

        private void lstResult_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBox lb = (ListBox)sender;
            // Resetting the index to -1 below raises SelectionChanged again with no added item and
            // an index of -1, and this check ignores that second call.
            if (e.AddedItems.Count > 0 && lb.SelectedIndex > -1)
            {
                NavigationService.Navigate(new Uri("/PictureViewPage.xaml?number=" + ((FuturePhotoTable)e.AddedItems[0]).ImgNumber, UriKind.Relative));
                // Clearing the selection lets the same row be tapped again later.
                lb.SelectedIndex = -1;
            }
        }

        private void Close_Click(object sender, EventArgs e)
        {
            NavigationService.GoBack();
        }

        private void Delete_Click(object sender, EventArgs e)
        {
            // The context menu item carries the row's record as its DataContext. Mapping it back
            // to its ListBoxItem gives access to the record through Content.
            ListBoxItem myListBoxItem = lstResult.ItemContainerGenerator.ContainerFromItem(((MenuItem)sender).DataContext) as ListBoxItem;

            if (myListBoxItem == null) return;

            // The image file is deleted only after the database row is removed; if the row delete
            // fails, the file is kept.
            if (!DataBaseHelper.Delete(((FuturePhotoTable)myListBoxItem.Content).Name))
            {
                MessageBox.Show("删除数据库数据失败！请重试。");
            }
            else
            {
                if (!FileHelper.DeleteImage(((FuturePhotoTable)myListBoxItem.Content).ImgNumber))
                {
                    MessageBox.Show("删除图片文件失败！可能图片文件已被删除！");
                }
            }
            // The list is refreshed whether or not either delete succeeded.
            if (FuturePhotoTableOperator.GetInstance().Items.Count > 0)
            {
                FuturePhotoTableOperator.GetInstance().ItemsForDisplay = FuturePhotoTableOperator.GetInstance().Items.OrderByDescending(x => x.CreateDateTime).ToList();
                // Setting DataContext to null first makes the ListBox rebind, because assigning
                // the same instance again would not refresh it.
                lstResult.DataContext = null;
                lstResult.DataContext = FuturePhotoTableOperator.GetInstance();
            }
            else
            {
                lstResult.DataContext = null;
                lblShow.Visibility = Visibility.Visible;
            }
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            ObservableCollection<FuturePhotoTable> colls = FuturePhotoTableOperator.GetInstance().Items;
            if (colls.Count > 0)
            {
                MessageBoxResult result = MessageBox.Show("确定清空所有历史记录？", "提示", MessageBoxButton.OKCancel);
                if (result == MessageBoxResult.OK)
                {
                    // Name and ImgNumber are copied into a separate list, so the delete loop walks
                    // this copy rather than colls.
                    IList<FuturePhotoTable> listNeedDelete = new List<FuturePhotoTable>();

                    foreach (FuturePhotoTable ft in colls)
                    {
                        FuturePhotoTable needDeleteTable = new FuturePhotoTable();
                        needDeleteTable.Name = ft.Name;
                        needDeleteTable.ImgNumber = ft.ImgNumber;
                        listNeedDelete.Add(needDeleteTable);
                    }
                    foreach (FuturePhotoTable ft in listNeedDelete)
                    {
                        // Return values are ignored here, so a failed delete is not reported.
                        DataBaseHelper.Delete(ft.Name);
                        FileHelper.DeleteImage(ft.ImgNumber);
                    }
                    lstResult.DataContext = null;
                    lblShow.Visibility = Visibility.Visible;
                }
            }
        }
    }
}
