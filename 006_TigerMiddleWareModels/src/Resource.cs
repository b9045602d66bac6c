namespace Tiger.MiddleWare.Models
{
    /// <summary>
    /// The class of the assembly's resources. The published files are looked up among this
    /// assembly's manifest resources by name; none is shipped, so each lookup finds nothing.
    /// </summary>
    internal class Resource
    {
    }
}
