/*
 * Settings screen controller. Each switch event flips one Archive.Setting flag, refreshes that
 * button's sprite from the new value and plays the switch sound. Other events open the how-to
 * list, the credits or the ad view, or close the screen through Main. Start sets the gimmick
 * warning sprite and syncs all three buttons with the saved settings. OnEnable picks the BGM by
 * whether an enemy search is active.
 */
using UnityEngine;
using App.Utility;
using App.Window;

namespace App
{
	public class SettingController : ControllerBase<SettingController>
	{
		[SerializeField]
		NGUIButton gimmickButton = null;

		[SerializeField]
		NGUIButton audioButton = null;

		[SerializeField]
		NGUIButton vibrateButton = null;
		
		[SerializeField]
		UISprite gimmickWarning = null;
		[SerializeField]
		string gimmickWarningNameA = null;
		[SerializeField]
		string gimmickWarningNameB = null;

		void Start ()
		{
			gimmickWarning.spriteName = gimmickWarningNameA;
			// Sizes the warning sprite to the image just assigned.
			gimmickWarning.MakePixelPerfect();

			GimmickSpriteUpdate();
			AudioSpriteUpdate();
			VibrateSpriteUpdate();
		}

		void OnEnable ()
		{
			// 捜索状態じゃないなら
			if (!Archive.Enemy.Active)
				AudioManager.Instance.bgm.MapAndArea();
			else
				AudioManager.Instance.bgm.EnemyAdvent();
		}

		void GimmickSpriteUpdate ()
		{
			gimmickButton.SetSprite(Archive.Setting.Gimmick);
		}
		
		void AudioSpriteUpdate ()
		{
			audioButton.SetSprite(Archive.Setting.Audio);
		}
		
		void VibrateSpriteUpdate ()
		{
			vibrateButton.SetSprite(Archive.Setting.Vibrate);
		}
		
		public void GimmickSwitchEvent ()
		{
			Archive.Setting.Gimmick = !Archive.Setting.Gimmick;
			GimmickSpriteUpdate();

			AudioManager.Instance.se.SettingSwitch();
		}
		
		public void AudioSwitchEvent ()
		{
			Archive.Setting.Audio = !Archive.Setting.Audio;
			AudioSpriteUpdate();
			
			AudioManager.Instance.se.SettingSwitch();
		}
		
		public void VibrateSwitchEvent ()
		{
			Archive.Setting.Vibrate = !Archive.Setting.Vibrate;
			VibrateSpriteUpdate();

			// Vibrate is called after the flag flips, whether the setting was turned on or off.
			VibrateManager.Instance.Vibrate();

			AudioManager.Instance.se.SettingSwitch();
		}

		public void HowToViewEvent ()
		{
			TutorialList.Instance.Open();
			// Logs the how-to screen view to Google Analytics under a fixed screen name.
			GoogleAnalytics.instance.LogScreen("06-1 How to play");
		}

		public void AdViewEvent ()
		{
			GameFeatObserver.View();
		}

		public void CreditViewEvent ()
		{
			CreditWindow.Instance.Open();
		}

		public void CloseEvent ()
		{
			Main.Instance.CloseSettingEvent();
			AudioManager.Instance.se.SettingClose();
		}
	}
}
