/// <summary>
/// Holds a single static flag, dev_release.
/// </summary>
public class read_date_starter
{
    public static bool dev_release;
}
