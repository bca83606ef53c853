/*
 * Defines a grid column whose cells are GridAutoCompleteCell objects and whose editor type is
 * GridAutoCompleteTextBoxEditor. Every constructor goes through InitColumn, so each column owns
 * its own string list for auto-completion, which is exposed for callers to fill.
 */
using Divelements.SandGrid;

using System.Windows.Forms;

namespace Vector.CANalyzer.ExtendedSandGrid
{
    public class GridAutoCompleteColumn : GridExtendedColumn
    {
        #region constructors
        public GridAutoCompleteColumn()
            : base()
        {
            this.InitColumn();
        }

        public GridAutoCompleteColumn(string text)
            : base(text)
        {
            this.InitColumn();
        }

        public GridAutoCompleteColumn(string text, int width)
            : base(text, width)
        {
            this.InitColumn();
        }
        #endregion


        #region Properties
        /// <summary>
        /// Created once per column in InitColumn and never replaced, because the property has only
        /// a getter; callers add entries to this same instance.
        /// </summary>
        private AutoCompleteStringCollection _AutoCompleteStrings;
        public AutoCompleteStringCollection AutoCompleteStrings
        {
            get
            {
                return this._AutoCompleteStrings;
            }
        }
        #endregion

        private void InitColumn()
        {
            this._AutoCompleteStrings = new AutoCompleteStringCollection();
            base.EditorType = typeof(GridAutoCompleteTextBoxEditor);
        }


        public override GridCell CreateCell()
        {
            return new GridAutoCompleteCell();
        }
    }
}
