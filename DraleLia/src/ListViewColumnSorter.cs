/*
 * Orders ListView rows by the text of one sub-item column, compared without regard to case.
 * Compare reads SortColumn and Order on every call, so changing either affects the next sort.
 */
using Quick.MiniTrack;
using System.Collections;
using System.Net.Sockets;
using System.Windows.Forms;
using Newtonsoft.Json;
using System.Collections.Generic;

public class ListViewColumnSorter : IComparer
{
    private int ColumnToSort;
    private SortOrder OrderOfSort;
    private CaseInsensitiveComparer ObjectCompare;

    public ListViewColumnSorter()
    {
        // Initialize the column to '3'
        ColumnToSort = 3;

        // Initialize the sort order to 'descending'
        OrderOfSort = SortOrder.Descending;

        // Initialize the CaseInsensitiveComparer object
        ObjectCompare = new CaseInsensitiveComparer();
    }

    public int Compare(object x, object y)
    {
        int compareResult;
        ListViewItem listviewX, listviewY;

        // Cast the objects to be compared to ListViewItem objects
        listviewX = (ListViewItem)x;
        listviewY = (ListViewItem)y;

        // Compare the two items
        compareResult = ObjectCompare.Compare(listviewX.SubItems[ColumnToSort].Text, listviewY.SubItems[ColumnToSort].Text);

        if (OrderOfSort == SortOrder.Ascending)
        {
            return compareResult;
        }
        else if (OrderOfSort == SortOrder.Descending)
        {
            // Negating reverses the order: comparing "b" with "a" gives a positive result, so this
            // returns a negative one and "b" sorts first.
            return (-compareResult);
        }
        else
        {
            // With SortOrder.None every pair counts as equal.
            return 0;
        }
    }

    public int SortColumn
    {
        set
        {
            ColumnToSort = value;
        }
        get
        {
            return ColumnToSort;
        }
    }

    public SortOrder Order
    {
        set
        {
            OrderOfSort = value;
        }
        get
        {
            return OrderOfSort;
        }
    }

}
