/*
 * Turns a WPF window's minimize or maximize button on or off by switching WS_MINIMIZEBOX or
 * WS_MAXIMIZEBOX in the native window style. Both public helpers go through SetFlag, which reads
 * the style with GetWindowLong, sets or clears the one bit and writes the whole value back, so the
 * other style bits keep their values.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace RselAxesSetting.Views
{
    internal static class NativeMethods
    {
        internal const int GWL_STYLE = -16;
        internal const uint WS_SYSMENU = 0x80000;
        internal const uint WS_MINIMIZEBOX = 0x20000;
        internal const uint WS_MAXIMIZEBOX = 0x10000;
        [DllImport("user32")]
        internal static extern uint GetWindowLong(IntPtr hWnd, int index);
        [DllImport("user32")]
        internal static extern uint SetWindowLong(IntPtr hWnd, int index, uint dwLong);

        /// <summary>
        /// Minimizeボタンの表示・非表示設定を行います。
        /// </summary>
        /// <param name="window"></param>
        /// <param name="canMinimize"></param>
        internal static void CanMinimize(Window window, bool canMinimize)
        {
            SetFlag(window, WS_MINIMIZEBOX, canMinimize);
        }

        /// <summary>
        /// Maximizeボタンの表示・非表示設定を行います。
        /// </summary>
        /// <param name="window"></param>
        /// <param name="canMaximize"></param>
        internal static void CanMaximize(Window window, bool canMaximize)
        {
            SetFlag(window, WS_MAXIMIZEBOX, canMaximize);
        }

        private static void SetFlag(Window window, uint flag, bool isActive)
        {
            // Before the window has an HwndSource, such as before SourceInitialized, the handle is
            // null and the call does nothing, so callers must run once the window has a handle.
            IntPtr? handle = (PresentationSource.FromVisual(window) as HwndSource)?.Handle;
            if (handle != null)
            {
                // 現在のウィンドウ スタイル属性を取得
                uint currentValue = GetWindowLong(handle.Value, GWL_STYLE);

                // Example: style 0x30000 (both boxes) with flag 0x10000 and isActive false becomes
                // 0x20000.
                if (isActive)
                {
                    // 現在の設定にフラグを追加
                    currentValue |= flag;
                }
                else
                {
                    // 現在の設定からフラグを除去
                    currentValue &= ~flag;
                }

                // ウィンドウ スタイル属性を設定
                SetWindowLong(handle.Value, GWL_STYLE, currentValue);
            }
        }
    }
}
