/*
 * Event data for a grid scroll, holding the orientation and the ScrollProperties given at
 * construction; both are readable but never replaced, because the class exposes only getters.
 */
using System;
using System.Windows.Forms;

namespace Vector.CANalyzer.ExtendedSandGrid
{
    public class GridScrollArgs : EventArgs
    {
        private ScrollOrientation mScrollOrientation;
        public ScrollOrientation ScrollOrientation
        {
            get
            {
                return this.mScrollOrientation;
            }
        }


        private ScrollProperties mScrollProperties;
        public ScrollProperties ScrollProperties
        {
            get
            {
                return this.mScrollProperties;
            }
        }


        public GridScrollArgs(ScrollOrientation orientation, ScrollProperties properties)
            : base()
        {
            this.mScrollOrientation = orientation;
            // The properties object is stored as passed, so a null argument yields a null
            // ScrollProperties.
            this.mScrollProperties = properties;
        }
    }
}
