namespace AutoRip
{
    public enum eEnumRipMode { eEnumRipModeManual, eEnumRipModeAuto }
    public enum eEnumRipType { eEnumRipTypePlayAndCut, eEnumRipTypePlayOnly }
    /// <summary>
    /// The flags form the high word of a rip mode: UI-working records continuously, no-UI records
    /// new tracks only.
    /// </summary>
    public enum eEnumRipFlags { eEnumRipFlagsUIWorking = 1, eEnumRipFlagsNoUI = 2 }

    /// <summary>
    /// The rip mode of the whole process.
    /// </summary>
    public class CLocalRipMode
    {
        private static readonly CLocalRipMode instance = new CLocalRipMode();
        public static CLocalRipMode GetInstance() { return instance; }
        public uint RipMode { get; set; }
    }
}
