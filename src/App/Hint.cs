/*
 * Shows the hint view for an area when the active, unused hint belongs to that area. The player
 * can claim it by tapping once the view has been enabled longer than viewTime seconds. Claiming
 * marks the hint used, adds 2 health unless the hint is bad, and grants hint experience and the
 * hint fish bonus. It then reopens the map. Update hides the view as soon as the hint ends or is
 * used.
 */
using UnityEngine;

namespace App
{
	public class Hint : MonoBehaviour
	{
		[SerializeField]
		Data.TextData textData;
		[SerializeField]
		Data.BonusData bonusData;
		[SerializeField]
		GameObject hintView = null;
		[SerializeField]
		UILabel label = null;
		[SerializeField]
		UITexture uiTexture = null;
		[SerializeField]
		Texture smileFaceTexture = null;
		[SerializeField]
		Texture badFaceTexture = null;

		/// <summary>
		/// ヒント可視化までの時間
		/// </summary>
		[SerializeField]
		float viewTime = 3f;

		/// <summary>
		/// Seconds since the last enable; reset in OnEnable, so each showing waits viewTime again.
		/// </summary>
		float timer;

		void OnEnable ()
		{
			timer = 0f;
		}
		
		void Update ()
		{
			timer += Time.deltaTime;

			// 捜索状態が終了していたらヒント非表示
			if(!Archive.Hint.Active || Archive.Hint.Use) SetActive(false);
		}

		void OnClick ()
		{
			// 揃ったヒントオブジェを取得したとき
			if(Archive.Hint.Active && !Archive.Hint.Use && timer > viewTime)
			{
				// マネージャとアーカイブにぶち込んどく。
				HintManager.Instance.SetHint();
				// Setting Use before the rewards makes the condition above fail on any later tap,
				// so a hint can be claimed only once.
				Archive.Hint.Use = true;

				SetActive(false);

				if(!Archive.Hint.Bad) Archive.Player.health += 2;

				PlayerManager.Instance.AddExp(PlayerManager.Type.Hint);

				// Requires an entry of kind Hint in bonusData.fishList; its value is the number of
				// fish granted.
				Archive.Item.AddFish(bonusData.fishList.Find(a => a.kind == Data.BonusData.Kind.Hint).value);

				Main.Instance.OpenMapEvent();
			}
		}

		public void Set (int areaId)
		{
			if(Archive.Hint.Active && !Archive.Hint.Use && Archive.Hint.AreaId == areaId)
			{
				uiTexture.mainTexture = Archive.Hint.Bad ? badFaceTexture : smileFaceTexture;
				label.text = Archive.Hint.Bad ? textData.GetText("Area_Hint_Bad") : textData.GetText("Area_Hint_Smile");
				SetActive(true);
			}
			else
				SetActive(false);
		}

		/// <summary>
		/// Toggles both hintView and this object, so a hidden hint also stops updating and taking
		/// clicks until Set shows it again.
		/// </summary>
		void SetActive (bool flag)
		{
			hintView.SetActive(flag);
			gameObject.SetActive(flag);
		}
	}
}
