/*
 * Static settings shared by HighScore: leaderboard URL templates whose numbered placeholders are
 * filled with string.Format, the game id inserted into them, and the PlayerPrefs key names.
 */
using UnityEngine;

public class Global {
	public Global ()
	{
	}
	public static string url_up = "http://score.example:8089/sc/score.jsp?partner_id=1&game_id={4}&score={0}&name={1}&mark={2}&email={3}";
	public static string url_top = "http://score.example:8089/sc/GetDC?game_id={0}&page=";
	public static string url_get = "http://score.example:8089/sc/getDiem?game_id={0}&mark=";
	public static int id = 459;
	public static string _pf_my_page = "my_page";
	public static string _pf_max_score = "max_score";
	public static string _pf_email = "email";
}
