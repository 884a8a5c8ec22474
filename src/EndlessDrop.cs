/*
 * Picks one reward for a killed enemy from a drop-table row with five weighted slots. GetDrop
 * copies the row's five type/id/count/weight columns into DropItem values and then picks one slot
 * by comparing a uniform random number with the cumulative weight fractions.
 */
using UnityEngine;
using static GoodsFactory;

/// <summary>
/// 无尽模式击杀敌人掉落的奖励
/// </summary>
public class EndlessDrop  {
		public struct DropItem
		{
				/// <summary>
				/// 掉落物品类型(金币、道具)
				/// </summary>
				public Types type;
				// 掉落物品ID
				public int UniqueID;
				// 掉落物品数量
				public int Count;
				// 掉落物品权重
				public int Weight;
		}


		public static DropItem GetDrop (int dropID)
		{
				DropConfig config = ConfigDataHelper.GetConfigDataById<DropConfig> (DropConfig.tableName, (int)dropID);
				// Slot i takes columns type(i+1), id(i+1), num(i+1) and weight(i+1) of the config
				// row.
				DropItem[] drops = new DropItem[5];

				for (int i = 0; i < 5; i++) {
						if (i == 0) {
								drops [i].type = (Types)config.type1;
								drops [i].UniqueID = config.id1;
								drops [i].Count = config.num1;
								drops [i].Weight = config.weight1;
						} else if (i == 1) {
								drops [i].type = (Types)config.type2;
								drops [i].UniqueID = config.id2;
								drops [i].Count = config.num2;
								drops [i].Weight = config.weight2;
						} else if (i == 2) {
								drops [i].type = (Types)config.type3;
								drops [i].UniqueID = config.id3;
								drops [i].Count = config.num3;
								drops [i].Weight = config.weight3;
						} else if (i == 3) {
								drops [i].type = (Types)config.type4;
								drops [i].UniqueID = config.id4;
								drops [i].Count = config.num4;
								drops [i].Weight = config.weight4;
						} else if (i == 4) {
								drops [i].type = (Types)config.type5;
								drops [i].UniqueID = config.id5;
								drops [i].Count = config.num5;
								drops [i].Weight = config.weight5;
						}
				}

				// The sum is a float, so each Weight / sum below is a fractional share, not an
				// integer division.
				float sum = drops [0].Weight + drops [1].Weight + drops [2].Weight + drops [3].Weight + drops [4].Weight;
				float rand = Random.Range (0f, 1f);
				// Cumulative thresholds: weights 10,20,30,40,0 give 0.1, 0.3, 0.6, 1.0. A roll of
				// 0.25 falls past 0.1 but within 0.3, so slot 1 is returned.
				if (rand <= drops [0].Weight / sum) {
						return drops [0];
				} else if (rand <= (drops [0].Weight + drops [1].Weight) / sum) {
						return drops [1];
				} else if (rand <= (drops [0].Weight + drops [1].Weight + drops [2].Weight) / sum) {
						return drops [2];
				} else if (rand <= (sum - drops [4].Weight) / sum) {
						return drops [3];
				} else {
						return drops [4];
				}
		}
}
