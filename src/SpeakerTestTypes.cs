namespace Meltazo
{
    /// <summary>
    /// The speaker test's locations. The nine speakers and the headphone are bits of a speaker
    /// configuration (CTSpeakers tests and ORs them); the speakers follow the Windows channel-mask
    /// bits. The demo and noise IDs only name test files. None is 0: 0 ends a test sequence.
    /// </summary>
    public enum SpeakerLocationID : uint
    {
        SpeakerFL = 0x1,
        SpeakerFR = 0x2,
        SpeakerFC = 0x4,
        SpeakerLFE = 0x8,
        SpeakerRL = 0x10,
        SpeakerRR = 0x20,
        SpeakerRC = 0x100,
        SpeakerSL = 0x200,
        SpeakerSR = 0x400,
        SpkConfig_HeadPhone = 0x10000,
        SpeakerDEMO = 0x20000,
        SpeakerDEMO7Point1ch,
        SpeakerNoiceFL,
        SpeakerNoiceFR,
        SpeakerNoiceFCtr,
        SpeakerNoiceSL,
        SpeakerNoiceSR,
        SpeakerNoiceRL,
        SpeakerNoiceRR,
        SpeakerNoiceSubWoofer
    }

    public enum SpeakerTestStatusID
    {
        SpeakerTestDisable,
        SpeakerTestEnable,
        SpeakerTestReady,
        SpeakerTestStarted,
        SpeakerTestEnded
    }

    public enum SpeakerTestModeID
    {
        SpeakerGeneralTest,
        SpeakerCalibrationTest,
        SpeakerPolarityTest
    }

    public enum PolarityTestModeID
    {
        PolarityTestNone,
        PolarityTestFrontPair,
        PolarityTestRearPair,
        PolarityTestFrontRearPair,
        PolarityTestFrontCenter,
        PolarityTestSubwoofer
    }

    public delegate void SpeakerTestStatusChangedEventHandler<T>(T AStatus);
}
