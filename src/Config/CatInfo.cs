/*
 * An inspector helper that places a cat sprite over an area background, and it also runs in edit
 * mode. OnValidate pushes the inspector choices of area, cat pose, position and scale onto the
 * scene objects. Update clamps the cat transform's position and copies the position and uniform
 * scale back into the inspector fields. The stored y is the negated local y, so moving down in the
 * scene shows as a positive number.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Config
{
	[ExecuteInEditMode]
	public class CatInfo : MonoBehaviour
	{
		[Serializable]
		private class Data
		{
			public App.Data.AreaData _areaData;

			public UITexture _areaBg;

			public List<CatData> _catData;

			public SpriteRenderer _catSprite;

			public Transform _cat;
		}

		[Serializable]
		private class CatData
		{
			[SerializeField]
			private int _id;

			[SerializeField]
			private Sprite _sprite;

			public int id
			{
				get
				{
					return _id;
				}
			}

			public Sprite sprite
			{
				get
				{
					return _sprite;
				}
			}
		}

		private enum AreaName
		{
			/// <summary>
			/// Values start at 1 and are compared with AreaData area Ids in OnValidate.
			/// </summary>
			団地 = 1,
			路地,
			公園,
			森,
			アパート,
			居間,
			和室,
			公民館,
			台所,
			駄菓子屋,
			地下道,
			学校,
			定食屋,
			民家,
			坂道,
			バス停,
			駅,
			病院,
			橋,
			旅館
		}

		private enum CatName
		{
			/// <summary>
			/// Values start at 1 and are matched against CatData ids in OnValidate.
			/// </summary>
			歩き1 = 1,
			歩き2,
			歩き3,
			立ち1,
			立ち2,
			眠り1,
			眠り2
		}

		[SerializeField]
		private Data _data;

		[SerializeField]
		private AreaName 場所リスト;

		[SerializeField]
		private CatName 影猫リスト;

		[SerializeField]
		private Vector2 影猫の位置;

		[SerializeField]
		private float 影猫の大きさ = 1f;

		private void Update()
		{
			Vector3 localPosition = _data._cat.localPosition;
			// The cat's local position is clamped to x 0..640 and y -690..0.
			localPosition.x = Mathf.Clamp(localPosition.x, 0f, 640f);
			localPosition.y = Mathf.Clamp(localPosition.y, -690f, 0f);
			_data._cat.localPosition = localPosition;
			影猫の位置 = new Vector2(localPosition.x, 0f - localPosition.y);
			float x = _data._cat.localScale.x;
			// Copying x into y forces a uniform scale, whatever y was set to in the scene.
			_data._cat.localScale = new Vector3(x, x, 1f);
			影猫の大きさ = x;
		}

		private void OnValidate()
		{
			// Both Find calls need a matching id, because a missing area or cat entry returns null
			// before .Background or .sprite is read.
			_data._areaBg.mainTexture = _data._areaData.AreaList.Find((App.Data.AreaData.Area a) => a.Id == (int)場所リスト).Background;
			_data._catSprite.sprite = _data._catData.Find((CatData a) => a.id == (int)影猫リスト).sprite;
			_data._cat.localPosition = new Vector3(影猫の位置.x, 0f - 影猫の位置.y, 0f);
			// Scale is clamped to 0..2 before it is applied to the transform.
			影猫の大きさ = Mathf.Clamp(影猫の大きさ, 0f, 2f);
			_data._cat.localScale = new Vector3(影猫の大きさ, 影猫の大きさ, 1f);
		}
	}
}
