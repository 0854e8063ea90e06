namespace M5ServerTypes.Utilities
{
    /// <summary>
    /// Splits the packed unit and I/O numbers that the server puts in events and alarms.
    /// A unit id carries the unit number in bits 0-15 and the extension (sub-unit) number in bits
    /// 16-23, the same byte the alarm type uses for its type code; param1 of an input, output or
    /// door event names the local unit in the same layout, and the first paramEx field holds the
    /// I/O number in bits 0-15.
    /// </summary>
    public static class M5Converter
    {
        private const int NumberMask = 0x0000ffff;
        private const int ExtensionMask = 0x00ff0000;
        private const int ExtensionShift = 16;

        public static int UnitIdToUnitNumber(int unitId)
        {
            return unitId & NumberMask;
        }

        public static int UnitIdToExtensionNumber(int unitId)
        {
            return (unitId & ExtensionMask) >> ExtensionShift;
        }

        public static int ParamToUnitNumber(int param)
        {
            return param & NumberMask;
        }

        /// <summary>
        /// The id of the local unit named by param; a param naming no unit (number 0) means the
        /// global unit itself.
        /// </summary>
        public static int ParamToLocalUnitId(int param, int globalUnitId)
        {
            return ParamToUnitNumber(param) == 0 ? globalUnitId : param & (ExtensionMask | NumberMask);
        }

        public static int ParamExToInputIoNumber(int paramEx)
        {
            return paramEx & NumberMask;
        }
    }
}
