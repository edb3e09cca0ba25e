/*
 * Shows a set of labelled rows in a wrap panel and keeps their title columns aligned. The
 * DataElement constructor wraps each element in a DataListElement and subscribes to its
 * LayoutUpdated event. Each layout pass finds the widest title and, if that width grew, sets every
 * title label to it. The Control constructor adds the given controls unchanged, with no alignment.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace ActionLib.Controls
{
    /// <summary>
    /// Interaction logic for DataDisplayer.xaml
    /// </summary>
    public partial class DataDisplayer : UserControl
    {
        /// <summary>
        /// Only rows built by the DataElement constructor are kept here, so only those rows take
        /// part in alignment.
        /// </summary>
        List<DataListElement> elements = new List<DataListElement>();
        public double MaxTitleLen = 0.0;
        public double MaxContentLen = 0.0;

        private DataDisplayer()
        {
            InitializeComponent();
        }

        public DataDisplayer(List<DataElement> data)
        {
            InitializeComponent();
            foreach (var element in data)
            {
                DataListElement dataElement = new DataListElement(element);
                dataElement.LayoutUpdated += new EventHandler(elementLayoutUpdated);
                // Each row gets this control's font size as a local value when it is built, so a
                // later change to this control's FontSize doesn't reach the rows.
                dataElement.FontSize = this.FontSize;
                elements.Add(dataElement);
                wrapPanel.Children.Add(dataElement);
            }
        }
        /// <summary>
        /// use when no alignment or formating is required
        /// </summary>
        public DataDisplayer(List<Control> data)
        {
            InitializeComponent();
            foreach (var element in data)
            {
                wrapPanel.Children.Add(element);
            }
        }


        void elementLayoutUpdated(object sender, EventArgs e)
        {
            fitElements();
        }

        void fitElements()
        {
            double maxTitle = 0.0;
            double maxContent = 0.0;
            foreach (var element in elements)
            {
                DataListElement data = element;
                double w1 = data.lblTitle.ActualWidth;
                double w2 = data.lblContent.ActualWidth;
                if (w1 > maxTitle)
                    maxTitle = w1;
                if (w2 > maxContent)
                    maxContent = w2;
            }

            // Title widths only grow: labels are widened when a title exceeds the stored maximum,
            // and they are never narrowed again. Once every title has that width, later layout
            // passes find no larger title and change nothing. MaxContentLen is updated only on
            // this branch.
            if (maxTitle > this.MaxTitleLen)
            {
                MaxTitleLen = maxTitle;
                MaxContentLen = maxContent;
                
                foreach (var element in elements)
                {
                    DataListElement data = element;
                    data.lblTitle.Width = MaxTitleLen;
                }
                UpdateLayout();
            }
        }
    }
}
