/*
 * Rebuilds a panel of DelayItem rows each time a device count is set. Setting 0 empties it, and
 * setting 3 yields rows numbered 1 to 3.
 */
using System.Windows.Controls;

namespace CalriNia.UserControls
{
    public partial class DelayItems : UserControl
    {
        public DelayItems()
        {
            InitializeComponent();
        }

        public int Devices
        {
            set
            {
                // Children are removed from the last index backward, so each removal leaves the
                // indices still to visit unchanged.
                for (var i = DelayList.Children.Count - 1; i >= 0; i--)
                    DelayList.Children.Remove(DelayList.Children[i]);

                for (var i = 0; i < value; i++)
                    DelayList.Children.Add(new DelayItem(i + 1));
            }
        }
    }
}
