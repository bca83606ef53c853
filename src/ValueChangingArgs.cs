/*
 * Event data carrying one integer value, fixed at construction and exposed through a read-only
 * property.
 */
using System;

namespace Vector.CANalyzer.ExtendedSandGrid
{
    public class ValueChangingArgs : EventArgs
    {
        private int _Value;
        public int Value
        {
            get 
            {
                return this._Value;
            }
        }

        public ValueChangingArgs(int value) : base()
        {
            this._Value = value;
        }
    }
}
