namespace IoOutputSetting.Models
{
    /// <summary>
    /// Output Function Setting Data
    /// </summary>
    public struct OutputFunctionSetting
    {
        /// <summary>
        /// A default instance has every number zero and Pack false.
        /// </summary>
        public int PortNumber;              // 출력 포트넘버
        public int FunctionNumber;          // 출력 기능 선택 넘버
        public int FunctionSelect;          // 선택한 기능 값 넘버
        public bool Pack;                   // Pack On Off
        public int ListId;                  // 리스트 선택 고유값
    }
}
