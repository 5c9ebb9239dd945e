/// <summary>
/// Three static link strings, for rating, more games and privacy.
/// </summary>
public static class links
{
    public static string rate_us_link = "https://example.com/rate";
    public static string more_games_link1 = "https://example.com/more-games";
    public static string privacy_link = "https://example.com/privacy";
}
