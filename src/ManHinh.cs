/// <summary>
/// The type of HighScore._manhinh, which nothing reads.
/// </summary>
public enum ManHinh {
}
