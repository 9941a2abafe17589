/*
 * Swaps one NGUI sprite between two configured sprite names and reports which of the two is
 * currently shown.
 */
using UnityEngine;
using Core;

namespace App.Utility
{
  public class NGUIButton : MonoBehaviour
  {
    [System.Serializable]
    public class SpriteName
    {
      [SerializeField]
      private string _active;
      [SerializeField]
      private string _inactive;

      // メソッド

      public string active { get { return _active; } }
      public string inactive { get { return _inactive; } }
    }

    [SerializeField]
		private UISprite _sprite;
    [SerializeField]
    private SpriteName _spriteName;

		// メソッド

		/// <summary>
    /// スプライトセット
    /// </summary>
    /// <param name="active">アクティブ</param>
		public void SetSprite(bool active)
    {
      sprite.spriteName = active ? spriteName.active : spriteName.inactive;
    }

    // プロパティ
    public UISprite sprite { get { return _sprite; } private set { _sprite = value; } }
    public SpriteName spriteName { get { return _spriteName; } }

    /// <summary>
    /// Both flags compare the sprite's current name, so both are false when some other name is set,
    /// and both are true if the two configured names are the same.
    /// </summary>
    public bool active { get { return sprite.spriteName == spriteName.active; } }
    public bool inactive { get { return sprite.spriteName == spriteName.inactive; } }
  }
}
