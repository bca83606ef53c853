/*
 * Shows a list of strings as a drop-down next to a grid cell: the constructor fills a ListBox with
 * the items, preselects the cell's current text and keeps the popup hidden until its owner shows
 * it. It hides itself when the list loses focus, when the grid's parent is resized or when an
 * ExtendedSandGrid scrolls. GridComboBoxCell reacts to the popup becoming invisible by removing
 * and disposing it, and Dispose then detaches the resize and scroll handlers.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace Vector.CANalyzer.ExtendedSandGrid
{
	class GridControlPopup : ContainerControl
	{
		private ListBox mListBox;
		private Divelements.SandGrid.SandGridBase mSandGrid;

		public ListBox ListBoxCtrl { get { return mListBox; } }

		public GridControlPopup(Size size, Point location, List<string> items, GridComboBoxCell cell, System.Drawing.Font font)
		{
			this.mListBox = new ListBox();
			// With integral height off, the list fills exactly the height the cell computed
			// instead of snapping to whole rows.
			this.mListBox.IntegralHeight = false;
			this.mListBox.BorderStyle = BorderStyle.FixedSingle;
			this.mListBox.Dock = DockStyle.Fill;
			this.mListBox.Font = font;
			this.mListBox.LostFocus += new EventHandler(mListBox_LostFocus);

			this.Controls.Clear();
			this.Controls.Add(this.mListBox);

			this.mListBox.Items.Clear();
			foreach (string item in items)
			{
				this.mListBox.Items.Add(item);
			}

			// Highlights the entry whose text equals the cell's current text.
			this.mListBox.SelectedItem = cell.Text;

			this.Location = location;
			this.Size = size;

			// Hidden until the owning cell adds it to a parent and calls Show.
			this.Visible = false;

			// Kept so that Dispose unsubscribes from the same grid, and its parent, that the
			// constructor subscribed to.
			this.mSandGrid = cell.Grid.SandGrid;
			if (cell.Grid.SandGrid.Parent != null)
			{
				cell.Grid.SandGrid.Parent.Resize += new EventHandler(Parent_Resize);
			}
			if (cell.Grid.SandGrid is ExtendedSandGrid)
			{
				(cell.Grid.SandGrid as ExtendedSandGrid).GridScrolling += new GridScrollingHandler(GridControlPopup_GridScroll);
			}
			
		}

		protected override void Dispose(bool disposing)
		{
			// The handlers on the grid's parent and on the grid go with the popup, so that they
			// do not keep a disposed popup alive.
			if (disposing)
			{
				if (this.mSandGrid.Parent != null)
				{
					this.mSandGrid.Parent.Resize -= new EventHandler(Parent_Resize);
				}
				if (this.mSandGrid is ExtendedSandGrid)
				{
					(this.mSandGrid as ExtendedSandGrid).GridScrolling -= new GridScrollingHandler(GridControlPopup_GridScroll);
				}
			}
			base.Dispose(disposing);
		}

		void mListBox_LostFocus(object sender, EventArgs e)
		{
			this.Visible = false;
		}

		void Parent_Resize(object sender, EventArgs e)
		{
			this.Visible = false;
		}

		void GridControlPopup_GridScroll(object sender, GridScrollArgs e)
		{
			this.Visible = false;
		}
	}
}
