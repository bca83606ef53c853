using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

using Divelements.SandGrid;
using Divelements.SandGrid.Rendering;

namespace Vector.CANalyzer.ExtendedSandGrid
{
	public class GridComboBoxCell : GridExtendedCell
	{
		private bool mComboBoxButtonPressed = false;
		private bool mComboBoxButtonHot = false;
		private GridControlPopup mControlPopup = null;
		private bool mPopupClosed = true;

		private List<string> _Items = new List<string>();

		private enum DrawButtonState { ButtonNormal, ButtonPressed, ButtonHot };
		private DrawButtonState mCurrentDrawButtonState = DrawButtonState.ButtonNormal;
		private Rectangle mCurrentButtonRectangle = new System.Drawing.Rectangle();

		private bool mbHideSelection;

		public event EventHandler SelectedValueChanged;

		protected void FireSelectedValueChangedEvent(EventArgs eventArgs)
		{
			if (this.SelectedValueChanged != null)
			{
				this.SelectedValueChanged(this, eventArgs);
			}
		}

		private bool mDropDownList = true;

		public bool DropDownList
		{
			get { return this.mDropDownList; }
			set { this.mDropDownList = value; }
		}

		public GridComboBoxCell()
		{

		}

		public GridComboBoxCell(string text)
			: 
            base(text)
		{

		}

		public GridComboBoxCell(string text, Image image)
			: 
            base(text, image)
		{

		}

		public GridComboBoxCell(string text, Image image, System.Drawing.Font font)
			: 
            base(text, image, font)
		{

		}

		public List<string> Items
		{
			get { return this._Items; }
		}

		protected override void Draw(RenderingContext context, Font rowFont, bool rowSelected, TextFormattingInformation textFormat)
		{
			// Skip all drawing when the cell lies outside the clip region of this paint pass.
			if (this.mCellCore.CellInClipRectangle(this.Grid.SandGrid, context.Graphics, this.Bounds))
			{
				Rectangle rectButton = CalculateComboBoxButtonRectangle();
				Rectangle rectCellContent = this.ContentBounds;

				// Too small to hold the 17-pixel button: nothing is drawn, not even the text.
				if ((rectCellContent.Width < rectButton.Width) || (this.ContentBounds.Height < rectButton.Height))
				{
					return;
				}

				base.Draw(context, this.Font, rowSelected, textFormat);

				// Both the grid and the cell must be enabled for the live button; otherwise the
				// overlay goes on first and the disabled button is painted over it.
				if (this.Grid.SandGrid.Enabled && this.Enabled)
				{
					switch (mCurrentDrawButtonState)
					{
						case DrawButtonState.ButtonNormal:
							DrawComboBoxButtonNormal(rectButton, context.Graphics);
							break;
						case DrawButtonState.ButtonHot:
							DrawComboBoxButtonHot(rectButton, context.Graphics);
							break;
						case DrawButtonState.ButtonPressed:
							DrawComboBoxButtonPressed(rectButton, context.Graphics);
							break;
					}
				}
				else
				{
					this.mCellCore.DrawDisabledOverlayColor(context.Graphics);
					DrawComboBoxButtonDisabled(rectButton, context.Graphics);
				}
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			if ((e.Button == MouseButtons.Left) && (IsCellEditable))
			{
				// here it is very important, that "SuppressSingleClickEdit" gets set to 'true'
				// otherwise, we will get into an ugly endless loop trying to fire an edit event again,
				// because of the following code being executed in the GridRow/GridCell edit handlers
				if (this.mComboBoxButtonHot)
				{
					// Stays set across base.OnMouseDown so the core skips BeginEdit; it is cleared
					// again after the popup is created or removed.
					this.mCellCore.SuppressSingleClickEdit = true;
					// Check if the combobox-button was pressed (to close the popup again)

					if (this.mComboBoxButtonPressed == false)
					{
						// Each left click on the hot button toggles the pressed flag; the code
						// after the base call then opens or closes the popup to match it.
						this.mComboBoxButtonPressed = true;    // the combobox-button is now "pressed"
						RedrawOnlyIfReallyNeeded();
					}
					else
					{
						this.mComboBoxButtonPressed = false;    // the combobox-button is now released
						RedrawOnlyIfReallyNeeded();
					}
				}
			}


			// Call the base class mouse down to handle various tasks properly
			// it will fire the edit event which acutally displays the popup
			base.OnMouseDown(e);

			// Runs after the base call so the edit started by the base handler has already
			// happened when the popup is created or removed.
			if (IsCellEditable)
			{
				if (this.mComboBoxButtonPressed == true)
				{
					// if pressed, the control is created
					CreatePopupControl();
				}
				else
				{
					// otherwise, the popup-control was already active and has to be disposed
					KillPopupControl();
				}

				// reset the handling flag
				this.mCellCore.SuppressSingleClickEdit = false;
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			// Call the base class mouse move to handle various tasks
			base.OnMouseMove(e);

			// Check, if we are within the main grid, since we also get move events if the mouse is over a popup we created.
			if ((this.Grid.SandGrid != null) && (IsCellEditable))
			{
				// Cell Bounds
				Rectangle rectComboBoxButton = CalculateComboBoxButtonRectangle();

				// Check wether the mouse-cursor is in the button-range (hot) or not (pressed)
				// if the mouse is in region, but mComboBoxButtonHot is false, the drawing flag must be reset;
				if (rectComboBoxButton.Contains(e.Location) == true && this.mComboBoxButtonHot == false)
				{
					this.mComboBoxButtonHot = true;

					RedrawOnlyIfReallyNeeded();
				}

				// Check wether the mouse-cursor is in the button-range (hot) or not (pressed)
				// if the mouse is not in region, but mComboBoxButtonHot is true, the drawing flag must be reset;
				if (rectComboBoxButton.Contains(e.Location) == false && this.mComboBoxButtonHot == true)
				{
					this.mComboBoxButtonHot = false;

					RedrawOnlyIfReallyNeeded();
				}
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			// Call the base class mouse up to handle various tasks
			base.OnMouseUp(e);
		}

		protected override void OnEnter()
		{
			base.OnEnter();

			if (this.Grid != null)
			{
				// Subscribed on enter and removed on leave, so only the focused cell answers
				// BeforeEdit and KeyUp.
				this.Grid.SandGrid.KeyUp += new KeyEventHandler(SandGrid_KeyUp);
				this.Grid.SandGrid.BeforeEdit += new GridBeforeEditEventHandler(SandGrid_BeforeEdit);
			}
		}

		void SandGrid_BeforeEdit(object sender, GridBeforeEditEventArgs e)
		{
			// In drop-down-list mode the text editor is never opened; the value can only come from
			// the popup list.
			e.Cancel = this.DropDownList;
		}

		void SandGrid_KeyUp(object sender, KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Escape:
				case Keys.Enter:
					break;
			}
		}

		protected override void OnLeave()
		{
			base.OnLeave();

			// Leaving the cell always closes the popup and resets the button to unpressed.
			KillPopupControl();

			mComboBoxButtonPressed = false;
			mPopupClosed = true;

			RedrawOnlyIfReallyNeeded();

			if (this.Grid != null)
			{
				this.Grid.SandGrid.KeyUp -= new KeyEventHandler(SandGrid_KeyUp);
				this.Grid.SandGrid.BeforeEdit -= new GridBeforeEditEventHandler(SandGrid_BeforeEdit);
			}
		}

		protected override void OnHotChanged()
		{
			base.OnHotChanged();

			// When the pointer leaves the cell, no mouse move reaches it any more, so the hot flag
			// has to be cleared here.
			if ((this.Grid.SandGrid != null) && (!this.Hot))
			{
				if (this.mComboBoxButtonHot == true)
				{
					this.mComboBoxButtonHot = false;

					RedrawOnlyIfReallyNeeded();
				}
			}
		}

		void mControlPopup_VisibleChanged(object sender, EventArgs e)
		{
			if (this.mControlPopup != null)
			{
				if (this.mControlPopup.Visible == false)
				{
					// The popup hides itself on lost focus, parent resize or grid scroll; this
					// removes it and releases the button.
					KillPopupControl();

					this.mComboBoxButtonPressed = false;

					RedrawOnlyIfReallyNeeded();
				}
			}
		}

		void SandGrid_GotFocus(object sender, EventArgs e)
		{
			if (this.mControlPopup != null && this.mPopupClosed == false)
			{
                this.mControlPopup.ListBoxCtrl.Select();
                // Adds a further handler on every grid focus while the popup is open; each one
                // leads back to KillPopupControl, which runs only once.
                this.mControlPopup.VisibleChanged += new EventHandler(mControlPopup_VisibleChanged);
			}
		}

		void mListBox_KeyUp(object sender, KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Enter:
					ListBoxApply();
					break;
				case Keys.Escape:
					ListBoxCancel();
					break;
			}
		}

		void mListBox_MouseClick(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				ListBoxApply();
			}
		}

		private void ListBoxCancel()
		{
			KillPopupControl();

			//reset flag!
			this.mComboBoxButtonPressed = false;
		}

		private void ListBoxApply()
		{
			// Nothing happens if no item is selected, so the popup stays open.
			if (this.mControlPopup.ListBoxCtrl.SelectedIndex != -1)
			{
				string valueSelected = this.mControlPopup.ListBoxCtrl.SelectedItem.ToString();
				// The value is stored before the event fires, so handlers read the new value.
				base.SetValue(valueSelected);

				FireSelectedValueChangedEvent(new EventArgs());

				KillPopupControl();

				//reset flag!
				this.mComboBoxButtonPressed = false;
			}
		}

		private void CreatePopupControl()
		{
			// Only one popup per cell; a second call while one exists does nothing.
			if ((this.Grid != null) && (this.mControlPopup == null) && (this.AllowEditing) && (this.Grid.SandGrid.Enabled) && (this.Enabled) && (this.ParentColumn.AllowEditing))
			{
				Control frmGridParent = this.Grid.SandGrid.Parent != null ? this.Grid.SandGrid.Parent : this.Grid.SandGrid;

				// Position for the popup-control
				Point point = new Point(this.Bounds.X + 2, this.Bounds.Y + this.Bounds.Height);

				// Height defined by the number of elements in the list
				int popupHeight = 0;			// for adjustings we need the:
				// 4 * 14 = 56 pixels: if at least that much room is below, the list always opens
				// downward.
				int popupItemHeight = 4;			// + margin
				int popupMaximumItems = 8;			// + maximum-count
				int popupItemMargin = 1;			// + item-margin

				int popupItemCount;

				//	Fixup the location of the popUp
				Point ptscreenGridLocOffset = this.Grid.SandGrid.PointToGrid(point);

				// Moves the point by the difference between cell and grid coordinates. For
				// example, a point at (10, 40) that maps to (10, 60) becomes (10, 20).
				point.X -= ptscreenGridLocOffset.X - point.X;
				point.Y -= ptscreenGridLocOffset.Y - point.Y;

				// get the client rect in screen coords.
				Rectangle rectScreenParentClient = this.Grid.SandGrid.RectangleToScreen(frmGridParent.ClientRectangle);
				Point ptscreenGridLoc = this.Grid.SandGrid.PointToScreen(point);

				// order the heights for easier processing.
				int intHeightBelow = rectScreenParentClient.Bottom - ptscreenGridLoc.Y;
				// The room above the cell, not counting the height of the cell itself.
				int intHeightAbove = (ptscreenGridLoc.Y - rectScreenParentClient.Top) - this.Bounds.Height;


				// At most 8 rows are shown; longer lists scroll inside the popup.
				popupItemCount = (this._Items.Count <= popupMaximumItems) ? this._Items.Count : popupMaximumItems;

				// define the rect to be used.
				if (((popupItemHeight * 14) <= intHeightBelow) || (intHeightBelow >= intHeightAbove))
				{
				// present the list below the control.  - Popup-height is set by entry-count with maximum
					popupHeight = (popupItemCount * (13 + popupItemMargin)) <= intHeightBelow ? (popupItemCount * (13 + popupItemMargin)) : intHeightBelow - intHeightBelow % (13 + popupItemMargin);
				}
				else
				{
				// present the list above the control.  - Popup-height is set by entry-count with maximum
					popupHeight = (popupItemCount * (13 + popupItemMargin)) <= intHeightAbove ? (popupItemCount * (13 + popupItemMargin)) : intHeightAbove - intHeightAbove % (13 + popupItemMargin);

					// Moves the popup up so its bottom edge sits against the top of the cell.
					point.Y = point.Y - popupHeight - this.Bounds.Height + 2;
				}

				// Prevent from closing by to few pixels
				popupHeight = popupHeight < 13 + popupItemMargin ? 13 + popupItemMargin : popupHeight;

				Size size = new Size(this.Bounds.Width, popupHeight);

				// The list uses the cell font only when the column says so; otherwise it uses the
				// column font.
				Font popupFont = this.ParentColumn.UseCellFont ? this.Font : this.ParentColumn.Font;

				this.mControlPopup = new GridControlPopup(size, point, this.Items, this, popupFont);

				// Added to the grid's parent so it can draw outside the grid; KillPopupControl,
				// however, removes it from the grid's own Controls.
				frmGridParent.Controls.Add(mControlPopup);

				mControlPopup.Show();
				mControlPopup.BringToFront();

				mControlPopup.Select();
				mControlPopup.ListBoxCtrl.MouseClick += new MouseEventHandler(mListBox_MouseClick);
				mControlPopup.ListBoxCtrl.KeyUp += new KeyEventHandler(mListBox_KeyUp);
				this.Grid.SandGrid.GotFocus += new EventHandler(SandGrid_GotFocus);

				this.mPopupClosed = false;

				// Workaround for the SandGrid Lifetime-Hide-Selection-Problem
				mbHideSelection = this.Grid.SandGrid.HideSelection;
				// The previous value is stored and put back in KillPopupControl, so every create
				// must be matched by a kill.
				this.Grid.SandGrid.HideSelection = true;
			}
		}

		private void KillPopupControl()
		{
			// mPopupClosed guards against a second removal, because several paths (leave, cancel,
			// apply, hide) all lead here.
			if (this.mPopupClosed == false)
			{
				this.mPopupClosed = true;

				this.Grid.SandGrid.Controls.Remove(this.mControlPopup);
				this.Grid.SandGrid.GotFocus -= new EventHandler(SandGrid_GotFocus);
				mControlPopup.Dispose();
				mControlPopup = null;

				this.Grid.SandGrid.HideSelection = this.mbHideSelection;
			}
		}

		private Rectangle CalculateComboBoxButtonRectangle()
		{
			//Button-Rect
			return new Rectangle(this.Bounds.Location.X + this.Bounds.Size.Width - 17, this.Bounds.Location.Y, 17, this.Bounds.Size.Height);
		}

		private void DrawComboBoxButtonDisabled(Rectangle rect, Graphics graphics)
		{
			bool fallback = false;

			// Use the themed renderer only when visual styles are active and define this element;
			// otherwise draw the classic button.
			if (VisualStyleRenderer.IsSupported && Application.RenderWithVisualStyles)
			{
				if (VisualStyleRenderer.IsElementDefined(VisualStyleElement.ComboBox.DropDownButton.Disabled) == true)
				{
					// use elements-based-renderer
					ComboBoxRenderer.DrawDropDownButton(graphics, rect, ComboBoxState.Disabled);
				}
				else
				{
					fallback = true;
				}
			}
			else
			{
				fallback = true;
			}

			// use windows widget-toolkit renderer if windows xp styles are not supported
			if (fallback)
			{
				ControlPaint.DrawComboButton(graphics, rect, ButtonState.Inactive);
			}
		}

		private void DrawComboBoxButtonNormal(Rectangle rect, Graphics graphics)
		{
			bool fallback = false;

			if (VisualStyleRenderer.IsSupported && Application.RenderWithVisualStyles)
			{
				if (VisualStyleRenderer.IsElementDefined(VisualStyleElement.ComboBox.DropDownButton.Normal) == true)
				{
					// use elements-based-renderer
					ComboBoxRenderer.DrawDropDownButton(graphics, rect, ComboBoxState.Normal);
				}
				else
				{
					fallback = true;
				}
			}
			else
			{
				fallback = true;
			}

			// use windows widget-toolkit renderer if windows xp styles are not supported
			if (fallback)
			{
				ControlPaint.DrawComboButton(graphics, rect, ButtonState.Normal);
			}
		}

		private void DrawComboBoxButtonPressed(Rectangle rect, Graphics graphics)
		{
			bool fallback = false;

			if (VisualStyleRenderer.IsSupported && Application.RenderWithVisualStyles)
			{
				if (VisualStyleRenderer.IsElementDefined(VisualStyleElement.ComboBox.DropDownButton.Pressed) == true)
				{
					// use elements-based-renderer
					ComboBoxRenderer.DrawDropDownButton(graphics, rect, ComboBoxState.Pressed);
				}
				else
				{
					fallback = true;
				}
			}
			else
			{
				fallback = true;
			}

			// use windows widget-toolkit renderer if windows xp styles are not supported
			if (fallback)
			{
				ControlPaint.DrawComboButton(graphics, rect, ButtonState.Pushed);
			}
		}

		private void DrawComboBoxButtonHot(Rectangle rect, Graphics graphics)
		{
			bool fallback = false;

			if (VisualStyleRenderer.IsSupported && Application.RenderWithVisualStyles)
			{
				if (VisualStyleRenderer.IsElementDefined(VisualStyleElement.ComboBox.DropDownButton.Hot) == true)
				{
					// use elements-based-renderer
					ComboBoxRenderer.DrawDropDownButton(graphics, rect, ComboBoxState.Hot);
				}
				else
				{
					fallback = true;
				}
			}
			else
			{
				fallback = true;
			}

			// use windows widget-toolkit renderer if windows xp styles are not supported
			if (fallback)
			{
				// The classic renderer has no hot look, so the hot state draws the same as the
				// normal one.
				ControlPaint.DrawComboButton(graphics, rect, ButtonState.Normal);
			}
		}

		private bool RedrawOnlyIfReallyNeeded()
		{
			// prepare values
			Rectangle rectButton = CalculateComboBoxButtonRectangle();
			DrawButtonState currentState = DrawButtonState.ButtonNormal;

			// Pressed wins over hot, so an open popup always shows a pressed button.
			if (this.mComboBoxButtonHot == true)
			{
				if (this.mComboBoxButtonPressed == true)
				{
					currentState = DrawButtonState.ButtonPressed;
				}
				else
				{
					currentState = DrawButtonState.ButtonHot;
				}
			}
			else
			{
				if (this.mComboBoxButtonPressed == true)
				{
					currentState = DrawButtonState.ButtonPressed;
				}
				else
				{
					currentState = DrawButtonState.ButtonNormal;
				}
			}

			if (this.Grid != null)
			{
				// Repaints only when the state or the button position has changed since the last
				// call; returns whether a repaint was requested.
				if ((this.mCurrentDrawButtonState != currentState) || (this.mCurrentButtonRectangle != rectButton))
				{
					this.mCurrentDrawButtonState = currentState;
					this.mCurrentButtonRectangle = rectButton;
					this.RedrawNeeded();

					return true;
				}
			}

			return false;
		}
	}
}
