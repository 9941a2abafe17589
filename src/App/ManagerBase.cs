using UnityEngine;
using Core;

namespace App {
	/// <summary>
	/// 各マネージャークラスのベースクラス
	/// T：継承先クラス名
	/// </summary>
	public abstract class ManagerBase<T> : Singleton<T> where T : MonoBehaviour {

	}
}
