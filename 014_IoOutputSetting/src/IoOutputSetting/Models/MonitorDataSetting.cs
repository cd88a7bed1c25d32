namespace IoOutputSetting.Models
{
    /// <summary>
    /// (305) ~(312) 모니터 데이터 설정
    /// </summary>
    public struct MonitorDataSetting
    {
        /// <summary>
        /// Assignment copies this struct, so editing a copy leaves the stored entry unchanged.
        /// </summary>
        public int PortNumber;             // 출력 포트넘버
        public int AxisGroupNumber;        // 축군 선택
        public int AxisNumber;             // 선택한 축군 넘버에서 축번호
        public int FunctionNumber;         // 모니터 데이터 종류
        public int DataSize;               // Function Number 305, 306, 307, 308
        public bool Pack;                     // Pack On Off
        public int ListId;                 // 리스트 선택 고유값

    }
}
