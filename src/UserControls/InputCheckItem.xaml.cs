/*
 * A row control that only shows the label "Input n" for the given index, with no settings or
 * handlers.
 */
using System.Windows.Controls;

namespace CalriNia.UserControls
{
    public partial class InputCheckItem : UserControl
    {
        public InputCheckItem(int index)
        {
            InitializeComponent();
            InitializeControls(index);
        }

        private void InitializeControls(int index)
        {
            IndexLabel.Content = $"Input {index}";
        }
    }
}
