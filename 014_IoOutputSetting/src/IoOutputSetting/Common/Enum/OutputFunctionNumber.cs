using System;

namespace IoOutputSetting.Common.Enum
{
    #region OutputFunctionNumber302

    /// <summary>
    /// (302)오버라이드 조정 출력 기능
    /// 영역2
    /// </summary>
    public enum OutputFunctionNumber302_Area2
    {
        /// <summary>
        /// 설정 없음(OFF)
        /// </summary>
        NoFunction = 0,
        /// <summary>
        /// 기능 1
        /// </summary>
        Function1,
        /// <summary>
        /// 기능 2
        /// </summary>
        Function2,
        /// <summary>
        /// 총 갯수 Enum외에서 접근 금지
        /// </summary>
        Total,
    }

    #endregion
    #region OutputFunctionNumber303

    /// <summary>
    /// (303)미세 범위 신호 출력 기능 설정
    /// 일반
    /// </summary>
    public enum OutputFunctionNumber303
    {
        /// <summary>
        /// 설정 추가 없음(OFF)
        /// </summary>
        General = 0,
        /// <summary>
        /// 기능 1
        /// </summary>
        Function1,
        /// <summary>
        /// 기능 2
        /// </summary>
        Function2,
        /// <summary>
        /// 총 갯수 Enum외에서 접근 금지
        /// </summary>
        Total,
    }
    /// <summary>
    /// (303)미세 범위 신호 출력 기능 설정
    /// 영역2
    /// </summary>
    public enum OutputFunctionNumber303_Area2
    {
        /// <summary>
        /// 설정 없음(OFF)
        /// </summary>
        NoFunction = 0,
        /// <summary>
        /// 기능 1
        /// </summary>
        Function1,
        /// <summary>
        /// 기능 2
        /// </summary>
        Function2,
        /// <summary>
        /// 총 갯수 Enum외에서 접근 금지
        /// </summary>
        Total,
    }

    #endregion
    #region OutputFunctionNumber304

    /// <summary>
    /// (304)토크 오프셋 도달 신호 출력 기능
    /// 일반
    /// </summary>
    public enum OutputFunctionNumber304
    {
        /// <summary>
        /// 설정 추가 없음(OFF)
        /// </summary>
        General = 0,
        /// <summary>
        /// 기능 1
        /// </summary>
        Function1,
        /// <summary>
        /// 기능 2
        /// </summary>
        Function2,
        /// <summary>
        /// 기능 3
        /// </summary>
        Function3,
        /// <summary>
        /// 총 갯수 Enum외에서 접근 금지
        /// </summary>
        Total,
    }
    /// <summary>
    /// (304)토크 오프셋 도달 신호 출력 기능
    /// 영역2
    /// </summary>
    public enum OutputFunctionNumber304_Area2
    {
        /// <summary>
        /// 설정 없음(OFF)
        /// </summary>
        NoFunction = 0,
        /// <summary>
        /// 기능 1
        /// </summary>
        Function1,
        /// <summary>
        /// 기능 2
        /// </summary>
        Function2,
        /// <summary>
        /// 기능 3
        /// </summary>
        Function3,
        /// <summary>
        /// 총 갯수 Enum외에서 접근 금지
        /// </summary>
        Total,
    }

    #endregion
    #region OutputFunctionNumber305
    #region OutputFunctionNumber305_312

    /// <summary>
    /// (305) ~ (312)선택한 모니터 데이터가 설정 범위 내 도달시 ON으로 하는 기능 설정
    /// 일반
    /// </summary>
    public enum OutputFunctionNumber305_312
    {
        /// <summary>
        /// 설정 추가 없음(OFF)
        /// </summary>
        General = 0,
        /// <summary>
        /// 기능 1
        /// </summary>
        Function1,
        /// <summary>
        /// 기능 2
        /// </summary>
        Function2,
        /// <summary>
        /// 총 갯수 Enum외에서 접근 금지
        /// </summary>
        Total,
    }
    /// <summary>
    /// (305) ~ (312)선택한 모니터 데이터가 설정 범위 내 도달시 ON으로 하는 기능 설정
    /// 영역2
    /// </summary>
    public enum OutputFunctionNumber305_312_Area2
    {
        /// <summary>
        /// 설정 추가 없음(OFF)
        /// </summary>
        NoFunction = 0,
        /// <summary>
        /// 기능 1
        /// </summary>
        Function1,
        /// <summary>
        /// 기능 2
        /// </summary>
        Function2,
        /// <summary>
        /// 총 갯수 Enum외에서 접근 금지
        /// </summary>
        Total,
    }

    #endregion
    #region OutputFunctionNumber313_315
    /// <summary>
    /// (313) ~ (315)토크 이음 에러, 동기 이음 에러, 초기 위치 전개 에러 중 하나가 설정한 기간, 또는 설정한 회수만큼 연속해서 발생했을 때 ON으로 하는 기능 설정
    /// 일반
    /// </summary>
    public enum OutputFunctionNumber313
    {
        /// <summary>
        /// 설정 추가 없음(OFF)
        /// </summary>
        General = 0,
        /// <summary>
        /// 총 갯수 Enum외에서 접근 금지
        /// </summary>
        Total,
    }
    /// <summary>
    /// (313) ~ (315)토크 이음 에러, 동기 이음 에러, 초기 위치 전개 에러 중 하나가 설정한 기간, 또는 설정한 회수만큼 연속해서 발생했을 때 ON으로 하는 기능 설정
    /// 영역2
    /// </summary>
    public enum OutputFunctionNumber313_Area2
    {
        /// <summary>
        /// 설정 추가 없음(OFF)
        /// </summary>
        NoFunction = 0,
        /// <summary>
        /// 총 갯수 Enum외에서 접근 금지
        /// </summary>
        Total,
    }
    /// <summary>
    /// (313) ~ (315)토크 이음 에러, 동기 이음 에러, 초기 위치 전개 에러 중 하나가 설정한 기간, 또는 설정한 회수만큼 연속해서 발생했을 때 ON으로 하는 기능 설정
    /// 일반
    /// </summary>
    public enum OutputFunctionNumber314
    {
        /// <summary>
        /// 설정 추가 없음(OFF)
        /// </summary>
        General = 0,
        /// <summary>
        /// 총 갯수 Enum외에서 접근 금지
        /// </summary>
        Total,
    }
    /// <summary>
    /// (313) ~ (315)토크 이음 에러, 동기 이음 에러, 초기 위치 전개 에러 중 하나가 설정한 기간, 또는 설정한 회수만큼 연속해서 발생했을 때 ON으로 하는 기능 설정
    /// 영역2
    /// </summary>
    public enum OutputFunctionNumber314_Area2
    {
        /// <summary>
        /// 설정 추가 없음(OFF)
        /// </summary>
        NoFunction = 0,
        /// <summary>
        /// 총 갯수 Enum외에서 접근 금지
        /// </summary>
        Total,
    }
    /// <summary>
    /// (313) ~ (315)토크 이음 에러, 동기 이음 에러, 초기 위치 전개 에러 중 하나가 설정한 기간, 또는 설정한 회수만큼 연속해서 발생했을 때 ON으로 하는 기능 설정
    /// 일반
    /// </summary>
    public enum OutputFunctionNumber315
    {

        /// <summary>
        /// 설정 추가 없음(OFF)
        /// </summary>
        General = 0,
        /// <summary>
        /// 총 갯수 Enum외에서 접근 금지
        /// </summary>
        Total,
    }
    /// <summary>
    /// (313) ~ (315)토크 이음 에러, 동기 이음 에러, 초기 위치 전개 에러 중 하나가 설정한 기간, 또는 설정한 회수만큼 연속해서 발생했을 때 ON으로 하는 기능 설정
    /// 영역2
    /// </summary>
    public enum OutputFunctionNumber315_Area2
    {

        /// <summary>
        /// 설정 추가 없음(OFF)
        /// </summary>
        NoFunction = 0,
        /// <summary>
        /// 총 갯수 Enum외에서 접근 금지
        /// </summary>
        Total,
    }
    #endregion
    #endregion
}
