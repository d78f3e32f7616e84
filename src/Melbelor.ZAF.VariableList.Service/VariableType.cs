namespace Melbelor.ZAF.VariableList.Service
{
    /// <summary>
    /// The kinds of variable in the variable list.
    /// </summary>
    public enum VariableType
    {
        NZEVariableTypeIndependent,
        NZEVariableTypeMorphologyMeasurement
    }
}
