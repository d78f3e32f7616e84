using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Melbelor.ZAF.Text;
using Melbelor.ZAF.VariableList.Service.DataClasses;

namespace Melbelor.ZAF.VariableList.UI
{
    /// <summary>
    /// Dialog with a value box per variable, OK and Cancel.
    /// </summary>
    public class NZCVlstUIDlgSelectValuesForMultipleVariables : Form
    {
        #region Private Fields

        private readonly Dictionary<long, TextBox> m_mapVariableToValueBox = new Dictionary<long, TextBox>();
        private readonly TableLayoutPanel m_table = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Padding = new Padding(10) };

        #endregion

        #region Constructors

        /// <summary>
        /// Create the dialog for the variables, the boxes filled from the initial values.
        /// </summary>
        public NZCVlstUIDlgSelectValuesForMultipleVariables(IEnumerable<NZCVlstSVariable1> variables, IList<Tuple<long, string>> initialValues)
        {
            Text = NZCTxtStrings.EditIndependentVariableValues;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Controls.Add(m_table);

            foreach (NZCVlstSVariable1 variable in variables)
            {
                TextBox valueBox = new TextBox { Name = variable.Name, Width = 160, Text = initialValues.FirstOrDefault(value => value.Item1 == variable.ID)?.Item2 };
                m_mapVariableToValueBox[variable.ID] = valueBox;
                AddRow(variable.Name, valueBox);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// The value of each variable (empty where none is given).
        /// </summary>
        public IList<Tuple<long, string>> IVValues => m_mapVariableToValueBox.Select(pair => Tuple.Create(pair.Key, pair.Value.Text.Trim())).ToList();

        #endregion

        #region Protected Methods

        /// <summary>
        /// Add a row of a label and a control.
        /// </summary>
        protected void AddRow(string strLabel, Control control)
        {
            m_table.Controls.Add(new Label { Text = strLabel, AutoSize = true, Anchor = AnchorStyles.Left });
            m_table.Controls.Add(control);
        }

        /// <summary>
        /// Add the OK and Cancel buttons below the rows.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            Button btnOk = new Button { Text = NZCTxtStrings.Ok, DialogResult = DialogResult.OK };
            Button btnCancel = new Button { Text = NZCTxtStrings.Cancel, DialogResult = DialogResult.Cancel };
            FlowLayoutPanel buttons = new FlowLayoutPanel { AutoSize = true, WrapContents = false };
            buttons.Controls.AddRange(new Control[] { btnOk, btnCancel });
            AddRow(null, buttons);
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            base.OnLoad(e);
        }

        #endregion
    }
}
