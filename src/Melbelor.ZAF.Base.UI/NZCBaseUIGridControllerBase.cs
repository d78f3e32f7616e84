/*
 * Shared base for grid controllers. The constructor fixes the grid's selection and row-editing
 * behaviour, calls the derived CreateColumns, then subscribes the derived OnApplicationEvent to
 * the single event mediator. The column helpers all go through AddColumn, which sets header and
 * name, adds the column to the grid and returns it typed so callers can adjust it further. The
 * static mediator keeps a reference to the handler, so after UnsubscribeFromEventMediator the
 * controller no longer receives events; until then every raised event reaches it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Melbelor.ZAF.Base.Service;
using Melbelor.ZAF.Base.Service.DataClasses;

namespace Melbelor.ZAF.Base.UI
{
    /// <summary>
    /// Base of a controller that fills a grid and keeps it in step with the application events.
    /// </summary>
    public abstract class NZCBaseUIGridControllerBase
    {
        #region Constructors

        /// <summary>
        /// Set the grid up for whole-row selection, create its columns and subscribe to the event mediator.
        /// </summary>
        protected NZCBaseUIGridControllerBase(DataGridView grid, NZIBaseUIMainInterface mainInterface)
        {
            Grid = grid;
            MainInterface = mainInterface;

            Grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            Grid.AllowUserToAddRows = false;
            Grid.AllowUserToDeleteRows = false;
            Grid.RowHeadersVisible = false;

            // CreateColumns runs inside the base constructor, before any derived constructor body,
            // so overrides can rely on Grid and MainInterface but not on fields assigned in the
            // derived constructor body.
            CreateColumns();
            NZCBaseSEventMediator.Instance.EventRaised += OnApplicationEvent;
        }

        #endregion

        #region Properties

        protected DataGridView Grid { get; }

        protected NZIBaseUIMainInterface MainInterface { get; }

        /// <summary>
        /// Read through the host on each access, so it follows whichever experiment the host
        /// returns at that moment.
        /// </summary>
        protected NZCBaseSExperiment1 Experiment => MainInterface.Experiment;

        /// <summary>
        /// Is the grid being filled (its change events are not the user's)?
        /// </summary>
        protected bool IsFillingGrid { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Stop following the application events.
        /// </summary>
        public void UnsubscribeFromEventMediator()
        {
            NZCBaseSEventMediator.Instance.EventRaised -= OnApplicationEvent;
        }

        #endregion

        #region Protected Methods

        protected abstract void CreateColumns();

        protected abstract void FillGrid();

        protected abstract void OnApplicationEvent(ApplicationEvent e, NZCBaseSEventHintBase hint);

        protected DataGridViewCheckBoxColumn AddCheckBoxColumn(string strHeader, string strName)
        {
            return AddColumn(new DataGridViewCheckBoxColumn { AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells }, strHeader, strName);
        }

        /// <summary>
        /// bSortable picks Automatic or NotSortable sort mode; the size mode defaults to fitting
        /// all cells.
        /// </summary>
        protected DataGridViewTextBoxColumn AddTextBoxColumn(string strHeader, string strName, bool bReadOnly, bool bSortable,
            DataGridViewAutoSizeColumnMode autoSizeMode = DataGridViewAutoSizeColumnMode.AllCells)
        {
            return AddColumn(new DataGridViewTextBoxColumn
            {
                ReadOnly = bReadOnly,
                SortMode = bSortable ? DataGridViewColumnSortMode.Automatic : DataGridViewColumnSortMode.NotSortable,
                AutoSizeMode = autoSizeMode
            }, strHeader, strName);
        }

        protected DataGridViewComboBoxColumn AddComboBoxColumn(string strHeader, string strName, IEnumerable<string> items)
        {
            DataGridViewComboBoxColumn column = AddColumn(new DataGridViewComboBoxColumn { AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells }, strHeader, strName);
            // Items.AddRange takes objects, so the strings are cast and copied into an array
            // first.
            column.Items.AddRange(items.Cast<object>().ToArray());
            return column;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Generic so each helper gets back its own column type without a cast.
        /// </summary>
        private T AddColumn<T>(T column, string strHeader, string strName) where T : DataGridViewColumn
        {
            column.HeaderText = strHeader;
            column.Name = strName;
            Grid.Columns.Add(column);
            return column;
        }

        #endregion
    }
}
