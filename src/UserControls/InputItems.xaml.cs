/*
 * Rebuilds the input panel with one InputItem per device, numbered from 1, whenever Devices is
 * set. Existing rows are removed from the end first.
 */
using System.Windows.Controls;

namespace CalriNia.UserControls
{
    public partial class InputItems : UserControl
    {
        public InputItems()
        {
            InitializeComponent();
        }

        public int Devices
        {
            set
            {
                for (var i = InputList.Children.Count - 1; i >= 0; i--)
                    InputList.Children.Remove(InputList.Children[i]);

                for (var i = 0; i < value; i++)
                    InputList.Children.Add(new InputItem(i + 1));
            }
        }
    }
}
