/// <summary>
/// Names of the game's sound effects.
/// </summary>
public class AudioManager
{
    /// <summary>
    /// Each value is the constant's own suffix in lowercase. A const is compiled into every place
    /// that uses it, so code that reads a changed value must be rebuilt to see the change.
    /// </summary>
    public const string AUDIO_NAME_2_PI = "2_pi";
    public const string AUDIO_NAME_BM_ROUND_10 = "bm_round_10";
    public const string AUDIO_NAME_CLICK_1 = "click_1";
    public const string AUDIO_NAME_CLICK_2 = "click_2";
    public const string AUDIO_NAME_CLICK_3 = "click_3";
    public const string AUDIO_NAME_ETF_1 = "etf_1";
    public const string AUDIO_NAME_ETF_2 = "etf_2";
    public const string AUDIO_NAME_ETF_3 = "etf_3";
    public const string AUDIO_NAME_INBRESS = "inbress";
    public const string AUDIO_NAME_LAUNCHER_1 = "launcher_1";
    public const string AUDIO_NAME_LAUNCHER_2 = "launcher_2";
    public const string AUDIO_NAME_METRO_ROUND_01 = "metro_round_01";
    public const string AUDIO_NAME_METRO_ROUND_11 = "metro_round_11";
    public const string AUDIO_NAME_ROUND_53 = "round_53";
    public const string AUDIO_NAME_SOUND_111 = "sound_111";
    public const string AUDIO_NAME_SOUND_15 = "sound_15";
    public const string AUDIO_NAME_SOUND_17 = "sound_17";
    public const string AUDIO_NAME_SOUND_23 = "sound_23";
    public const string AUDIO_NAME_SOUND_37 = "sound_37";
    public const string AUDIO_NAME_SOUND_47 = "sound_47";
    public const string AUDIO_NAME_SOUND_72 = "sound_72";
    /// <summary>
    /// The sword, click, etf and launcher names are separate numbered entries; nothing in this
    /// class chooses among them.
    /// </summary>
    public const string AUDIO_NAME_SWORD_1 = "sword_1";
    public const string AUDIO_NAME_SWORD_2 = "sword_2";
    public const string AUDIO_NAME_SWORD_3 = "sword_3";
    public const string AUDIO_NAME_SWORD_4 = "sword_4";
    public const string AUDIO_NAME_SWORD_5 = "sword_5";
    public const string AUDIO_NAME_T2_2_PI = "t2_2_pi";
}
