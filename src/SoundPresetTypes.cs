namespace Meltazo
{
    /// <summary>
    /// Graphic EQ preset IDs as the engine lists them: 0 is the custom curve, 1..10 the factory
    /// presets. The code only casts to and from uint.
    /// </summary>
    public enum etPresetGraphicEQ : uint
    {
    }

    /// <summary>
    /// Custom EQ multiband preset IDs. The factory presets are 64..77 in this order (EQMenuPage
    /// walks Acoustic..Vocal, the dashboard names 64..77 as factory presets), the user's custom
    /// curves are 0 and 128..191, and 255 means none is active (a voicing preset is). HardwareMax,
    /// one past the largest ID the device holds, stands for "nothing selected".
    /// </summary>
    public enum etMultibandPresetCustomEQ : uint
    {
        ePresetCustomEQ_Multiband_MyCustom = 0,
        ePresetCustomEQ_Multiband_Acoustic = 64,
        ePresetCustomEQ_Multiband_Cinemania,
        ePresetCustomEQ_Multiband_Classical,
        ePresetCustomEQ_Multiband_Country,
        ePresetCustomEQ_Multiband_Dance,
        ePresetCustomEQ_Multiband_Flat,
        ePresetCustomEQ_Multiband_GameOn,
        ePresetCustomEQ_Multiband_HipHop,
        ePresetCustomEQ_Multiband_Jazz,
        ePresetCustomEQ_Multiband_Pop,
        ePresetCustomEQ_Multiband_RnB,
        ePresetCustomEQ_Multiband_Rock,
        ePresetCustomEQ_Multiband_SonicBass,
        ePresetCustomEQ_Multiband_Vocal,
        ePresetCustomEQ_Multiband_Unknown = 255,
        ePresetCustomEQ_Multiband_HardwareMax = 256
    }

    /// <summary>
    /// Custom EQ voicing presets; 0xFF means none.
    /// </summary>
    public enum etVoicingPresetCustomEQ : uint
    {
        ePresetCustomEQ_Voicing_Neutral = 0,
        ePresetCustomEQ_Voicing_Warm = 1,
        ePresetCustomEQ_Voicing_Energetic = 2,
        ePresetCustomEQ_Voicing_SuperWide = 3
    }

    /// <summary>
    /// The preset type of a listed multiband preset: 0 for a factory preset.
    /// </summary>
    public enum etPresetTypeEnumMultibandCustomEQ : byte
    {
        ePresetCustomEQ_Multiband_Default = 0
    }

    /// <summary>
    /// Voice effect preset IDs as the engine lists them; 0 is not a preset. The code only casts to
    /// and from uint.
    /// </summary>
    public enum etPresetVoiceFX : uint
    {
    }

    /// <summary>
    /// The EAX reverb presets.
    /// </summary>
    public enum etPresetAttributeEAX
    {
        ePresetEAX_Amphitheater = 1,
        ePresetEAX_JazzClub = 2,
        ePresetEAX_OperaHall = 3,
        ePresetEAX_OrchestraPit = 4,
        ePresetEAX_RecitalHall = 5,
        ePresetEAX_RoyalHall = 6,
        ePresetEAX_StoneHall = 7,
        ePresetEAX_Theater = 8
    }

    /// <summary>
    /// The Smart Volume modes (THXSmrtVolMode).
    /// </summary>
    public enum THX_DynamX_SVM_MODE : uint
    {
        THX_DynamX_SVM_MODE_NORMAL = 0,
        THX_DynamX_SVM_MODE_LOUD = 1,
        THX_DynamX_SVM_MODE_NIGHT = 2
    }
}
