namespace LetterboxCamera
{
    /// <summary>
    /// These enums are declared here but not referenced in the code shown.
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
