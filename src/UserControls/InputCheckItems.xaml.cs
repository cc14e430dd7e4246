/*
 * Shows one numbered indicator row per input and switches a row's LED between red and light gray
 * as inputs are pressed or released. Devices rebuilds the rows, and SelectedDevice and
 * DeSelectDevice then index into them, so a count has to be set first.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media;
using CalriNia.Logging;

namespace CalriNia.UserControls
{
    public partial class InputCheckItems : UserControl
    {
        public InputCheckItems()
        {
            InitializeComponent();
        }

        public int Devices
        {
            set
            {
                for (var i = inputItems.Children.Count - 1; i >= 0; i--)
                    inputItems.Children.Remove(inputItems.Children[i]);

                for (var i = 0; i < value; i++)
                    inputItems.Children.Add(new InputCheckItem(i + 1));
            }
        }

        /// <summary>
        /// The value is a zero-based child index, while the rows are labelled from 1.
        /// Dispatcher.Invoke runs the brush change on the UI thread that owns the control.
        /// </summary>
        public int SelectedDevice
        {
            set
            {
                // An index outside the current rows, including any index before Devices is set,
                // throws inside the invoked delegate; the error is logged here and not rethrown.
                try
                {
                    Dispatcher.Invoke(new Action(() => { ((InputCheckItem)inputItems.Children[value]).LED.Fill = Brushes.Red; }));
                }
                catch (Exception e)
                {
                    LoggingClass.LogError(e, "Error in SelectedDevice()");
                }
            }
        }

        public int DeSelectDevice
        {
            set
            {
                try
                {
                    Dispatcher.Invoke(new Action(() => { ((InputCheckItem)inputItems.Children[value]).LED.Fill = Brushes.LightGray; }));
                }
                catch (Exception e)
                {
                    LoggingClass.LogError(e, "Error in DeSelectedDevice()");
                }
            }
        }
    }
}
