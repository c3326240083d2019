/*
 * Looks up shop prices for weapons and mission rewards in serialized tables, then turns a base
 * price into a buy or sell price. Both lookups search linearly, stop at the first match and fall
 * back to _defaultPrice when nothing matches. The result then goes through GetModifiedPrice, which
 * applies the purchase or sell factor first and then, if a difficulty table is assigned, that
 * table's adjustment. For example, a weapon listed at 12 with factors 1.0 and 0.5 costs 12 to buy
 * and 6 to sell before any difficulty change.
 */
using System;
using Rentetor.ValleLia.Difficulty;
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.WeaponMods;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Outpost
{
	[CreateAssetMenu(fileName = "OutpostItemPricesTable", menuName = "MetalSlug/PlayerRun/Outpost/OutpostItemPricesTable")]
	public class OutpostItemPricesTable : RentetorScriptableObject {
		/// <summary>
		/// Used when an id or reward has no row in its table, and still scaled by the mode factor
		/// afterwards.
		/// </summary>
		[SerializeField] private int _defaultPrice = 5;
		[SerializeField] private float _purchaseFactor = 1.0f;
		[SerializeField] private float _sellFactor = 0.5f;
		[SerializeField] private RewardPrice[] _rewardPrices;
		[SerializeField] private WeaponPrice[] _weaponPrices;
		[Header("Difficulty")]
		[SerializeField] private PricesDifficultyTable _difficultyTable;

		internal int GetWeaponPrice(string id, EOutpostPurchaseMode purchaseMode) {
			int price = _defaultPrice;
			// Ids are compared by exact string equality, so with duplicate ids the earliest row
			// wins.
			for (int i = 0, count = _weaponPrices.Length; i < count; i++) {
				if (_weaponPrices[i].id == id) {
					price = _weaponPrices[i].price;
					break;
				}
			}
			price = GetModifiedPrice(price, purchaseMode);
			return price;
		}

		internal int GetPrice(MissionReward reward, EOutpostPurchaseMode purchaseMode) {
			int price = _defaultPrice;
			for (int i = 0, count = _rewardPrices.Length; i < count; i++) {
				if (_rewardPrices[i].reward == reward) {
					price = _rewardPrices[i].price;
					break;
				}
			}
			price = GetModifiedPrice(price, purchaseMode);
			return price;
		}

		private int GetModifiedPrice(int price, EOutpostPurchaseMode purchaseMode) {
			// The factor is applied and rounded first, so the difficulty table always receives an
			// already rounded integer.
			int modifiedPrice = GetPrice(price, purchaseMode);
			if (_difficultyTable.IsNotNull()) {
				modifiedPrice = _difficultyTable.GetModifiedPrice(modifiedPrice);
			}
			return modifiedPrice;
		}

		private int GetPrice(int price, EOutpostPurchaseMode purchaseMode) {
			switch (purchaseMode) {
				case EOutpostPurchaseMode.Purchase:
					// Mathf.RoundToInt rounds the scaled value to the nearest integer, e.g. 7 *
					// 0.4 = 2.8 becomes 3.
					return Mathf.RoundToInt(price * _purchaseFactor);
				case EOutpostPurchaseMode.Sell:
					return Mathf.RoundToInt(price * _sellFactor);
				default:
					// Any mode other than Purchase and Sell throws instead of returning a price.
					throw new NotImplementedException(string.Format("No implementation for {0}", purchaseMode));
			}
		}
		
		[Serializable]
		private struct WeaponPrice {
			public string id;
			public int price;

			public override string ToString() {
				return $"{id}: {price} Coins";
			}
		}
		
		[Serializable]
		private struct RewardPrice {
			public MissionReward reward;
			public int price;
			
			public override string ToString() {
				return $"{reward}: {price} Coins";
			}
		}
	}
}
