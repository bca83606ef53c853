using System;
using System.Drawing;
using System.Windows.Forms;

using Divelements.SandGrid;
using Divelements.SandGrid.Rendering;

namespace Vector.CANalyzer.ExtendedSandGrid
{
	/// <summary>
	/// This cell type provides a TrackBar control for doing range checks
	/// </summary>
	public class GridTrackBarCell : GridExtendedCell
	{
		#region Definition of Events

		/// Event will be fired after a committing of the changes in the Trackbar by MouseUp events
		public event System.EventHandler ValueChanged;

		/// Event will be fired each time the MouseMoves and changes the value
		public event ValueChangingHandler ValueChanging;

		#endregion

		#region Definition of Members

		/// <summary>
		/// Integer saves for the real value of the grid cell 
		/// </summary>
		int mnValue;

	    /// <summary>
		/// Integer stores the minimum value of the trackbar control
		/// </summary>
		int mnMinimum;

	    /// <summary>
		/// Integer stores the maximum value of the trackbar control
		/// </summary>
	    int mnMaximum;

		/// <summary>
		/// Integer stores the current position
		/// </summary>
	    int mnCurrentPosition;

		/// <summary>
		/// Boolean for switching the tracking tootip on or off
		/// </summary>
	    bool mbTrackingTooltip;

		/// <summary>
		/// Boolean determines if the thumb has to be hot drawn or not
		/// </summary>
	    bool mbHotDrawing;

		/// <summary>
		/// stores the instance of an tooltip
		/// </summary>
	    ToolTip mTooltip;

		#endregion

		#region Properties

		#region Value

		/// <summary>
		/// Get or Set the value for the trackbar
		/// </summary>
		public int Value
		{
			get
			{
			    return mnValue;
			}
            set
            {
                mnValue = value;
                // Clamp to the range: the maximum is applied first, then the minimum. With minimum
                // 0 and maximum 100, a value of 150 becomes 100 and -5 becomes 0.
                mnValue = (mnValue > mnMaximum) ? mnMaximum : mnValue;
                mnValue = (mnValue < mnMinimum) ? mnMinimum : mnValue;
                // The thumb position is synced to the committed value so that a later drag or
                // click starts from it.
                mnCurrentPosition = mnValue;
                // The cell text always mirrors the clamped value, so GetValueCore parses this
                // string back to the same integer.
                Text = mnValue.ToString();
                RedrawNeeded();
            }
		}

		#endregion

		#region Minimum

		/// <summary>
		/// Get or Set the minimum value
		/// </summary>
		public int Minimum
		{
			get
			{
				return mnMinimum;
			}
			set
			{
				mnMinimum = value;
				// Keeps minimum strictly below maximum, so AllTicks is never zero and the thumb
				// division cannot divide by zero. Setting minimum 100 while maximum is 100 stores
				// 99. The current value is not re-clamped here.
				mnMinimum = (mnMinimum >= mnMaximum) ? mnMaximum-1 : mnMinimum;
			}
		}

		#endregion

		#region Maximum

		/// <summary>
		/// Get or Set the maximum value
		/// </summary>
		public int Maximum
		{
			get
			{
				return mnMaximum;
			}
			set
			{
				mnMaximum = value;
				// Keeps maximum strictly above minimum. Setting maximum 5 while minimum is 10
				// stores 11. The current value is not re-clamped here.
				mnMaximum = (mnMaximum <= mnMinimum) ? mnMinimum+1 : mnMaximum;
			}
		}

		#endregion

		#region TrackingTooltip

		/// <summary>
		/// Get or Set the boolean for switching the TrackingTooltip
		/// </summary>
		public bool TrackingTooltip
		{
			get
			{
				return mbTrackingTooltip;
			}
			set
			{
				mbTrackingTooltip = value;
			}
		}
		#endregion

		#region AllTicks

		/// <summary>
		/// returns the amount of all ticks
		/// </summary>
		int AllTicks
		{
			get
			{
				// The span of the range, always at least 1 while the Minimum and Maximum setters
				// hold. With 0..100 this gives 100.
				return mnMaximum - mnMinimum;
			}
		}

		#endregion

		#region AbsoluteTickPos

	    /// <summary>
		/// returns the absolute thumbposition without shifting
		/// </summary>
	    int AbsoluteTickPos
	    {
	        get
	        {
	            // The thumb position relative to the minimum. With range 20..80 and position 50,
	            // this gives 30.
	            return mnCurrentPosition - mnMinimum;
            }
        }

		#endregion

        #region ThumbWidth

        /// <summary>
        /// The width of the thumb
        /// </summary>
        int ThumbWidth
        {
            get
            {
                return 8;
            }
        }

        #endregion

        #region ThumbHeightMax

        /// <summary>
        /// The Maximum Height of the drawn Thumb
        /// </summary>
        int ThumbMaxHeight
        {
            get
            {
                return 16;
            }
        }

        #endregion

		#region RectangleTrackBar

		/// <summary>
		/// Getter for the Rectangle of the TrackBar itself
		/// </summary>
		Rectangle RectangleTrackBar
		{
			get
			{
				// get the location of the content
                Point contentLocation = ContentBounds.Location;

				// just substract some pixels, because the border will painted on the outer edge
                return new Rectangle(contentLocation.X + 1, contentLocation.Y + 1, Bounds.Width - 3, Bounds.Height - 3);
			}
		}

		#endregion

		#region RectangleThumb

		/// <summary>
		/// Getter for the Rectangle of the Thumb
		/// </summary>
		Rectangle RectangleThumb
		{
			get
			{
				// get the track rectangle itself
				Rectangle rectTrackTemp = RectangleTrackBar;
				// build the rectangle thumb based on the size and position from the track bar rectangle itself
				Rectangle rectThumb = rectTrackTemp;

			    // The fraction of the range covered by the thumb position. With range 0..100 and
			    // position 25, this gives 0.25.
			    double dPercent = (double)(mnCurrentPosition - mnMinimum) / AllTicks;

                // The left edge of the thumb inside the track. A 200 px wide track at X = 10 with
                // a fraction of 0.25 gives X = 60.
                double dX = rectTrackTemp.Location.X + (rectTrackTemp.Width * dPercent);

				// check if the thumb location will overlap the visible area of the control
                dX = dX > rectThumb.Location.X + rectTrackTemp.Width - ThumbWidth ? rectThumb.Location.X + rectTrackTemp.Width - ThumbWidth : dX;

				// Updates Location.X and Height with the new values
                rectThumb.Location = new Point((int)dX, rectTrackTemp.Y);
                // The thumb keeps a fixed 8 px width. Only its height follows the track, up to
                // ThumbMaxHeight.
                rectThumb.Width = ThumbWidth;

                // check if the height of the thumb is bigger as allowed, so it has to be reduced
                if (rectThumb.Height > ThumbMaxHeight)
                {
                    // move the rect a litle bit to the center
                    rectThumb.Offset(0, rectTrackTemp.Height / 2 - ThumbMaxHeight / 2);
                    // Set the height to the maximum
                    rectThumb.Height = ThumbMaxHeight;
                }

				// A track taller than 16 px gets a vertically centred 16 px thumb. Otherwise the
				// thumb fills the track height.
				return rectThumb;
			}
		}

		#endregion

		#endregion

		#region Constructors

		/// <summary>
		/// Constructs a new GridTrackBarCell
		/// </summary>
		public GridTrackBarCell()
		{
			// The default range is 0..100.
			InitCell(0, 0, 100);
		}

		/// <summary>
		/// Constructs a new GridTrackBarCell
		/// </summary>
        /// <param name="value">Sets the value of the trackbar</param>
		public GridTrackBarCell(int value)
		{
			InitCell(value, 0, 100);
		}

		/// <summary>
		/// Constructs a new GridTrackBarCell
		/// </summary>
        /// <param name="value">Sets the value of the trackbar</param>
        /// <param name="minimum">Sets the minimum value of the trackbar</param>
        /// <param name="maximum">Sets the maximum value of the trackbar</param>
		public GridTrackBarCell(int value, int minimum, int maximum)
		{
			InitCell(value, minimum, maximum);
		}

		#endregion

        #region private Functions

        //-------------------------------------------------------
        private void SandGrid_BeforeEdit(object sender, GridBeforeEditEventArgs e)
        {
            // Cancels the grid's own editor for this cell only, so a mouse drag is not turned into
            // a text edit.
            if (e.Column == ParentColumn && e.Row == ParentRow)
            {
                e.Cancel = true;
            }
        }
        //-------------------------------------------------------
        void InitCell(int value, int minimum, int maximum)
		{
			mnMinimum = minimum;
			mnMaximum = maximum;
			// The minimum and maximum are assigned directly, bypassing their setters, so Value can
			// clamp against them. With minimum >= maximum the range invariant is not enforced
			// here.
			Value = value;
			mnCurrentPosition = Value;
			mbTrackingTooltip = false;
		    mbHotDrawing = false;
		    mTooltip = new ToolTip();
		}
        //-------------------------------------------------------
        void CalcTrackPos(Point pntMouseGlobal)
        {
            // Works in screen coordinates, so the cursor position passed in is compared against
            // the on-screen bounds of the content.
            Rectangle rectControlGlobal = Grid.SandGrid.RectangleToScreen(ContentBounds);

            // decrease the width of the control rectangle by one, because the DrawBorder3D will paint the border from
            // the control area (the Min(x).Max(x)). otherwise the thumb couldn't reach the last ticks
            rectControlGlobal.Width -= 1;

            // step one: get first the value in percent
            double dPercent = pntMouseGlobal.X - rectControlGlobal.X;
            // The fraction of the width left of the cursor. It can fall outside 0..1 when the
            // cursor is outside the cell, and the clamp below handles that.
            dPercent /= rectControlGlobal.Width;

            // step two: convert this to the ticks
            mnCurrentPosition = (int)(dPercent * AllTicks + 0.5);

            // step three: do the calc for the shifted position. This will shift the ticks from 0-(min-max) to mnMin-mnMax
            mnCurrentPosition += mnMinimum;

            // step four: just recheck the position and clip it between mnMin and mnMax, to avoid that the tick position exceed the limit
            // this usually can happen if the users place the mouse cursor in the middle of the window and then move it above, below or
            // on the left or right side of the window
            mnCurrentPosition = mnCurrentPosition < mnMinimum ? mnMinimum : mnCurrentPosition;
            // Example: with range 0..10, a 101 px wide control, and the cursor 55 px in, the
            // fraction is 0.55 and +0.5 rounding gives tick 6.
            mnCurrentPosition = mnCurrentPosition > mnMaximum ? mnMaximum : mnCurrentPosition;
        }
        //-------------------------------------------------------

        #endregion

		#region Overrides

		#region OnMouseDown

		/// <summary>
		/// Capture the mouse and move the thumb towards the clicked position
		/// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            // check if the control is enable and the left mouse button has pressed
            if (e.Button == MouseButtons.Left && IsCellEditable)
            {
                // get the left bottom point of the cell
                Point pntControlClient = new Point(Bounds.X, Bounds.Y + Bounds.Height);
                // convert it in grid coordinated and get back the delta
                Point pntControlGrid = Grid.SandGrid.PointToGrid(pntControlClient);

                // Shifts the cell's bottom-left point by the client-to-grid delta in the opposite
                // direction, giving the cell's bottom-left point in client coordinates for the
                // cursor clip.
                pntControlClient.X = pntControlClient.X - (pntControlGrid.X - pntControlClient.X);
                pntControlClient.Y = pntControlClient.Y - (pntControlGrid.Y - pntControlClient.Y);

                // Activate the Capture mode, this prevents that the GridSandGrid get focus after a mouseclick
                Grid.SandGrid.Capture = true;

                // Build the rectangle in client coordinates of the controlpoint with the size of the cell
                Rectangle rectControlClient = new Rectangle(pntControlClient.X, pntControlClient.Y - Bounds.Height, Bounds.Width, Bounds.Height);

                // Constrain the cursor to the stored rectangle
                Cursor.Clip = Grid.SandGrid.RectangleToScreen(rectControlClient);

                // stores the position in grid coordinates
                Point mousePntGrid = Grid.SandGrid.PointToGrid(Grid.SandGrid.PointToClient(Cursor.Position));

                // get the thumbrectangle
                Rectangle rectThumb = RectangleThumb;

                // check if the tumb have been clicked
                if (rectThumb.Contains(mousePntGrid))
                {
					// Go back to normal mode if necessary
                    mbHotDrawing = false;

                    // Redraw cell
                    RedrawNeeded();

                    // nothing else to do
                    return;
                }

                // determine how many ticks we will shift when user click beside the thumb
                int tickToShift = AllTicks / 15;

                // the tickToShift can never have the value zero, because this is the thumb it self (easy calculation you know. (-; )
                tickToShift = tickToShift == 0 ? 1 : tickToShift;

                // A click beside the thumb pages by one fifteenth of the range, at least 1 tick,
                // toward the click, clamped to the range. With 0..100 this is 6 ticks. The value
                // is only committed on mouse up.
                if (mousePntGrid.X < rectThumb.Left)
                {
                    mnCurrentPosition = (mnCurrentPosition - tickToShift) < mnMinimum ? mnMinimum : (mnCurrentPosition - tickToShift);
                }
                else if (mousePntGrid.X > rectThumb.Right)
                {
                    mnCurrentPosition = (mnCurrentPosition + tickToShift) > mnMaximum ? mnMaximum : (mnCurrentPosition + tickToShift);
                }

                // No value event fires here. ValueChanged only follows the commit in OnMouseUp.
                RedrawNeeded();
            }
        }

		#endregion

		#region OnMouseMove

		/// <summary>
		/// Calc the new position of the TrackBar and store the new value
		/// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            // after reacting of the mouse move the cell has to be focused (when in not focused mode)
            // but first the enable flag will be checked, this increase the performance when using a bunch
            // of cells in the grid and check again for the enabling of this cell. When this cell is disabled
            // then the result of the condition check is always false.
            if (IsCellEditable)
            {
                // Dragging only acts once this cell is both selected and the grid's focused
                // element. Otherwise the move only updates the hot-thumb state.
                if (Selected && (Grid.SandGrid.FocusedElement == this))
                {
                    // check if the left button are pressed. this is necessary because when the mouse button goes
                    // up then it will trigger the mouse move event indirectly because the capture mode of the sandgrid
                    if (e.Button == MouseButtons.Left)
                    {
                        // save the old position
                        int nOldPosition = mnCurrentPosition;

                        // Calculate the new position
                        CalcTrackPos(Grid.SandGrid.PointToGrid(Cursor.Position));

                        // Go back to normal mode if necessary
                        mbHotDrawing = false;

                        // ValueChanging fires only when the tick actually changes, not on every
                        // mouse move.
                        if (nOldPosition != mnCurrentPosition)
                        {
                            // Redraw Cell
                            RedrawNeeded();

                            // Fire event to notify of new value
                            FireEventValueChanging();
                        }

                        if (mbTrackingTooltip)
                        {
							// create new tooltip if necessary
							if (mTooltip.GetToolTip(Grid.SandGrid) == null)
							{
								// Registers the grid with the tooltip once, so that Show has a
								// control to attach to.
								mTooltip.SetToolTip(Grid.SandGrid, string.Empty);
							}

							mTooltip.Active = true;

                            Point pntToolTip = Cursor.Position;
                            // The tooltip is placed below the cursor, about 0.8 of the cursor
                            // height down, so the cursor does not cover it.
                            pntToolTip.Offset(0, (int)(Cursor.Current.Size.Height / 1.25));
							mTooltip.Show(mnCurrentPosition.ToString(), Grid.SandGrid, Grid.SandGrid.PointToClient(pntToolTip));
                        }
                    }
                }
                else
                {
                    // the cell is unfocused. Check whether we want the hot drawing of the thumb.
                    Point mousePntGrid = Grid.SandGrid.PointToGrid(Grid.SandGrid.PointToClient(Cursor.Position));
                    Rectangle thumb = RectangleThumb;
                    if (thumb.Contains(mousePntGrid))
                    {
                        if (!mbHotDrawing)
                        {
                            mbHotDrawing = true;
                            RedrawNeeded();
                        }
                    }
                    else if (mbHotDrawing)
                    {
                        // Hot drawing is cleared and the cell redrawn only on a state change,
                        // which avoids repainting on every move.
                        mbHotDrawing = false;
                        RedrawNeeded();
                    }

                }
            }
        }

		#endregion

		#region OnMouseLeave

		/// <summary>
		/// Redraw as necessary to get rid of hot drawing
		/// </summary>
        protected override void OnMouseLeave()
        {
            base.OnMouseLeave();

            if (mbHotDrawing)
            {
                // Hot drawing is only cleared for editable cells, so a cell that became
                // non-editable while hot keeps the hot flag.
                if (IsCellEditable)
                {
                    mbHotDrawing = false;
                    RedrawNeeded();
                }
            }
        }

		#endregion

		#region OnMouseUp

		/// <summary>
		/// Releases the captured mouse
		/// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Capture and the cursor clip are released here, undoing what OnMouseDown set for
            // editable cells.
            base.OnMouseUp(e);

            // when the cell is enabled...
            if (IsCellEditable)
            {
                // release the captured mouse
                Grid.SandGrid.Capture = false;

                // release the bounding rect of the cursor
                Cursor.Clip = new Rectangle();

                // save the last value in a tempvariable
                int nLastValue = Value;

				// save the new value from mouseposition in mnValue
				this.Value = mnCurrentPosition;

				// release the tooltip if necessary
				this.mTooltip.Active = false;

				// get informed if the value has changed by comparing the values,
				// if yes fire the value changed event
                if (nLastValue != Value && e.Button == MouseButtons.Left)
				{
					//  Notify
					this.FireEventValueChanged();
				}
			}
		}

		#endregion

		#region OnEnter

        protected override void OnEnter()
        {
            base.OnEnter();
            // BeforeEdit is hooked only while the cell is entered. OnLeave must remove it again,
            // or the handler would stay attached to the grid.
            this.Grid.SandGrid.BeforeEdit += new GridBeforeEditEventHandler(SandGrid_BeforeEdit);
        }

		#endregion

		#region OnLeave

		protected override void OnLeave()
        {
            base.OnLeave();
            this.Grid.SandGrid.BeforeEdit -= new GridBeforeEditEventHandler(SandGrid_BeforeEdit);
		}

		#endregion

		#region GetValueCore

		/// <summary>
		/// Parse the cell value for this object as integer
		/// </summary>
		protected override object GetValueCore()
		{
			// Convert.ToInt32 throws if the underlying value is not a number string. An empty
			// string is one such case.
			return System.Convert.ToInt32(base.GetValueCore());
		}

		#endregion

		#endregion

		#region Event Functions

		/// <summary>
		/// Raise ValueChanged event after setting the new value
		/// </summary>
		void FireEventValueChanged()
		{
			if (this.ValueChanged != null)
			{
				// Raised only after a committed change in OnMouseUp, never while dragging.
				this.ValueChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Called when the track bar value is changing
		/// </summary>
		void FireEventValueChanging()
		{
			if (this.ValueChanging!=null)
			{
				// Reports the uncommitted drag position. Value still holds the old number at this
				// point.
				this.ValueChanging(this, new ValueChangingArgs(this.mnCurrentPosition));
			}
		}

		#endregion

		#region drawing stuff

		// This does all the drawing for a cell.

		protected override void Draw(RenderingContext context, System.Drawing.Font rowFont, bool rowSelected, TextFormattingInformation textFormat)
		{
			// Drawing is skipped entirely for cells outside the clip rectangle.
			if (this.mCellCore.CellInClipRectangle(this.Grid.SandGrid, context.Graphics, this.Bounds))
			{
				// skip drawing when the content area is too small for the track bar
				if (ContentBounds.Width <= ThumbWidth || ContentBounds.Height <= 5)
				{
					// A content area no wider than the thumb or no taller than 5 px is left
					// undrawn, background included.
					return;
				}

				// draw the cell background
				mCellCore.DrawBackground(context.Graphics, BackColor);

				// holds the TrackBar Content
				Rectangle rectTrack = RectangleTrackBar;

				// holds the Track Name itself (this is the thumb)
				Rectangle rectThumb = RectangleThumb;

                // The box in the track is odd. It is aligned to the track base and at the center height
                // of the track, spanning the track width minus three pixels on each side
                Rectangle rectBox = new Rectangle(rectTrack.Location.X + 3, rectTrack.Location.Y + (rectTrack.Height / 2), rectTrack.Width - 6, 2);

				// draw border for the total trakbar (ontrol like)
				System.Windows.Forms.ControlPaint.DrawBorder3D(context.Graphics, rectTrack, System.Windows.Forms.Border3DStyle.Flat);

				// notice if the sankgrid cell has selected items
				bool bCheckGridSelected = mCellCore.DrawSelectionIfNecessary(context, rowSelected);

				// draw track bar box
				System.Windows.Forms.ControlPaint.DrawBorder3D(context.Graphics, rectBox, System.Windows.Forms.Border3DStyle.SunkenOuter);

				// draw thumb (like)
				// Check if the cell is enabled
				if (this.Grid.SandGrid.Enabled && Enabled)
				{
					// check if themes are supported
					if (TrackBarRenderer.IsSupported)
					{
						// check if hot draw via mouseover (focused state) or by click for drawing the focus border around the thumb
						if (this.mbHotDrawing || bCheckGridSelected)
						{
							// check if mouse button not pressed
                            if (Control.MouseButtons != MouseButtons.Left && IsCellEditable)
							{
								// The hot thumb appears only while no left button is held, so a
								// drag that leaves the window does not leave a highlighted thumb.
								TrackBarRenderer.DrawHorizontalThumb(context.Graphics, rectThumb, System.Windows.Forms.VisualStyles.TrackBarThumbState.Hot);
                            }
							// if mousebutton pressed then set to normal drawing
                            // so the cell stays with no focus border around the thumb, after clicking into the grid and move the
                            // mouse above, under, below or on the left, or right side of the application
							else
							{
								TrackBarRenderer.DrawHorizontalThumb(context.Graphics, rectThumb, System.Windows.Forms.VisualStyles.TrackBarThumbState.Normal);
							}
						}
                        else
                        {
                            TrackBarRenderer.DrawHorizontalThumb(context.Graphics, rectThumb, System.Windows.Forms.VisualStyles.TrackBarThumbState.Normal);
                        }
					}
					else
					{
						// show it like a plain button
						System.Windows.Forms.ControlPaint.DrawButton(context.Graphics, rectThumb, System.Windows.Forms.ButtonState.Normal);
					}
				}
				// draw it as disbled items
				else
				{
					// draw disabled coloring via default cell type
					mCellCore.DrawDisabledOverlayColor(context.Graphics);

                    // Visual styles can be unavailable, in which case the thumb falls back to a
                    // plain inactive button.
                    if (TrackBarRenderer.IsSupported)
					{
						TrackBarRenderer.DrawHorizontalThumb(context.Graphics, rectThumb, System.Windows.Forms.VisualStyles.TrackBarThumbState.Disabled);
                    }
					// not supported (older OS or in ini-file manipulated manifest)
					else
					{
						System.Windows.Forms.ControlPaint.DrawButton(context.Graphics, rectThumb, System.Windows.Forms.ButtonState.Inactive);
					}
				}
			}
		}

		#endregion
	}
}
