using System;
using System.Windows;
using Common;
using log4net;

namespace SelCommon.Constants
{
    /// <summary>
    /// This class refers to a constant that is defined at runtime.
    /// </summary>
    public class RunTimeConstants
    {
        // インスタンス
        private static RunTimeConstants instance;
        //<summary>
        // アプリケーションデータ格納パスの取得
        //<summary>
        public readonly string AppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private RunTimeConstants()
        {
            setData();
        }

        /// <summary>
        /// SetInstance and GetInstance share one lazy creation. Whichever runs first builds the
        /// single instance and runs setData once. Both return that same object afterwards.
        /// </summary>
        public static RunTimeConstants SetInstance()
        {
            if (instance == null)
            {
                instance = new RunTimeConstants();
            }

            return instance;
        }


        public static RunTimeConstants GetInstance
        {
            get
            {
                if (instance == null)
                {
                    instance = new RunTimeConstants();
                }

                return instance;
            }
        }

        /// <summary>
        /// Set constant value that is determined at runtime
        /// </summary>
        private void setData()
        {
        }
    }
}
