/*
 * WPF user control that shows one named festival group inside an expander. The checkbox header
 * toggles the group's Enabled flag and expands or collapses the group, and the body lists one
 * ucFestivalItem per Festival. DateToForm rebuilds the list from the group after every add, edit
 * or delete, wires up item events again, and selects the first item if there is one. _CurItem is
 * the item that the edit and delete buttons act on, and expanding or collapsing is reported to the
 * owner through ExpandChanged.
 */
namespace WallPaperCalendar3
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Input;

    /// <summary>
    /// ucFestivalGroup.xaml 的交互逻辑
    /// </summary>
    public partial class ucFestivalGroup
    {
        /// <summary>
        /// DateToForm runs before the handlers are attached, so setting cbName.IsChecked there
        /// fires no handler. Building the form therefore neither changes Enabled nor expands the
        /// group.
        /// </summary>
        public ucFestivalGroup(KeyValuePair<string, Festivals> Data, bool IsSystem)
        {
            this.InitializeComponent();

            // Value's members are assigned through the property, so Festivals is a reference type.
            // Edits made here change the caller's Festivals object.
            this._CurFestivals = Data;
            this._IsSystemFestival = IsSystem;
            this.DateToForm();
            this.expHeader.Expanded += this.expHeader_Expanded;
            this.expHeader.Collapsed += this.expHeader_Collapsed;
            this.cbName.Checked += this.cbName_Checked;
            this.cbName.Unchecked += this.cbName_Unchecked;
        }

        private KeyValuePair<string, Festivals> _CurFestivals;
        /// <summary>
        /// Set only by ActivateItem when a matching item is found. Edit and delete do nothing while
        /// it is null.
        /// </summary>
        private ucFestivalItem _CurItem;
        private bool _IsSystemFestival;

        /// <summary>
        /// Raised with true on expand and false on collapse. This includes expansions caused by
        /// Activate and UnActivate through the checkbox.
        /// </summary>
        public event ExpandChangedEventHandler ExpandChanged;

        public KeyValuePair<string, Festivals> CurFestivals
        {
            get
            {
                return this._CurFestivals;
            }
        }

        public bool IsSystemFestival
        {
            get
            {
                return this._IsSystemFestival;
            }
        }

        private void cbName_Unchecked(object sender, RoutedEventArgs e)
        {
            this._CurFestivals.Value.Enabled = false;
            this.UnActivate();
        }

        private void cbName_Checked(object sender, RoutedEventArgs e)
        {
            this._CurFestivals.Value.Enabled = true;
            this.Activate();
        }

        private void expHeader_Collapsed(object sender, RoutedEventArgs e)
        {
            if (this.ExpandChanged != null)
            {
                this.ExpandChanged(this, false);
            }
        }

        private void expHeader_Expanded(object sender, RoutedEventArgs e)
        {
            if (this.ExpandChanged != null)
            {
                this.ExpandChanged(this, true);
            }
        }

        private void DateToForm()
        {
            // The group key is the label, and system groups get a marker appended.
            this.cbName.Content = this._CurFestivals.Key;
            if (this._IsSystemFestival)
            {
                this.cbName.Content = this._CurFestivals.Key + "[系统节日]";
            }

            this.cbName.IsChecked = this._CurFestivals.Value.Enabled;

            // The whole list is rebuilt, so old item controls and their handlers are dropped.
            // Example: three festivals give three items, labNone is hidden and item 0 becomes
            // active. Zero festivals show labNone.
            this.ActivateItem(null);
            this.pnlFestivalList.Children.Clear();
            foreach (Festival Item in this._CurFestivals.Value)
            {
                ucFestivalItem ucFestivalItem1 = new ucFestivalItem(Item, this._IsSystemFestival);
                ucFestivalItem1.MouseLeftButtonDown += this.Item_MouseLeftButtonDown;
                // The item's own buttons route here. Both handlers act on _CurItem rather than the
                // sender.
                ucFestivalItem1.btnEdit.MouseLeftButtonDown += this.btnEdit_MouseLeftButtonDown;
                ucFestivalItem1.btnDelete.MouseLeftButtonDown += this.btnDelete_MouseLeftButtonDown;
                this.pnlFestivalList.Children.Add(ucFestivalItem1);
            }
            if (this.pnlFestivalList.Children.Count > 0)
            {
                this.labNone.Visibility = Visibility.Collapsed;
                this.ActivateItem(0);
            }
            else
            {
                this.labNone.Visibility = Visibility.Visible;
            }
        }

        private void btnEdit_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (this._CurItem != null)
            {
                // The index is remembered because DateToForm recreates every control and reselects
                // item 0. Reactivating iIndex restores the selection after the edit.
                int iIndex = this.pnlFestivalList.Children.IndexOf(this._CurItem);

                frmFestivalEdit ufe = new frmFestivalEdit(this._CurItem.CurFestival);
                // ShowDialog returns bool?, and the list is refreshed only when it returns true.
                if (ufe.ShowDialog().Value)
                {
                    this.DateToForm();
                    this.ActivateItem(iIndex);
                }
            }

            // Marks the click handled so that handlers further along its route skip it.
            e.Handled = true;
        }

        private void btnDelete_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (this._CurItem != null)
            {
                if (MessageBox.Show("删除后不可恢复！确认要删？", "警告", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    // Removes the Festival from the shared collection, then rebuilds the list, so
                    // the first remaining item becomes active.
                    this._CurFestivals.Value.Remove(this._CurItem.CurFestival);
                    this.DateToForm();
                }
            }

            e.Handled = true;
        }

        private void Item_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.ActivateItem(sender as ucFestivalItem);
        }

        /// <summary>
        /// Expands the group and shows delete only for non-system groups. It also enlarges the
        /// header to 13 bold; UnActivate reverses this to 11 normal and always hides delete.
        /// </summary>
        public void Activate()
        {
            if (!this.expHeader.IsExpanded)
            {
                this.expHeader.IsExpanded = true;
            }

            if (this._IsSystemFestival)
            {
                this.btnDelete.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.btnDelete.Visibility = Visibility.Visible;
            }

            this.cbName.FontSize = 13;
            this.cbName.FontWeight = FontWeights.Bold;
        }

        public void UnActivate()
        {
            if (this.expHeader.IsExpanded)
            {
                this.expHeader.IsExpanded = false;
            }
            this.btnDelete.Visibility = Visibility.Collapsed;
            this.cbName.FontSize = 11;
            this.cbName.FontWeight = FontWeights.Normal;
        }

        /// <summary>
        /// Walks every item so that only the match is active and stored in _CurItem, and all the
        /// others are deactivated. A null argument does nothing.
        /// </summary>
        public void ActivateItem(ucFestivalItem FestivalItem)
        {
            if (FestivalItem != null)
            {
                foreach (ucFestivalItem Item in this.pnlFestivalList.Children)
                {
                    if (Item.Equals(FestivalItem))
                    {
                        Item.Activate();
                        this._CurItem = Item;
                    }
                    else
                    {
                        Item.UnActivate();
                    }
                }
            }
        }

        public void ActivateItem(int Index)
        {
            // Index must be within the panel's children, or the indexer throws.
            ucFestivalItem Item = this.pnlFestivalList.Children[Index] as ucFestivalItem;
            this.ActivateItem(Item);
        }

        /// <summary>
        /// Opens the editor on a new Festival and adds it only if the dialog returns true.
        /// Cancelling leaves the group untouched.
        /// </summary>
        public void Add()
        {
            if (this._CurFestivals.Value != null)
            {
                Festival Item = new Festival();
                frmFestivalEdit frmFestivalAdd = new frmFestivalEdit(Item);
                if (frmFestivalAdd.ShowDialog().Value)
                {
                    this._CurFestivals.Value.Add(Item);
                    this.DateToForm();
                }
            }
        }

        public delegate void ExpandChangedEventHandler(object sender, bool IsExpanded);

    }//End ucFestivalGroup

}//End nms
