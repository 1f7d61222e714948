/*
 * Shows an item as a title text and a picture, filled in from MeltazoUtil whenever ItemID is
 * assigned. It forwards mouse-down to the HandleMouseDown event only while IsActive is true.
 * UniqueID is stored for callers and is not read here.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Meltazo
{
    /// <summary>
    /// Interaction logic for SimpleItemControl.xaml
    /// </summary>
    public partial class SimpleItemControl : UserControl
    {
        /// <summary>
        /// Set through ItemID, whose setter immediately reloads title and picture from MeltazoUtil
        /// for the new id.
        /// </summary>
        private MeltazoUtil.ItemControlID _itemcontrol_id;

        private UInt32 _unique_id;

        public String ItemTitle
        {
            get
            {
                return tbTitle.Text;
            }
            set
            {
                tbTitle.Text = value;
            }
        }

        public Viewbox ItemPicture
        {
            get
            {
                // Returns the picture only when the grid holds exactly one child and that child is
                // a Viewbox; anything else reads as null.
                if (gridPicture.Children.Count == 1 && gridPicture.Children[0] is Viewbox)
                {
                    return (Viewbox)gridPicture.Children[0];
                }
                else
                {
                    return null;
                }
            }
            set
            {
                // Clearing first makes an assignment replace the old picture, and assigning null
                // leaves the area empty.
                gridPicture.Children.Clear();
                if (value != null)
                {
                    gridPicture.Children.Add(value);
                }
            }
        }

        public SimpleItemControl()
        {
            InitializeComponent();
        }

        public MeltazoUtil.ItemControlID ItemID
        {
            get
            {
                return _itemcontrol_id;
            }
            set
            {
                _itemcontrol_id = value;
                // Assigning the same id again still reloads the title and picture.
                InitializeItemControl();
            }
        }

        private void InitializeItemControl()
        {
            String title;
            Viewbox picture;
            // When MeltazoUtil reports no info for the id, the previous title and picture are left
            // unchanged.
            if (MeltazoUtil.GetSimpleItemControlInfo(_itemcontrol_id, out title, out picture))
            {
                // Any exception from the two setters is swallowed. If adding the picture fails,
                // the grid has already been cleared, so the new title shows with no picture.
                try
                {
                    ItemTitle = title;
                    ItemPicture = picture;
                }
                catch
                {
                }
            }
        }

        public UInt32 UniqueID
        {
            get
            {
                return _unique_id;
            }
            set
            {
                _unique_id = value;
            }
        }

        /// <summary>
        /// Starts false, so mouse-downs are ignored until a caller sets IsActive.
        /// </summary>
        private Boolean _is_active;

        public Boolean IsActive
        {
            get
            {
                return _is_active;
            }
            set
            {
                _is_active = value;
            }
        }

        public event MouseButtonEventHandler HandleMouseDown;

        private void userControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (_is_active && this.HandleMouseDown != null)
            {
                // The original sender and arguments are passed on unchanged.
                HandleMouseDown(sender, e);
            }
        }
    }
}
