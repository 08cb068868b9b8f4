/*
 * Static list of the game's music tracks, each a Music built once from its asset name and shared
 * through a readonly field. Player's periodic check reads and zeroes the volume reached through
 * each one's ac field, muting music layers during alerts and alert tracks otherwise.
 */
namespace UnityEngine
{
public class Musics{
    public static readonly Music music_alert1 = new Music("music_alert_1");
    public static readonly Music music_alert2 = new Music("music_alert_2");
    public static readonly Music music_alert3 = new Music("music_alert_3");
    public static readonly Music music_combo4 = new Music("music_combo4");
    public static readonly Music music_highbass1 = new Music("music_highbass1");
    public static readonly Music music_highdrum1 = new Music("music_highdrum1");
    public static readonly Music music_menu = new Music("music_menu");
    public static readonly Music music_percus = new Music("music_percus");
    public static readonly Music music_slowbass1 = new Music("music_slowbass1");
    public static readonly Music music_slowdrum1 = new Music("music_slowdrum1");
    public static readonly Music music_slowdrum2 = new Music("music_slowdrum2");
    public static readonly Music RS_music6 = new Music("RS_music6");
    public static readonly Music RS_music7 = new Music("RS_music7");
}
}
