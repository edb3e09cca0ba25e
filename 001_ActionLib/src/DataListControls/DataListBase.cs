/*
 * Contract for a titled data list. It is set up with header texts, binding names and an item
 * source, and it exposes its rows as a WPF ItemCollection.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace ActionLib.DataListControls
{
    public interface DataListBase
    {
        void setHeader(List<string> headerList);
        void setBindingList(List<string> bindingList);
        void setItemSource(System.Collections.IEnumerable itemsSource);
        void setColumn();
        void setTitle(String title);
        String getTitle();
        List<string> getHeader();
        List<string> getBindingList();
        ItemCollection getRows();

    }
}
