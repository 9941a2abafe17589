/*
 * Scene controller base that adds no members beyond Core.Singleton<T>.
 */
using UnityEngine;

namespace App
{
	public abstract class ControllerBase<T> : Core.Singleton<T>
		where T : MonoBehaviour
	{

	}
}
