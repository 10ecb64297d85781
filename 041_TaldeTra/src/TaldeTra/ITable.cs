namespace TaldeTra
{
    /// <summary>
    /// A row type that DbfReader fills from a DBF file: the class name gives the file name and the
    /// property names give the columns.
    /// </summary>
    public interface ITable
    {
    }
}
