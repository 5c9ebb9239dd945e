/// <summary>
/// Holds a single static flag, dev_release.
/// </summary>
public class read_date
{
    public static bool dev_release;
}
