// Stand-in for SimpleDiskUtils (asset-store plug-in): free space of the real drive holding the app's data folder.
using System.IO;
using UnityEngine;

namespace SimpleDiskUtils
{
	public static class DiskUtils
	{
		// Free megabytes.
		public static int CheckAvailableSpace(bool isExternalStorage = true)
		{
			return (int)(new DriveInfo(Path.GetFullPath(Application.persistentDataPath)).AvailableFreeSpace / (1024 * 1024));
		}
	}
}
