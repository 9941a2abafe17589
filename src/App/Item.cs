/*
 * Shop entry that shows one ItemData item and keeps its buy sprite current every frame. SaleCheck
 * picks buy-yes or buy-no from the item's kind and the player's currency. While summons are
 * blocked, it overrides that choice with a grey buy-no. The sale flag comes from the final sprite
 * name and gates OnClick, which passes the item to ShopController and plays the purchase sound.
 */
using UnityEngine;

namespace App
{
	public class Item : MonoBehaviour
	{
		[SerializeField]
		UILabel nameLabel = null;

		[SerializeField]
		UILabel messageLabel = null;

		[SerializeField]
		UILabel costLabel = null;

		[SerializeField]
		UISprite iconSprite = null;

		[SerializeField]
		UISprite buySprite = null;

		[SerializeField]
		SpriteName spriteName;

		Data.ItemData.Item item = null;

		bool sale = false;
		
		void Update ()
		{
			// Checked every frame because currency and summon state can change while the shop is
			// open; skipped until Init sets the item.
			if(item != null)
				SaleCheck();
		}

		void OnClick ()
		{
			if(sale)
			{
				ShopController.Instance.Purchase(item);
				AudioManager.Instance.se.ShopBuy();
			}
		}

		public void Init (Data.ItemData.Item item)
		{
			this.item = item;

			name = string.Format("Item_{0:D2}", item.id);
			nameLabel.text = item.name;
			messageLabel.text = item.message;
			
			costLabel.text = item.cost.ToString();

			// Can items show a yen prefix, e.g. cost 120 displays as "￥120".
			if (item.kind == Data.ItemData.Kind.Can)
				costLabel.text = "￥" + costLabel.text;

			iconSprite.spriteName = item.spriteName;
			iconSprite.MakePixelPerfect();

			SaleCheck();
		}

		void SaleCheck ()
		{
			// キャットフードなら
			if (item.kind == Data.ItemData.Kind.Can)
				buySprite.spriteName = spriteName.buyYes;
			// 闇マネーなら（闇マネーになったしキャットフード以外）
			else if(item.kind == Data.ItemData.Kind.Fish)
				buySprite.spriteName = Archive.Item.CanNum >= item.cost ? spriteName.buyYes : spriteName.buyNo;
			// カーリングなら
			else if(item.kind == Data.ItemData.Kind.Item)
				buySprite.spriteName = Archive.Item.FishNum >= item.cost ? spriteName.buyYes : spriteName.buyNo;

			// Reset to white on every check, so a grey tint from an earlier blocked state clears
			// once the block lifts.
			buySprite.color = Color.white;

			switch (item.type)
			{
			// Enemy summons are blocked during an enemy search, and the cat summon while
			// Archive.Item.CatSummon is set. Both cases show buy-no in grey, whatever the currency
			// allows.
			case Data.ItemData.Type.EnemySummon:
			case Data.ItemData.Type.EnemySummonGroup: if(Archive.Enemy.Active) { buySprite.spriteName = spriteName.buyNo; buySprite.color = Color.gray; } break;
			case Data.ItemData.Type.CatSummon: if(Archive.Item.CatSummon) { buySprite.spriteName = spriteName.buyNo; buySprite.color = Color.gray; } break;
			}

			buySprite.MakePixelPerfect();
			// If the kind matches none of the three cases above, the sprite keeps its previous
			// name, and sale follows whatever that name is.
			sale = buySprite.spriteName == spriteName.buyYes;
		}

		/// <summary>
		/// Inspector-set pair of sprite names, exposed read-only.
		/// </summary>
		[System.Serializable]
		class SpriteName
		{
			[SerializeField]
			string _buyYes;
			[SerializeField]
			string _buyNo;

			public string buyYes { get { return _buyYes; } }
			public string buyNo { get { return _buyNo; } }
		}
	}
}
