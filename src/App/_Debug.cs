/*
 * Debug tools: _Debug loads the scene named Debug, and _SceneDebug backs that scene's buttons.
 * Each event edits the saved player, item or enemy values in Archive. The player and item events
 * then refresh the five labels from Archive, while the enemy capture events do not refresh labels.
 */
using UnityEngine;
using App.Data;

namespace App
{
  public class _Debug : MonoBehaviour
  {
    // メソッド

    /// <summary>
    /// Debugシーンを開く
    /// </summary>
    public void OpenDebugEvent()
    {
      // Loads by name, so a scene named Debug must be in the build.
      Application.LoadLevel("Debug");
    }
  }

  public class _SceneDebug : MonoBehaviour
  {
    [SerializeField]
    private EnemyData enemyData;
    [SerializeField]
    private UILabel level;
    [SerializeField]
    private UILabel exp;
    [SerializeField]
    private UILabel hp;
    [SerializeField]
    private UILabel can;
    [SerializeField]
    private UILabel fish;

    // メソッド

    /// <summary>
    /// 初期化
    /// </summary>
    private void Start()
    {
      // Labels are filled once at start, and afterwards only by the events below.
      LabelUpdate();
    }

    /// <summary>
    /// ラベル更新
    /// </summary>
    private void LabelUpdate()
    {
      level.text = Archive.Player.level.ToString();
      exp.text = Archive.Player.exp.ToString();
      // Health is shown halved, so a stored 5 reads as 2.5.
      hp.text = (Archive.Player.health / 2f).ToString();
      can.text = Archive.Item.CanNum.ToString();
      fish.text = Archive.Item.FishNum.ToString();
    }

    // イベントメソッド

    /// <summary>
    /// レベルアップ
    /// </summary>
    public void EventLevelUp()
    {
      // The level and health events change the field directly by one; the other events go through
      // Archive's add and sub methods with fixed amounts.
      ++Archive.Player.level;
      LabelUpdate();
    }

    /// <summary>
    /// レベルダウン
    /// </summary>
    public void EventLevelDown()
    {
      --Archive.Player.level;
      LabelUpdate();
    }

    /// <summary>
    /// 経験値増加
    /// </summary>
    public void EventExpUp()
    {
      Archive.Player.AddExp(100);
      LabelUpdate();
    }

    /// <summary>
    /// 経験値減少
    /// </summary>
    public void EventExpDown()
    {
      Archive.Player.SubExp(100);
      LabelUpdate();
    }

    /// <summary>
    /// HP増加
    /// </summary>
    public void EventHpUp()
    {
      ++Archive.Player.health;
      LabelUpdate();
    }

    /// <summary>
    /// HP減少
    /// </summary>
    public void EventHpDown()
    {
      --Archive.Player.health;
      LabelUpdate();
    }

    /// <summary>
    /// かん増加
    /// </summary>
    public void EventCanUp()
    {
      Archive.Item.AddCan(10);
      LabelUpdate();
    }

    /// <summary>
    /// かん減少
    /// </summary>
    public void EventCanDown()
    {
      Archive.Item.SubCan(10);
      LabelUpdate();
    }

    /// <summary>
    /// さかな増加
    /// </summary>
    public void EventFishUp()
    {
      Archive.Item.AddFish(100);
      LabelUpdate();
    }

    /// <summary>
    /// さかな減少
    /// </summary>
    public void EventFishDown()
    {
      Archive.Item.SubFish(100);
      LabelUpdate();
    }

		/// <summary>
		/// レベルアップチェック
		/// </summary>
		public void LvUpCheck()
		{
			// At MaxLevel it returns without touching exp.
			if (Archive.Player.level == Archive.Player.MaxLevel)
			{
				return;
			}

			var nextExp = Archive.Player.expTable.nextExp;
			// The amount is the gap to nextExp minus one: nextExp 300 and exp 120 give 179, so exp
			// lands one short of nextExp when AddExp adds the amount as given.
			var addExp = (nextExp - Archive.Player.exp) - 1;

			Archive.Player.AddExp(addExp);
			LabelUpdate();
		}

    /// <summary>
    /// 敵を捕獲する（０匹～）
    /// </summary>
    public void EventEnemyGet0()
    {
      // Sets rather than adds: every enemy in enemyData gets a capture count of exactly 0, and the
      // other EventEnemyGet methods do the same with 4, 9, 19, 29 and 50.
      enemyData.EnemyList.ForEach((EnemyData.Enemy a) =>
      {
        Archive.Enemy.SetCaptureNum(a.Id, 0);
      });
    }

    /// <summary>
    /// 敵を捕獲する（４匹～）
    /// </summary>
    public void EventEnemyGet4()
    {
      enemyData.EnemyList.ForEach((EnemyData.Enemy a) =>
      {
        Archive.Enemy.SetCaptureNum(a.Id, 4);
      });
    }

    /// <summary>
    /// 敵を捕獲する（９匹～）
    /// </summary>
    public void EventEnemyGet9()
    {
      enemyData.EnemyList.ForEach((EnemyData.Enemy a) =>
      {
        Archive.Enemy.SetCaptureNum(a.Id, 9);
      });
    }

    /// <summary>
    /// 敵を捕獲する（１９匹～）
    /// </summary>
    public void EventEnemyGet19()
    {
      enemyData.EnemyList.ForEach((EnemyData.Enemy a) =>
      {
        Archive.Enemy.SetCaptureNum(a.Id, 19);
      });
    }

    /// <summary>
    /// 敵を捕獲する（２９匹～）
    /// </summary>
    public void EventEnemyGet29()
    {
      enemyData.EnemyList.ForEach((EnemyData.Enemy a) =>
      {
        Archive.Enemy.SetCaptureNum(a.Id, 29);
      });
    }

		/// <summary>
		/// 敵を捕獲する（50匹～）
		/// </summary>
		public void EventEnemyGet50()
		{
			enemyData.EnemyList.ForEach((EnemyData.Enemy a) =>
			{
				Archive.Enemy.SetCaptureNum(a.Id, 50);
			});
		}

    /// <summary>
    /// 敵を捕獲する（レア）
    /// </summary>
    public void EventEnemyGetRare()
    {
      enemyData.EnemyList.ForEach((EnemyData.Enemy a) =>
      {
        // Sets the rare capture flag for every enemy in enemyData.
        Archive.Enemy.SetCaptureRare(a.Id, true);
      });
    }

    /// <summary>
    /// リセット
    /// </summary>
    public void EventReset()
    {
      // Deletes all saved Archive data, then redraws the labels from whatever Archive now returns.
      Core.Archive.DeleteAll();
      LabelUpdate();
    }

    /// <summary>
    /// 戻る
    /// </summary>
    public void EventBack()
    {
      // Returns to the scene named Main.
      Application.LoadLevel("Main");
    }
  }
}
