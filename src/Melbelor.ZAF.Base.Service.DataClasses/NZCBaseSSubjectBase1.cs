using System.Collections.Generic;

namespace Melbelor.ZAF.Base.Service.DataClasses
{
    /// <summary>
    /// A subject with its independent variable values.
    /// </summary>
    public class NZCBaseSSubjectBase1
    {
        #region Private Fields

        private readonly Dictionary<long, string> m_mapVariableValues = new Dictionary<long, string>();

        #endregion

        #region Public Methods

        /// <summary>
        /// Does the subject have a value for the variable?
        /// </summary>
        public virtual bool HasVariableValue(long lVariableId)
        {
            return m_mapVariableValues.ContainsKey(lVariableId);
        }

        /// <summary>
        /// The subject's value for the variable, empty when it has none.
        /// </summary>
        public string GetVariableValue(long lVariableId)
        {
            return m_mapVariableValues.TryGetValue(lVariableId, out string strValue) ? strValue : string.Empty;
        }

        /// <summary>
        /// Set the subject's value for the variable; an empty value removes it.
        /// </summary>
        public void SetVariableValue(long lVariableId, string strValue)
        {
            if (string.IsNullOrEmpty(strValue))
            {
                m_mapVariableValues.Remove(lVariableId);
            }
            else
            {
                m_mapVariableValues[lVariableId] = strValue;
            }
        }

        #endregion
    }
}
