/*
 * Static list of sound effects, each a Sound built once with its asset name and shared through a
 * readonly field. Sound fits into the AudioClipEx base by passing Play and Stop on to the static
 * AudioPlayerEx, with itself as the clip to play or stop. Field names do not always match the
 * asset names they load: sfx_popup_open loads sfx_menu_popup_open, and sfx_coin_loop loads
 * sfx_endgame_coin_loop. When tracing an asset, search for the string rather than the field name.
 */
namespace UnityEngine
{
public class Sounds{
    public static readonly Sound sfx_ingame_destroytarget = new Sound("sfx_ingame_destroytarget");
    public static readonly Sound sfx_ingame_destroytarget_combo1 = new Sound("sfx_ingame_destroytarget_combo1");
    public static readonly Sound sfx_ingame_destroytarget_combo2 = new Sound("sfx_ingame_destroytarget_combo2");
    public static readonly Sound sfx_ingame_destroytarget_combo3 = new Sound("sfx_ingame_destroytarget_combo3");
    public static readonly Sound sfx_ingame_destroytarget_combo4 = new Sound("sfx_ingame_destroytarget_combo4");
    public static readonly Sound sfx_ingame_destroytarget_combo5 = new Sound("sfx_ingame_destroytarget_combo5");
    public static readonly Sound sfx_ingame_destroytarget_combo6 = new Sound("sfx_ingame_destroytarget_combo6");
    public static readonly Sound sfx_ingame_malus_hotshot = new Sound("sfx_ingame_malus_hotshot");
    public static readonly Sound sfx_ingame_malus_loosetime = new Sound("sfx_ingame_malus_loosetime");
    public static readonly Sound sfx_ingame_malus_Slow = new Sound("sfx_ingame_jingle_malus_slow");
    public static readonly Sound sfx_ingame_shot_combo = new Sound("sfx_ingame_shot_combo");
    public static readonly Sound sfx_ingame_shot_impossible = new Sound("sfx_ingame_shot_impossible");
    public static readonly Sound sfx_ingame_shot1 = new Sound("sfx_ingame_shot1");
    public static readonly Sound sfx_ingame_shot2 = new Sound("sfx_ingame_shot2");
    public static readonly Sound sfx_ingame_shot3 = new Sound("sfx_ingame_shot3");
    public static readonly Sound sfx_ingame_shot4 = new Sound("sfx_ingame_shot4");
    public static readonly Sound sfx_ingame_shot5 = new Sound("sfx_ingame_shot5");
    public static readonly Sound sfx_shop_upgrade = new Sound("sfx_menu_upgrade");
    public static readonly Sound sfx_popup_open = new Sound("sfx_menu_popup_open");
    public static readonly Sound sfx_popup_close = new Sound("sfx_menu_popup_close");
    public static readonly Sound sfx_jingle_gameover = new Sound("jingle_gameover");
    public static readonly Sound sfx_menu_clicked = new Sound("sfx_menu_click");
    public static readonly Sound sfx_menu_back = new Sound("sfx_menu_back");
    public static readonly Sound sfx_menu_next_screen = new Sound("sfx_menu_nextscreen");
    public static readonly Sound sfx_coin_loop = new Sound("sfx_endgame_coin_loop");
    public static readonly Sound sfx_moreScore = new Sound("sfx_ingame_bonus_morescore");
    public static readonly Sound sfx_moretime = new Sound("sfx_ingame_bonus_moretime");
    public static readonly Sound sfx_jingleEndgame = new Sound("sfx_ingame_jingle_endgame");
}

public class Sound : AudioClipEx
{
    /// <summary>
    /// The name goes unchanged to the AudioClipEx constructor.
    /// </summary>
    public Sound(string pName) : base(pName)
    {
        
    }

    public override void Play(float volume = 1f, float pitch = 1f, bool loop = false)
    {
        // Passes volume, pitch and loop through unchanged; the defaults are full volume, normal
        // pitch and no looping.
        AudioPlayerEx.playSound(this, volume, pitch, loop);

    }

    public override void Stop()
    {
        // Asks AudioPlayerEx to stop this clip.
        AudioPlayerEx.stopSound(this);
    }

    public void FadeVolumeDown()
    {
    }

    public void FadeVolumeIn()
    {
    }
}
}
