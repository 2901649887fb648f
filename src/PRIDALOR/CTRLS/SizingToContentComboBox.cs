/*
 * A combo box that widens itself to fit its widest item. After the template is applied, it finds
 * the popup part and runs a one-time measurement. The measurement opens the drop-down through the
 * automation peer so that item containers exist, measures each container, sets its own Width, then
 * removes its handlers and closes the drop-down again.
 */
using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace PRIDALOR.CTRLS
{
    public class SizingToContentComboBox : ComboBox
    {
        // easier to provide public property
        public Popup d_dropList;

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            this.d_dropList = this.Template.FindName("PART_Popup", this) as Popup;

            // to init list size
            this.SetComboBoxWidthFromItems();
        }
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
        }

        // workaround
        // https://stackoverflow.com/questions/29010199/popup-does-not-size-to-content-in-wpf-when-wrapped-in-combobox
        public void SetComboBoxWidthFromItems()
        {
            double comboBoxWidth = DesiredSize.Width;

            var peer = new ComboBoxAutomationPeer(this);
            var pattern = (IExpandCollapseProvider)peer.GetPattern(PatternInterface.ExpandCollapse);

            EventHandler eventHandler = null;
            eventHandler = delegate
            {
                if (IsDropDownOpen && ItemContainerGenerator.Status == GeneratorStatus.ContainersGenerated)
                {
                    double maxItemWidth = 0.0;
                    foreach (object item in Items)
                    {
                        var container = ItemContainerGenerator.ContainerFromItem(item) as ComboBoxItem;
                        // Measuring with unlimited space gives each item its natural width instead
                        // of one limited by the current popup.
                        container.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                        if (container.DesiredSize.Width > maxItemWidth)
                            maxItemWidth = container.DesiredSize.Width;
                    }
                    double margin = 20.0;
                    Width = comboBoxWidth + maxItemWidth + margin;

                    ItemContainerGenerator.StatusChanged -= eventHandler;
                    DropDownOpened -= eventHandler;
                    pattern.Collapse();
                }
            };

            ItemContainerGenerator.StatusChanged += eventHandler;
            DropDownOpened += eventHandler;
            pattern.Expand();
        }


    }
}
