/*
 * Tests whether a folder accepts new files by creating, writing and deleting a throwaway file in
 * it. Any failure along the way, including a missing folder or an exception from the path itself,
 * yields false instead of propagating.
 */
using System;
using System.IO;

namespace CALTETIX.Softphone.DataMeeting.Common
{
	public static class FolderAccessUtil
	{
		/// <summary>
		/// 指定のフォルダにファイルの作成ができるかを調べる。
		/// </summary>
		/// <param name="dirPath">フォルダパス</param>
		/// <returns>作成可能ならばtrue、不可能ならばfalse</returns>
		public static bool CanSave(string dirPath)
		{
			StreamWriter writer = null;
			try
			{
				DirectoryInfo dirInfo = new DirectoryInfo(dirPath);
				if (!dirInfo.Exists)
				{
					return false;
				}

				Guid guid = Guid.NewGuid();
				string randomFileName = null;
				string rootName;
				do 
				{
					// The name is the first 11 characters of the GUID text: eight hex digits, a
					// hyphen and two more.
					rootName = guid.ToString().Substring(0, 11);
					randomFileName = Path.Combine(dirPath, rootName);
				} while (File.Exists(randomFileName));	// ファイル名の重複を避ける

				try
				{
					using (writer = File.CreateText(randomFileName))
					{
						if (writer == null)
						{
							return false;
						}
						// 書けなければExceptionを吐く
						writer.WriteLine("file access test");
						writer.Close();
					}
					
					File.Delete(randomFileName);
				}
				catch
				{
					if (writer != null)
					{
						writer.Close();
						File.Delete(randomFileName);
					}
					return false;
				}
			}
			catch
			{
				return false;
			}

			return true;
		}
	}
}
