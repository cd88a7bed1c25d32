using Microsoft.Practices.Unity;

namespace Monitor.Models.Base
{
    /// <summary>
    /// BasePortFlagModel・BaseVariableModel用BaseModelクラス
    /// </summary>
    public abstract class BasePortFlagVariableModel : BaseModel
    {
        /// <summary>
        /// プログラム番号
        /// </summary>
        public int ProgramNo { get; private set; }
        /// <summary>
        /// 番号
        /// </summary>
        public int No { get; private set; }
        
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="container">DIコンテナ</param>
        /// <param name="programNo">プログラム番号</param>
        /// <param name="no">番号</param>
        public BasePortFlagVariableModel(IUnityContainer container, int programNo, int no) : base()
        {
            // ProgramNo and No are set only here, and the private setters keep them fixed for the
            // life of the model.
            ProgramNo = programNo;
            No = no;
        }
    }
}
