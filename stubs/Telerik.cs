// Stand-in for Telerik UI for WinForms, which the package registry does not serve. It holds only the
// types and members that dummyReader uses, built on the Windows Forms controls Mono has.
using System.Windows.Forms;
using Telerik.WinControls.Data;

namespace Telerik.WinControls.UI
{
    /// <summary>Tabbed pages.</summary>
    public class RadPageView : TabControl
    {
    }

    public class RadPageViewPage : TabPage
    {
    }

    public class RadButton : Button
    {
    }

    public class RadGroupBox : GroupBox
    {
    }

    /// <summary>A grid whose Rows hold only the rows the user entered.</summary>
    public class RadGridView : DataGridView
    {
        public new GridViewRowCollection Rows
        {
            get { return new GridViewRowCollection(this); }
        }
    }
}

namespace Telerik.WinControls.Data
{
    public class GridViewRowCollection
    {
        private readonly DataGridView grid;

        public GridViewRowCollection(DataGridView grid)
        {
            this.grid = grid;
        }

        /// <summary>The entered rows, without the empty line for a new row.</summary>
        public int Count
        {
            get { return this.grid.Rows.Count - (this.grid.NewRowIndex >= 0 ? 1 : 0); }
        }

        public DataGridViewRow this[int index]
        {
            get { return this.grid.Rows[index]; }
        }

        public DataGridViewRow AddNew()
        {
            return this.grid.Rows[this.grid.Rows.Add()];
        }
    }
}
