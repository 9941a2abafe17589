/*
 * Runs at startup to choose which save file to load, between an internal path and an SD card path,
 * and then opens the Main scene. When neither file exists it loads directly. When exactly one
 * exists, that file is moved to the folder chosen by folderType if it sits in the other one, and
 * then Main loads. When both exist, the screen fades in and taps are unblocked so the player can
 * pick one. UseVer1_1 keeps the SD card file and UseVer1_2 keeps the local one; each deletes both
 * files, saves the chosen data to the active folder and loads Main one second later. tapBan keeps
 * input blocked at all other times.
 */
using System.IO;
using App.Archive;
using App.Data;
using UnityEngine;

namespace App
{
	public class Boot : MonoBehaviour
	{
		private enum FolderType
		{
			Local,
			SDCard
		}

		[SerializeField]
		private BoxCollider tapBan;

		[SerializeField]
		private GameObject boot;

		/// <summary>
		/// Decides which path LoadMain reads and which folder the migration and choice handlers
		/// write to.
		/// </summary>
		private static readonly Boot.FolderType folderType = Boot.FolderType.Local;

		private static readonly string LocalFilePath = "/data/data/jp.co.norvora.yamishibai2/files/archive";

		private static readonly string SDCardFilePath = "/mnt/sdcard/Android/data/jp.co.norvora.yamishibai2/files/archive";

		private bool localData
		{
			get
			{
				return File.Exists(LocalFilePath);
			}
		}

		private bool sdCardData
		{
			get
			{
				return File.Exists(SDCardFilePath);
			}
		}

		private void Awake()
		{
			Debug.Log("Awake ()");
			// Taps are blocked from the first frame until Start has decided what to do.
			tapBan.enabled = true;
		}

		private void Start()
		{
			Debug.Log("Start ()");
			Core.NGUIScreenManager.Hide();
			Debug.Log("LocalFilePath: " + LocalFilePath);
			Debug.Log("SDCardFilePath: " + SDCardFilePath);
			Debug.Log("localData:" + localData);
			Debug.Log("sdCardData: " + sdCardData);
			Debug.Log("folderType: " + folderType);
			if (localData && sdCardData)
			{
				Debug.Log("ローカルにもSDカードにもデータがある.");
				Core.NGUIScreenManager.Fadein();
				// Only this branch leaves taps unblocked, so the player can call UseVer1_1 or
				// UseVer1_2.
				tapBan.enabled = false;
			}
			else if (!localData && !sdCardData)
			{
				Debug.Log("ローカルにもSDカードにもデータが無い.");
				LoadMain();
			}
			else if (localData && !sdCardData)
			{
				Debug.Log("ローカルにデータがある.");
				if (folderType == Boot.FolderType.SDCard)
				{
					Core.Archive.Load(LocalFilePath);
					// The data is deleted after it is loaded into memory and before it is saved
					// elsewhere, so only the destination copy remains.
					File.Delete(LocalFilePath);
					Core.Archive.Save(SDCardFilePath);
				}
				LoadMain();
			}
			else if (!localData && sdCardData)
			{
				Debug.Log("SDカードにデータがある.");
				if (folderType == Boot.FolderType.Local)
				{
					Core.Archive.Load(SDCardFilePath);
					File.Delete(SDCardFilePath);
					Core.Archive.Save(LocalFilePath);
				}
				LoadMain();
			}
		}

		public void UseVer1_1()
		{
			Debug.Log("UseVer1_1 ()");
			tapBan.enabled = true;
			// Keeps the SD card data. Both files are deleted, then the data is written back to the
			// folderType path.
			Core.Archive.Load(SDCardFilePath);
			File.Delete(LocalFilePath);
			File.Delete(SDCardFilePath);
			Core.Archive.Save((folderType != Boot.FolderType.Local) ? SDCardFilePath : LocalFilePath);
			Core.NGUIScreenManager.Fadeout();
			LoadMainInvoke();
		}

		public void UseVer1_2()
		{
			Debug.Log("UseVer1_2 ()");
			tapBan.enabled = true;
			// Keeps the local data, with the same delete-then-save order as UseVer1_1.
			Core.Archive.Load(LocalFilePath);
			File.Delete(LocalFilePath);
			File.Delete(SDCardFilePath);
			Core.Archive.Save((folderType != Boot.FolderType.Local) ? SDCardFilePath : LocalFilePath);
			Core.NGUIScreenManager.Fadeout();
			LoadMainInvoke();
		}

		private void LoadMain()
		{
			Debug.Log("LoadMain ()");
			// FilePath must be set before the parameterless Load, which reads from it.
			Core.Archive.FilePath = ((folderType != Boot.FolderType.Local) ? SDCardFilePath : LocalFilePath);
			Core.Archive.Load();
			boot.SetActive(false);
			Debug.Log("Go Scene Main");
			Application.LoadLevel("Main");
		}

		private void LoadMainInvoke()
		{
			Debug.Log("LoadMainInvoke ()");
			// Invoke calls the method by its string name, so renaming LoadMain would break this
			// call without a compile error. The scene loads one second after Fadeout is started.
			Invoke("LoadMain", 1f);
		}
	}
}
