/*
 * Lets a navigation window close itself when it is asked to navigate to the WindowClose marker
 * string instead of a page. While attached, the behavior watches the window's Navigating event,
 * and for a close request it casts the extra data to bool, so that data must be a boolean. When it
 * is true, the navigation is cancelled and DialogResult is set to true before the window closes.
 * When it is false, the window closes with no result assigned.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Windows.Navigation;
using Fenrorex.Sel.Property.View;

namespace Fenrorex.Sel.Property.Behavior
{
    //==================================================
    /// <summary>
    /// ウインドウを閉じるビヘイビアクラス
    /// </summary>
    internal class WindowCloseBehavior :
        System.Windows.Interactivity.Behavior<System.Windows.Navigation.NavigationWindow>
    {
        //--------------------------------------------------
        #region 定数

        /// <summary>ウィンドウを閉じるを示すコンテントの文字列</summary>
        public static readonly string WindowClose = "WindowClose";
        #endregion

        //--------------------------------------------------
        #region イベント処理

        /// <summary>
        /// アタッチ
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();

            // The handler is removed again in OnDetaching, so Navigating events from a window the
            // behavior has left no longer reach it.
            base.AssociatedObject.Navigating += NavigationWindowClose;
        }

        /// <summary>
        /// デタッチ
        /// </summary>
        protected override void OnDetaching()
        {
            base.OnDetaching();

            base.AssociatedObject.Navigating -= NavigationWindowClose;
        }

        /// <summary>
        /// ウインドウを閉じるイベント処理
        /// </summary>
        /// <param name="sender">センダー</param>
        /// <param name="e">イベントパラメータ</param>
        private void NavigationWindowClose(object sender, NavigatingCancelEventArgs e)
        {
            // 遷移先がウインドウを閉じる指示ならば
            if (WindowClose.Equals(e.Content))
            {
                // 追加データが真ならば結果値を設定する
                if ((bool) e.ExtraData)
                {
                    // 遷移をキャンセルする
                    e.Cancel = true;

                    // 結果値
                    base.AssociatedObject.DialogResult = (bool) e.ExtraData;
                }

                // アタッチされたウインドウを閉じる
                base.AssociatedObject.Close();
            }
        }
        #endregion
    }
}
