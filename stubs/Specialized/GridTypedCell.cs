// Stand-in for the commercial grid control, written from what src/ calls.
using System;

namespace Divelements.SandGrid.Specialized
{
    /// <summary>
    /// A cell that holds a value of type T, is set from any value that converts to T and shows it
    /// as text.
    /// </summary>
    public abstract class GridTypedCell<T> : GridCell
    {
        private T mValue;

        protected GridTypedCell(T value)
        {
            mValue = value;
        }

        protected internal override object GetValueCore()
        {
            return mValue;
        }

        protected internal override void SetValueCore(object value)
        {
            mValue = (T)Convert.ChangeType(value, typeof(T));
        }
    }
}
