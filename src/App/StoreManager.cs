/*
 * Wraps an in-app purchase plugin for consumable products, with responseWait letting only one
 * request be outstanding at a time. Check initializes the plugin if needed, requests product data
 * and reports through its callback whether a product list arrived. Purchase buys one product and
 * consumes it on success. Every coroutine spins until responseWait clears before issuing its own
 * request.
 */
using UnityEngine;
using System.Collections;
using App.Data;

namespace App {
	public class StoreManager : ManagerBase<StoreManager> {
		public bool init { get; private set; }
		public bool responseWait { get; private set; }

		private StoreData storeData;
		public System.Collections.Generic.List<IAPProduct> productList { get; private set; }

		private void Awake() {
			base.Awake();
			init = false;
			responseWait = false;
		}

		private void Start() {
			storeData = Core.Singleton<DataManager>.Instance.storeData;
			Init(storeData.androidPublicKey);
		}

		private void OnApplicationQuit() {
			GoogleIAB.unbindService();
		}

		private void Init(string androidPublicKey) {
			IAP.init(androidPublicKey);
			init = true;
		}
		
		private void ProductUpdate(string[] iosProductIds, string[] androidProductIds) {
			StartCoroutine(_ProductUpdate(iosProductIds, androidProductIds));
		}

		private IEnumerator _ProductUpdate(string[] iosProductIds, string[] androidProductIds) {
			//接続待ち
			while(responseWait) {
				yield return null;
			}
			responseWait = true;
			// The callback clears the busy flag, stores the list and consumes every listed
			// product.
			IAP.requestProductData(iosProductIds, androidProductIds, productList => {
				responseWait = false;
				this.productList = productList;
				productList.ForEach(a => GoogleIAB.consumeProduct(a.productId));
			});
		}
		
		public void Check(System.Action<bool> callback) {
			StartCoroutine(_Check(callback));
		}
		
		private IEnumerator _Check(System.Action<bool> callback) {
			//接続待ち
			while(responseWait) {
				yield return null;
			}
			if(!init) {
				Init(storeData.androidPublicKey);
			}

			//接続待ち
			while(responseWait) {
				yield return null;
			}
			
			if(!init) {
				//ダメならfalse
				callback(false);
				yield break;
			}
			// Clearing the list first makes a null after the wait mean no product data came back;
			// StartCoroutine runs _ProductUpdate to its first yield at once, so responseWait is
			// already set when the loop below starts.
			productList = null;
			ProductUpdate(storeData.iosProductIds, storeData.androidProductIds);
			
			//接続待ち
			while(responseWait) {
				yield return null;
			}
			
			if(productList == null) {
				callback(false);
				yield break;
			}
			callback(true);
		}

		public void Purchase(string productId, System.Action<bool> callback) {
			StartCoroutine(_Purchase(productId, callback));
		}

		private IEnumerator _Purchase(string productId, System.Action<bool> callback) {
			//接続待ち
			while(responseWait) {
				yield return null;
			}
			responseWait = true;
			IAP.purchaseConsumableProduct(productId, (success, error) => {
				responseWait = false;
				if(success) {
					// The caller is told of success before the product is consumed.
					callback(true);
					Debug.Log ("p0x: GoogleIAB.consumeProduct");
					GoogleIAB.consumeProduct(productId);
				}
				else {
					Debug.Log("purchase error: " + error);
					callback(false);
				}
			});
		}
	}
}
