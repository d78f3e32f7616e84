namespace Melbelor.ZAF.VariableList.Service.DataClasses
{
    /// <summary>
    /// A variable of the variable list.
    /// </summary>
    public class NZCVlstSVariable1
    {
        /// <summary>
        /// Create a variable.
        /// </summary>
        public NZCVlstSVariable1(long lId, string strName, object tag)
        {
            ID = lId;
            Name = strName;
            Tag = tag;
        }

        /// <summary>
        /// The unique ID of the variable.
        /// </summary>
        public long ID { get; }

        /// <summary>
        /// The name of the variable.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Extra data of the variable (a morphology variable's <c>MorphologyVariableType</c>).
        /// </summary>
        public object Tag { get; }
    }
}
