namespace LetterboxCamera
{
    /// <summary>
    /// These enums are declared here but not referenced by any script.
    /// </summary>
    public enum Feed
    {
        Meat,
        Fruit
    }
    public enum UVMappingMode
    {
        STRETCH_MATCH,
        TILING,
    }
    public enum rotAxis
    {
        xAxis,
        yAxis,
        zAxis
    }
}
