/// <summary>
/// Shared constants: enums for monster and item kinds, the keys used with DataStorage for score,
/// volume, lives and level progress, the scene names given to SceneLoader, and how long a hit
/// player stays hidden.
/// </summary>
public class Utils
{
    public enum MonterType
    {
        Sworm,
        Bee,
        Fog,
        Hedgehog,
        SlugA,
        SlugB,
        SlugC
    }

    public enum ItemType
    {
        Shot,
        Health
    }

    /// <summary>
    /// These are static fields rather than const, so any code can reassign them at run time.
    /// </summary>
    public static string KEY_SCORE = "SCORE_PLAYER";
    public static string KEY_SOUND = "Sound";
    public static string KEY_MUSIC = "Music";
    public static string KEY_HIGHSCORE = "HighScore";
    public static string KEY_SELECTED_LEVEL = "SELECTED_LEVEL";
    public static string KEY_OPEN_LEVEL = "OPEN_LEVEL";
    public static string MAIN_MENU_SCENE_NAME = "MainMenu";
    public static string GAME_PLAY_SCENE_NAME = "GamePlay";
    public static string LIFE_DEFAULT = "LifeDefault";
    public static string LIFE_CURRENT = "Life";

    public static float TIME_PLAYER_HIDEN = 2f; //2s player hiden when hit monter
}
