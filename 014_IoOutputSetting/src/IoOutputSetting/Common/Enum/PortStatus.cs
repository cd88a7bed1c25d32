using System;

namespace IoOutputSetting.Common.Enum
{
    #region PortStatus

    /// <summary>
    /// PortStatus
    /// </summary>
    public enum PortStatus
    {
        /// <summary>
        /// 범위 밖 포트 넘버
        /// </summary>
        OutOfRange = 0,
        /// <summary>
        /// 포트 넘버 중복 지정
        /// </summary>
        DuplicateSetting = 1,
        /// <summary>
        /// 사용 금지 포트
        /// </summary>
        DoNotUse = 2,
        /// <summary>
        /// 예약된 포트
        /// </summary>
        Reserved = 3,
        /// <summary>
        /// FieldBus 포트
        /// </summary>
        FieldBus = 4,
        /// <summary>
        /// Non FieldBus 포트
        /// </summary>
        NonFieldBus = 5,
        /// <summary>
        /// 기능으로 사용중인 포트
        /// </summary>
        Function = 6,
        /// <summary>
        /// Monitor Port 1
        /// </summary>
        Monitor1 = 7,
        /// <summary>
        /// Monitor Port 2
        /// </summary>
        Monitor2 = 8,
        /// <summary>
        /// Monitor Port 3
        /// </summary>
        Monitor3 = 9,
        /// <summary>
        /// Monitor Port 4
        /// </summary>
        Monitor4 = 10,
        /// <summary>
        /// Monitor Port 5
        /// </summary>
        Monitor5 = 11,
        /// <summary>
        /// Monitor Port 6
        /// </summary>
        Monitor6 = 12,
        /// <summary>
        /// Monitor Port 7
        /// </summary>
        Monitor7 = 13,
        /// <summary>
        /// Monitor Port 8
        /// </summary>
        Monitor8 = 14,
        /// <summary>
        /// Monitor Port 9
        /// </summary>
        Monitor9 = 15,
    }
    #endregion
    #region SettingErrorStatus

    /// <summary>
    /// SettingErrorStatus
    /// </summary>
    public enum SettingErrorStatus
    {
        /// <summary>
        /// 에러 없음
        /// </summary>
        NoError = 0,
        /// <summary>
        /// 항목 미지정
        /// </summary>
        NotSetItems,
        /// <summary>
        /// 항목 중복(파라미터가 동일)
        /// </summary>
        DuplicateSetting,
        /// <summary>
        /// 설정 값이 동일함
        /// </summary>
        SameSetting,
        /// <summary>
        /// 범위 밖이다
        /// </summary>
        OutOfRange,
        /// <summary>
        /// 사용 금지 포트
        /// </summary>
        DoNotUse,
        /// <summary>
        /// Non-Fieldbus
        /// </summary>
        NonFieldBus,
        /// <summary>
        /// 유효하지 않은 매개 변수
        /// </summary>
        InvalidParameter,
        /// <summary>
        /// 유효하지 않은 프로그램 번호 설정
        /// </summary>
        InvalidProgramNumberSetting
    }
    #endregion
}
