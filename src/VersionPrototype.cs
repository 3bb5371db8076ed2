/// <summary>
/// One version entry: a file name and an integer version, which DescriptionStr formats as name,
/// tab, version.
/// </summary>
public class VersionPrototype
{
    public  string fileName;
    public  int version;

    public string DescriptionStr()
    {
        return fileName + "\t" + version;
    }
}
