/*
 * The rows of the dress-up items table. Every category of ScrollCategoryConfig with an item count
 * has one row per item, keyed "{category}_{n}" for n from 1 to that count (the "+1", "+2" or "+3"
 * after it counts the cancel, camera or reset icon, which has no row). An item's icon is the
 * category's icon name followed by n in three digits, in the category's item icon folder; Model
 * reads n back from those three digits. The items are free, except: item 1 of each part of the
 * suit the mini store sells (the parts Model.showNewGiftDress puts on) needs that purchase, the
 * last item of each category is unlocked by a rewarded video under its own key, and the one before
 * it costs 50 coins. Which items besides the suit are locked, and at what price, is given nowhere:
 * the video and coin locks are a plain choice.
 */
using System.Collections.Generic;

public partial class ScrollItemsConfig
{
	public static Dictionary<string, ScrollItemsConfig> Dic()
	{
		if (!msIsInit)
		{
			msIsInit = true;
			ScrollItemsConfig config = null;

			foreach (ScrollCategoryConfig category in ScrollCategoryConfig.Dic().Values)
			{
				if (category.itemsCount == "")
				{
					continue;
				}
				int count = int.Parse(category.itemsCount.Split('+')[0]);
				for (int i = 1; i <= count; i++)
				{
					config = new ScrollItemsConfig();
					config.key = category.key + "_" + i;
					config.isAtlas = category.isAtlas;
					config.isPutGuest = false;
					config.dragoutType = 0;
					config.modelName = "";
					config.IconScale = 1f;
					config.IconPosition = "";
					config.iconPath = category.itemsIconDirectory;
					config.IsDiyIcon = false;
					config.IconName = category.IconName + i.ToString("D3");
					config.IconChanged = "";
					config.IconDrag = config.IconName;
					config.contentFile = "";
					config.getType = 0;
					config.getTypeValue = "";
					config.IsUsedNow = "";
					config.EffectCount = 0;
					if (i == count)
					{
						config.getType = 1;
						config.getTypeValue = config.key;
					}
					else if (i == count - 1)
					{
						config.getType = 3;
						config.getTypeValue = "50";
					}
					msData.Add(config.key, config);
				}
			}

			foreach (string part in new string[] { "p001_hair", "p001_hat", "p001_tail", "p001_top", "p001_waist", "p001_wing", "p001_mask" })
			{
				config = msData[part + "_1"];
				config.getType = 9;
				config.getTypeValue = "";
			}
		}
		return msData;
	}
}
