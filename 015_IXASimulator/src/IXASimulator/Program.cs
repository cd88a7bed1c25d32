/*
 * Entry point of a form-less Windows Forms program. Main blocks a second instance with a named
 * mutex in the Global namespace plus InstanceLock, creates LaunchClass, and only when its
 * LaunchResult is true installs MessageFilter and runs a message loop with no main form.
 * MessageFilter turns WM_CLOSE and two custom message numbers into exit, reset and reactivation
 * calls on the LaunchClass instance, and exit passes through ExitHandler, which stops the
 * simulation first.
 */
using System;
using System.Windows.Forms;
using IXASimulator.Properties;

namespace IXASimulator
{
    static class Program
    {
        private static LaunchClass classLaunch;

        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main()
        {
			Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // ExitHandler runs when the application shuts down, including after Application.Exit
            // from MessageFilter, and stops the simulation there.
            Application.ApplicationExit += new EventHandler(ExitHandler);

            MessageFilter mf;

            //Mutex設定:ミューテックス名
            string mtxName = "IXA-Simulator";

            // Use Global namespace  
            mtxName = @"Global\" + mtxName;

            // 本ミューテックスに関連付けるアクセス制御リストを定義
            System.Security.AccessControl.MutexAccessRule rule = new System.Security.AccessControl.MutexAccessRule(
            new System.Security.Principal.SecurityIdentifier(
                System.Security.Principal.WellKnownSidType.WorldSid, null),
                System.Security.AccessControl.MutexRights.FullControl,
                System.Security.AccessControl.AccessControlType.Allow);

            // アクセス制御リストを初期化して、上に定義したルールを追加
            System.Security.AccessControl.MutexSecurity mutexSec = new System.Security.AccessControl.MutexSecurity();
            // The rule grants full control to the world SID, so processes under any account can
            // open the same global mutex name.
            mutexSec.AddAccessRule(rule);

            bool createdNew;

            // ミューテックスを作る
            System.Threading.Mutex mutex = new System.Threading.Mutex(
                                                                    false,
                                                                    mtxName,
                                                                    out createdNew,
                                                                    mutexSec);
            // シミュレータの多重起動をチェック
            if (!createdNew || !InstanceLock.Take(mtxName))
            {
                // シミュレータ起動済み
				MessageBox.Show(Resources.String13, Resources.String5, MessageBoxButtons.OK, MessageBoxIcon.Error);
                mutex.Close();
                //ユーザーの応答待ちで時間が掛かるため、 mutexを解放してから終了する。
                return;
            }

            try
            {
				// 管理画面の接続通知を受け取るハンドラー
                classLaunch = new LaunchClass();
                if (classLaunch.LaunchResult)
                {
                    mf = new MessageFilter();
                    Application.AddMessageFilter(mf);
                    // With no form passed, this loop only ends through Application.Exit, so the
                    // filter or another caller must request it.
                    Application.Run();
                }
            }
            finally
            {
                // Closing the handle in finally releases the name even if LaunchClass or the loop
                // throws.
                mutex.Close();
            }
        }

        /// <summary>
        /// シャットダウン時の処理　マネージャから[終了]の指令
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void ExitHandler(object sender, EventArgs e)
        {
			//シミュレーションを停止
			if (classLaunch != null)
			{
				classLaunch.StopSimulation();
			}

			//フォームのClosedイベント、ClosingイベントのタイミングでInvokeはできないのでこっちに移したった。
			Application.Exit();
        }
    }

    /// <summary>
    /// 管理画面からの接続通知を受け取るハンドラー
    /// </summary>
    [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
    public class MessageFilter : IMessageFilter
    {
		//終了要求 (WM_CLOSE)
		private const int WM_CLOSE = 0x0010;
		//リセット要求
		private const int WM_RESET = 0x8000;
		//再アクティベート要求
		private const int WM_REACTIVATE = 0x8001;

		#region 各種メソッド
		/// <summary>
		/// IMessageFilter.PreFilterMessage メソッドの実装
		/// </summary>
		/// <param name="m">処理しようとしている、Windowsメッセージを格納する Message。</param>
		/// <returns>メッセージをフィルタする場合は true、メッセージをフィルタで除去しない場合は false。
		/// </returns>
		public bool PreFilterMessage(ref Message m)
		{
			// 0x8000 and 0x8001 are WM_APP and the next number after it, the range Windows leaves
			// for application-defined messages. All three messages go through
			// LaunchClass.GetLaunchClass; returning false afterwards lets each message continue to
			// normal dispatch.
			if (m.Msg == WM_CLOSE)
			{
				System.Console.WriteLine("Processing the messages : " + m.Msg);
				Application.Exit();
			}
			else if (m.Msg == WM_RESET)
			{
				System.Console.WriteLine("Processing the messages : " + m.Msg);
				LaunchClass.GetLaunchClass.ResetSimulation();
			}
			else if(m.Msg == WM_REACTIVATE)
			{
				//Virfit I/Fを再アクティベート
				LaunchClass.GetLaunchClass.VirfitActivation();
			}

			// フィルターで、イベントを除去しません。
			return false;
		}
		#endregion
	}
}
