/*
 * Starts the CatIcon animation at a random point and speed on each enable, so icons do not move in
 * step.
 */
using UnityEngine;
using Core;

namespace App
{
	public class MapCatIcon : MonoBehaviour
	{
		void OnEnable ()
		{
			animation["CatIcon"].normalizedTime = Tools.Random.Value;
			animation["CatIcon"].speed = Tools.Random.Float(0.9f, 1.1f);
		}
	}
}
