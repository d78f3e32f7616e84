/*
 * Builds the add-subjects dialog on the base multi-variable value dialog. It passes the base the
 * independent variables and an empty list of preset values. It then appends a row for the number
 * of subjects and, only when asked, a row with the draw-template-shapes check box. The two
 * properties read back the chosen count and the check-box state.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Melbelor.ZAF.Text;
using Melbelor.ZAF.VariableList.Service.DataClasses;
using Melbelor.ZAF.VariableList.UI;

namespace Melbelor.ZAF.Base.UI
{
    /// <summary>
    /// Dialog to add subjects: their number, their independent variable values and whether to draw template shapes.
    /// </summary>
    public class NZCBaseUIDlgAddSubjects : NZCVlstUIDlgSelectValuesForMultipleVariables
    {
        #region Private Fields

        private readonly NumericUpDown m_nudNrOfSubjects = new NumericUpDown { Name = "nudNrOfSubjects", Minimum = 1, Maximum = 1000 };
        private readonly CheckBox m_chkDrawTemplateShapes = new CheckBox { Name = "chkDrawTemplateShapes", Text = NZCTxtStrings.DrawTemplateShapes, AutoSize = true };

        #endregion

        #region Constructors

        /// <summary>
        /// Create the dialog for the independent variables.
        /// </summary>
        public NZCBaseUIDlgAddSubjects(IEnumerable<NZCVlstSVariable1> ivVariables, bool bShowDrawTemplateShapesCheckBox, bool bDrawTemplateShapes)
            : base(ivVariables, new List<Tuple<long, string>>())
        {
            Text = NZCTxtStrings.AddSubjects;
            AddRow(NZCTxtStrings.NrOfSubjects, m_nudNrOfSubjects);

            // The check box takes the caller's default even when its row is not added, so
            // IsDrawTemplateShapesCheckBoxChecked then returns bDrawTemplateShapes unchanged.
            m_chkDrawTemplateShapes.Checked = bDrawTemplateShapes;
            if (bShowDrawTemplateShapesCheckBox)
            {
                AddRow(null, m_chkDrawTemplateShapes);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// NumericUpDown holds a decimal, and the 1 to 1000 range keeps the cast within int.
        /// </summary>
        public int NrOfSubjects => (int)m_nudNrOfSubjects.Value;

        public bool IsDrawTemplateShapesCheckBoxChecked => m_chkDrawTemplateShapes.Checked;

        #endregion
    }
}
