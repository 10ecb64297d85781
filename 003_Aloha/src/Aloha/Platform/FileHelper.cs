using System;
using System.IO;

namespace Aloha.Platform
{
	public static class FileHelper
	{
		/// <summary>
		/// Sets the last write time (local time) of an existing file.
		/// </summary>
		public static void SetFileLastWriteTime(string filename, DateTime lastWriteTime)
		{
			File.SetLastWriteTime(filename, lastWriteTime);
		}
	}
}
