/// <summary>
/// Holds two URLs; the rate-us one is taken from main_menu.rate_us_string when links is first used.
/// </summary>
public class links {

	public static string rate_us_link=main_menu.rate_us_string;
	public static string more_games_link="https://play.google.com/store/apps/developer?id=example+studio";
}
