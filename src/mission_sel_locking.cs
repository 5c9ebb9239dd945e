/// <summary>
/// Levels per mission, ten; scenes sizes its level arrays from this value.
/// </summary>
public class mission_sel_locking
{
    public static int levels_in_mission = 10;
}
