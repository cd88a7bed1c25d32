/*
 * On Unix, opens or creates a .lock file in the temp folder named after the given name and takes a
 * non-blocking exclusive flock. The descriptor is never closed, so the lock lasts until the
 * process exits.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace IXASimulator
{
	/// <summary>
	/// Mono (Linux) では名前付きミューテックスがプロセス間で共有されないため、
	/// 同じ名前のファイルロック (flock) で多重起動を判定する。Windows では何もしない。
	/// </summary>
	internal static class InstanceLock
	{
		[DllImport("libc")]
		private static extern int open(string path, int flags, int mode);

		[DllImport("libc")]
		private static extern int flock(int fd, int operation);

		// ロックを取れたら true (ロックはプロセスの終了まで保持)
		internal static bool Take(string name)
		{
			if (Environment.OSVersion.Platform != PlatformID.Unix)
			{
				return true;
			}
			// Backslashes become underscores, so a name like Global\X stays a single file name
			// inside the temp folder.
			int fd = open(Path.Combine(Path.GetTempPath(), name.Replace('\\', '_') + ".lock"), 0x42 /* O_RDWR|O_CREAT */, 438 /* 0666 */);
			return fd >= 0 && flock(fd, 6 /* LOCK_EX|LOCK_NB */) == 0;
		}
	}
}
