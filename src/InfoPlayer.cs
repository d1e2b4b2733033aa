/*
 * Holds one leaderboard row, with each field keeping the raw XML text.
 */
using UnityEngine;

public class InfoPlayer
{
	public string Id;
	public string Name;
	public string Score;
	public string Email;
	public string Mark;
	public string Pos;
}
