/*
 * Draws three lobby panels with Unity's immediate-mode GUI, so every method runs on each GUI pass
 * and rebuilds its layout from Screen size fractions: the item shop detail panel with buy or equip
 * controls, the supply tab with its loadout boxes, and the training skill list. DrawSupplyTab
 * calls DrawSupplyInfo for the highlighted row, and DrawTrainingTab passes the selected skill,
 * slot and lock flag to DrawSkillInfo. The methods share selection state held on the class,
 * chiefly selectedTab, selectedItem, selectedDuration, selectedSkill and localCharSlot, and this
 * state carries clicks from one frame into the next. Each method saves GUI.color on entry and
 * restores it before returning.
 */
using UnityEngine;

public partial class LobbyManager : MonoBehaviour
{
	/// <summary>
	/// Draws the attribute panel for one catalog item, then picks its purchase control. The control
	/// depends on isLevelLocked first, then on the player's inventory entry state.
	/// </summary>
	void DrawItemInfo(ItemCatalog.CatalogItem item, bool isLevelLocked = false)
	{
		// Kept so the tint can be restored on both exits: the level-locked early return and the
		// end of the method.
		Color col = GUI.color;
		// unit is a tenth of the screen height; at 1080 px it is 108, so the panel starts at y 270
		// and is 518.4 tall.
		float unit = Screen.height * 0.1f;
		
		Rect rect = new Rect(Screen.width * 0.73f, unit * 2.5f, Screen.width * 0.2f, unit * 4.8f);

		// The header takes 10% of the panel height and ends exactly at rect.y, so it sits directly
		// on top of the panel.
		Rect labelRect = new Rect(rect.x, rect.y - rect.height * 0.1f, rect.width, rect.height * 0.1f);
		FillRect(labelRect, Color.black);
		GUI.Label(labelRect, " Attribute", ScreenLayout.inst.GetSkin().GetStyle("Text18Italic"));

		GUI.color = new Color(0, 0, 0, 0.3f);
		// The background is 1.1 panel heights tall, so it also covers the expiry text placed at
		// 0.96 of the height.
		GUI.DrawTexture(new Rect(rect.x, rect.y, rect.width, rect.height*1.1f), m_imgList[1]);

		Rect labelLevelRect = new Rect(rect.xMax - rect.width*0.15f, rect.y, rect.width*0.15f, rect.height*0.08f);
		GUI.color = new Color(1, 1, 1, 0.9f);
		GUI.Label(labelLevelRect, "Lv." + item.level.ToString(), ScreenLayout.inst.GetSkin().GetStyle("Text8Middle"));

		Rect label2 = new Rect(rect.x, rect.y + rect.height*0.07f, rect.width, rect.height*0.08f);
		
		GUI.color = new Color(1, 1, 1, 0.9f);
		GUI.Label(label2, item.name, ScreenLayout.inst.GetSkin().GetStyle("Text16"));

		//draw icon
		GUI.DrawTexture(new Rect(rect.x + rect.width*0.18f, rect.y + rect.height*0.15f, rect.width*0.6f, rect.height*0.2f), item.icon);


		Rect labelRect2 = new Rect(rect.x + rect.width*0.18f, rect.y + rect.height*0.2f, rect.width*0.8f, rect.height*0.08f);
		// The loop index j chooses both the stat and the row position. A row whose GetOwnedItem(j)
		// returns null is skipped, but the rows after it keep their places, so the skipped row
		// leaves a gap.
		for (int j = 0; j < 6; j++)
		{
			PlayerInventory.OwnedItem ownedItem = PlayerInventory.inst.GetOwnedItem(j);
			if (ownedItem == null)	continue;
			
			string label = "DAMAGE";
			int value = 0;
			// Every stat is divided by 100, so values are read on a 0–100 scale; for example, an
			// accuracy of 65 fills 65% of the track.
			float progress = 0;

			switch (j)
			{
				case 1: label = "ACCURACY"; value = item.accuracy; progress = value / 100.0f; break;
				case 2: label = "REFIRE"; value = item.refire; progress = value / 100.0f; break;
				case 3: label = "RECOIL"; value = item.recoil; progress = value / 100.0f; break;
				case 4: label = "WEIGHT"; value = item.weight; progress = value / 100.0f; break;

				case 5: label = "AMMO"; value = item.ammo; progress = value / 100.0f; break;
				
				default: value = item.damage; progress = value / 100.0f; break;
			}

			GUI.color = new Color(1, 1, 1, 0.8f);

			// Rows start two row-steps below labelRect2; for j=0 the offset is 2×1.1 = 2.2 label
			// heights.
			Rect lRect = new Rect(labelRect2.x, labelRect2.y + (j+2) * labelRect2.height*1.1f, labelRect2.width, labelRect2.height);
			GUI.Label(lRect, label, ScreenLayout.inst.GetSkin().GetStyle("Text8"));

			float nextraw = 0;
			Rect lRect2 = new Rect(lRect.x + lRect.width*0.72f, lRect.y, lRect.width, lRect.height);
			// Only rows 0–4 show a number and a bar. Row 5, the ammo row, instead shows a
			// "value/maxAmmo" text in the else branch below.
			if (j < 5)
			{
				GUI.Label(lRect2, value.ToString(), ScreenLayout.inst.GetSkin().GetStyle("Text8"));
				// For a Recon with a sniper, accuracy gets a "+5" bonus drawn as an orange extension
				// of 0.05 (5 of 100) after the white bar.
				if (localCharSlot == (int)PlayerNode.CLASSTYPE.RECON && item.classIndex == (int)GearManager.GEARTYPE.SNIPER && j == 1)
				{
					nextraw = 0.05f;
					GUI.color = new Color(1, 0.5f, 0, 1);
					GUI.Label(new Rect(lRect2.x + lRect2.width*0.1f, lRect2.y, lRect2.width, lRect2.height),
						"(+5)", ScreenLayout.inst.GetSkin().GetStyle("Text8"));
				}
			}


			// Restores white at the alpha the method started with, so the orange tint from the
			// bonus label does not carry into the bars.
			GUI.color = new Color(1, 1, 1, col.a);

			Rect lineRect = new Rect(lRect.x, lRect.y + lRect.height*0.82f, lRect.width*0.82f, lRect.height*0.2f);

			if (j < 5)
			{
				FillRect(lineRect, new Color(0, 0, 0, 0.5f));
				// The white fill keeps the full track width, and the group clips it to
				// width×progress. A progress above 1 would let the fill run past the dark track.
				GUI.BeginGroup(new Rect (lineRect.x, lineRect.y, lineRect.width*progress, lineRect.height));
				FillRect(new Rect (0,0,lineRect.width, lineRect.height), new Color(1, 1, 1, 0.8f));
				GUI.EndGroup ();

				if (nextraw > 0)
				{
					// The orange piece starts where the white fill ends; with progress 0.65 and
					// nextraw 0.05 it covers 65%–70% of the track.
					FillRect(new Rect(lineRect.x + lineRect.width*progress, lineRect.y, lineRect.width*nextraw, lineRect.height), new Color(1, 0.5f, 0, 0.8f));
				}
			}
			else
			{
				string sn = value.ToString() + "/" + item.maxAmmo.ToString();
				GUI.Label(new Rect(lRect.x + lRect.width*0.25f, lRect.y, lRect.width, lRect.height), sn, ScreenLayout.inst.GetSkin().GetStyle("Text8"));
			}

		}

		// state stays 0 when the item has no entry, which leads to the duration picker and price.
		// State 1 adds a remaining-time label based on EndDate, and state 2 only offers Equip.
		int state = 0;
		string buttonText = "Buy";
		PlayerInventory.InventoryEntry entry = PlayerInventory.inst.GetWeaponEntry(localCharSlot, item.id);
		if (entry != null)
		{
			state = entry.state;
			switch (state)
			{
				case 1:
				{
					buttonText = "Equip";

					Rect expireRect = new Rect (rect.x, rect.y + rect.height*0.96f, rect.width, rect.height*0.13f);
					string rt = GetRemainingTimeText(entry.EndDate);
					GUI.Label(expireRect, rt, ScreenLayout.inst.GetSkin().GetStyle("Text16"));

					break;
				}
				case 2:
				{
					buttonText = "Equip";
					break;
				}
			}
		}

		// The button sits below the panel at 1.15 heights. The duration picker sits at 0.97
		// heights and is split into three equal columns.
		Rect buttonRect = new Rect(rect.x, rect.y + rect.height*1.15f, rect.width, rect.height*0.13f);

		Rect durationRect = new Rect(rect.x, rect.y + rect.height*0.97f, rect.width/3.0f, rect.height*0.13f);

		if (isLevelLocked)
		{
			// The gem price is the item level times 10, so level 12 costs 120. The button is drawn
			// with possible=false when the GEM balance is lower than the price.
			int price = item.level*10;
			bool possible = true;
			if (PlayerInventory.inst.GetUserPropertyInt(PlayerInventory.USERPROPERTY.GEM) < price)
			{
				possible = false;
			}

			//label
			GUI.color = Color.red;
			GUI.Label(new Rect(durationRect.x, durationRect.y-durationRect.height*0.2f, buttonRect.width, durationRect.height), "Required Level: " + item.level.ToString(), ScreenLayout.inst.GetSkin().GetStyle("Text8Middle"));

			if (DrawShopButton(buttonRect, price.ToString(), 1, Color.white, possible))
			{
				// Buys a 86400-second (one day) term. The request starts as a coroutine, and the
				// currency deduction and MarkPurchased happen in the same frame, without waiting
				// for the request.
				StartCoroutine(MatchmakingService.inst.BuyItem(localCharSlot, item.id, 86400));
				SpendCurrency(1, price);
				MarkPurchased(item);
			}

			GUI.color = col;
			return;
		}

		switch(state)
		{
			case 0:
			{
				string label = "1 Day";
				// Draws three columns; label starts as "1 Day" and the switch replaces it for j=1
				// and j=2. A click stores j in selectedDuration, which persists across frames and
				// drives both the duration and the price.
				for (int j = 0; j < 3; j++)
				{
					switch (j)
					{
					case 1: label = "7 Day"; break;
					case 2: label = "30 Day"; break;
					}
					Rect optionRect = new Rect(durationRect.x + durationRect.width*j, durationRect.y, durationRect.width, durationRect.height*0.9f);

					if (j == selectedDuration)	FillRect(new Rect(optionRect.x, optionRect.y, optionRect.width, 2), new Color(1, 0.5f, 0, 0.8f));
					else FillRect(new Rect(optionRect.x, optionRect.y, optionRect.width, 2), new Color(0, 0, 0, 0.3f));

					GUI.Label(optionRect, label, ScreenLayout.inst.GetSkin().GetStyle("Text16"));
					if (GUI.Button(new Rect(optionRect.x, optionRect.y, optionRect.width, durationRect.height), string.Empty, ScreenLayout.inst.GetSkin().GetStyle("Text16")))
					{
						selectedDuration = j;
					}
				}
				// Duration in seconds: 86400 is one day, 604800 is seven days, and 2592000 is
				// thirty days, chosen by selectedDuration.
				int dButton = 86400;
				for (int j = 0; j < 3; j++)
				{
					switch (selectedDuration)
					{
					case 1: dButton = 604800; break;
					case 2: dButton = 2592000; break;
					}
				}

				int price = 0;
				int priceType = 0;
				bool possible = true;

				ItemCatalog.CatalogItem catalogItem = ItemCatalog.inst.GetItem(item.id);
				if (catalogItem != null)
				{
					priceType = catalogItem.priceType;
					// priceType 0 uses the gold price and any other value uses the gem price.
					// Longer terms multiply the price by selectedDuration×4, so a base of 100
					// becomes 400 for 7 days and 800 for 30 days. If the catalog lookup returns
					// null, the price and type both stay 0.
					price = priceType == 0?  catalogItem.goldPrice : catalogItem.gemPrice;
					if (selectedDuration > 0)	price = selectedDuration * price * 4;
					if (priceType == 0)
					{
						if (PlayerInventory.inst.GetUserPropertyInt(PlayerInventory.USERPROPERTY.GOLD) < price)	possible = false;
					}
					else
					{
						if (PlayerInventory.inst.GetUserPropertyInt(PlayerInventory.USERPROPERTY.GEM) < price)	possible = false;
					}
				}
				if (DrawShopButton(buttonRect, price.ToString(), priceType, Color.white, possible))
				{
					StartCoroutine(MatchmakingService.inst.BuyItem(localCharSlot, item.id, dButton));
					SpendCurrency(priceType, price);
				}
				break;
			}
			case 1:
			case 2:
			{
				// The && short-circuits, so an item with a nonzero equipSlot gets no button at
				// all. EquipItem receives the current selectedTab along with the entry.
				if (entry.equipSlot == 0 && PushButton(buttonRect, buttonText, Color.white, true))
				{
					EquipItem(selectedTab, entry);
				}
				break;
			}
		}

		GUI.color = col;
	}
	
	/// <summary>
	/// Draws the supply tab buttons on the left and up to eight item rows beside them; tab 2 shows
	/// only the first six rows. The panel for the selected row is drawn in the same pass.
	/// </summary>
	private void DrawSupplyTab()
	{
		float unit = Screen.height * 0.1f;

		Rect tabRect = new Rect(Screen.width * 0.05f, unit * 2.3f, Screen.width * 0.15f, unit * 1.1f);

		Color temp = GUI.color;

		GUI.color = new Color(1, 1, 1, 0.8f);
		// i runs from 0 to 2, so the labels shown are Supply #1 to #3.
		for (int i = 0; i < 3; i++)
		{
			string label = "Supply #1";
			switch (i)
			{
			case 1: label = "Supply #2"; break;
			case 2: label = "Supply #3"; break;
			case 3: label = "Supply #4"; break;
			}

			// Tabs are stacked with a 5% gap between them: y = tabRect.y + i × 1.05 × tab height.
			Rect tabButtonRect = new Rect(tabRect.x, tabRect.y + i*1.05f*tabRect.height, tabRect.width, tabRect.height);
			// Switching tabs resets the item selection to the first row.
			GUI.color = i == selectedTab ? new Color(0.6f, 0.5f, 0.3f, 0.9f) : new Color(0, 0, 0, 0.3f);
			GUI.DrawTexture(tabButtonRect, m_imgList[1]);

			if (i == selectedTab) GUI.color = new Color(0, 0, 0, 1);
			GUI.color = i == selectedTab ? new Color(1, 1, 1, 1) : new Color(1, 1, 1, 0.8f);
			GUI.Label(tabButtonRect, label, ScreenLayout.inst.GetSkin().GetStyle("Text16"));	
			if (GUI.Button(tabButtonRect, string.Empty, ScreenLayout.inst.GetSkin().GetStyle("Text16")))
			{
				selectedTab = i;
				selectedItem = 0;
			}
		}


		// Each row is 0.6 tab heights tall, and rows are spaced 0.605 tab heights apart. Row icons
		// come from m_imgSupply[3+i], so that array needs at least 11 entries.
		for (int i = 0; i < 8; i++)
		{
			if (selectedTab == 2)
			{
				if (i > 5)	continue;
			}

			Rect itemRect;

			itemRect = new Rect(tabRect.x + tabRect.width*1.0f, tabRect.y + i*1.1f*tabRect.height*0.55f, tabRect.width*1.8f, tabRect.height*0.6f);

			GUI.color = i == selectedItem ? new Color(0.6f, 0.5f, 0.3f, 0.9f) : new Color(0, 0, 0, 0.3f);
			GUI.DrawTexture(itemRect, m_imgList[1]);


			if (i == selectedItem) GUI.color = new Color(0, 0, 0, 1);
			GUI.color = i == selectedItem ? new Color(1, 1, 1, 1) : new Color(1, 1, 1, 0.6f);
			GUI.DrawTexture(new Rect(itemRect.x + itemRect.width*0.05f, itemRect.y, itemRect.width*0.25f, itemRect.height), m_imgSupply[3+i]);

			string itemName = "First Aid Kit";
			switch (i)
			{
				case 1: itemName = "First Aid Bag"; break;
				case 2: itemName = "Defibrillators"; break;
				case 3: itemName = "C4"; break;
				case 4: itemName = "M2-Slam"; break;
				case 5: itemName = "M15"; break;
				case 6: itemName = "Spare Magaine"; break;
				case 7: itemName = "Ammo Box Small"; break;
				case 8: itemName = "Ammo Box Medium"; break;
				case 9: itemName = "Ammo Box Large"; break;
			}
			GUI.Label(new Rect(itemRect.x + itemRect.width * 0.35f, itemRect.y, itemRect.width, itemRect.height), itemName, ScreenLayout.inst.GetSkin().GetStyle("Text8"));
			
			// The info panel is drawn before this row's click is checked, so a newly clicked row
			// shows its panel on the next GUI pass.
			if (i == selectedItem)
			{
				DrawSupplyInfo(m_imgSupply[3+i], itemName);
			}

			if (GUI.Button(itemRect, string.Empty, ScreenLayout.inst.GetSkin().GetStyle("Text16")))
			{
				selectedItem = i;
			}
		}


		GUI.color = temp;
	}

	/// <summary>
	/// Uses the same screen position as DrawItemInfo, with a background only 0.7 of the height.
	/// Inside it draws the name, icon and a Buy button at half height.
	/// </summary>
	void DrawSupplyInfo(Texture2D icon, string itemName)
	{
		Color col = GUI.color;
		float unit = Screen.height * 0.1f;
		
		Rect rect = new Rect(Screen.width * 0.73f, unit * 2.5f, Screen.width * 0.2f, unit * 4.8f);

		GUI.color = new Color(0, 0, 0, 0.3f);
		GUI.DrawTexture(new Rect(rect.x, rect.y, rect.width, rect.height*0.7f), m_imgList[1]);

		Rect label2 = new Rect(rect.x + rect.width*0.18f, rect.y + rect.height*0.07f, rect.width*0.6f, rect.height*0.08f);
		GUI.color = new Color(1, 1, 1, 0.9f);
		GUI.Label(label2, itemName, ScreenLayout.inst.GetSkin().GetStyle("Text16"));

		//draw icon
		GUI.DrawTexture(new Rect(rect.x + rect.width*0.18f, rect.y + rect.height*0.15f, rect.width*0.6f, rect.height*0.2f), icon);


		Rect buyRect = new Rect(rect.x + rect.width*0.18f, rect.y + rect.height*0.5f, rect.width*0.6f, rect.height*0.08f);
		PushButton(buyRect, "Buy", new Color(1, 1, 1, 0.7f), true);


		GUI.color = col;
	}
	/// <summary>
	/// Draws three boxes across bottomBarRect, each 29% of its width and stepped 1.1 box widths
	/// apart. Each box has four icon rows with a button.
	/// </summary>
	private void DrawSupplyLoadouts()
	{
		Color prevColor = GUI.color;

		Rect boxRect = new Rect(bottomBarRect.x + bottomBarRect.width*0.04f, bottomBarRect.y + bottomBarRect.height*0.12f, bottomBarRect.width*0.29f, bottomBarRect.height*0.8f);

		for (int i = 0; i < 3; i++)
		{
			Rect rect = new Rect(boxRect.x + i*boxRect.width*1.1f, boxRect.y, boxRect.width, boxRect.height);

			GUI.color = new Color(0, 0, 0, 0.4f);
			GUI.DrawTexture(rect, m_imgList[1]);

			GUI.color = new Color(0.8f, 0.1f, 0.1f, 0.8f);
			Rect label2 = new Rect(rect.x + rect.width*0.04f, rect.y - rect.height*0.01f, rect.width*0.82f, rect.height*0.1f);
			GUI.Label(label2, "Supply #0" + i.ToString(), ScreenLayout.inst.GetSkin().GetStyle("Text18Italic"));
			GUI.color = prevColor;

			Rect imgRect = new Rect(rect.x + rect.width*0.09f, rect.y + rect.height*0.102f, rect.width*0.21f, rect.height*0.19f);
			Rect lRect1 = new Rect(imgRect.x + imgRect.width*1.1f, imgRect.y, imgRect.width*2, imgRect.height*0.4f);
			Rect fRect1 = new Rect(lRect1.x + lRect1.width*0.5f, lRect1.y + lRect1.height*1.3f, lRect1.width, lRect1.height*1.0f);

			for (int j = 0; j < 4; j++)
			{
				// Box i uses four consecutive textures: box 0 uses 3–6, box 1 uses 7–10 and box 2
				// uses 11–14, so m_imgSupply needs 15 entries.
				int textureIndex = 3 + j + i*4;

				Rect iconRect = new Rect(imgRect.x, imgRect.y + imgRect.height*j*1.15f, imgRect.width, imgRect.height);
				GUI.DrawTexture(iconRect, m_imgSupply[textureIndex]);

				Rect lRect2 = new Rect(lRect1.x, iconRect.y, lRect1.width, lRect1.height);
				GUI.color = new Color(0.4f, 0.2f, 0.2f, 0.8f);
				GUI.Label(lRect2, "Supply Item 0" + (i+1).ToString(), ScreenLayout.inst.GetSkin().GetStyle("Text18Italic"));
				GUI.color = prevColor;

				Rect fRect2 = new Rect(fRect1.x, iconRect.y + lRect2.height*1.1f, fRect1.width, fRect1.height);

				bool pressed = false;
				string label1 = "Buy";
				// Only the first slot of the first box is drawn pressed and labelled "Equip".
				if (i == 0 && j == 0)
				{
					pressed = true;
					label1 = "Equip";
				}
				GUI.DrawTexture(fRect2, pressed?m_imgCommon[2]:m_imgCommon[1]);
				GUI.Label(fRect2, label1, ScreenLayout.inst.GetSkin().GetStyle("Text16"));

				// Clicks are handled only while no popup is open, so a click behind an open popup
				// cannot open another one. The required level is 15 + i×5, giving 15, 20 and 25;
				// the pressed slot reports "Already in use!" instead.
				if (popupType == LobbyManager.POPUPTYPE.NONE)
				{
					int requiredLevel = 15 + i*5;
					string message = "This requires level " + requiredLevel.ToString() + "\n";
					if (GUI.Button(fRect2, string.Empty, ScreenLayout.inst.GetSkin().GetStyle("Text16")))
					{
						ShowPopUp(LobbyManager.POPUPTYPE.OK, pressed?"Already in use!\n":message);
					}
				}
			}
		}

		GUI.color = prevColor;
	}
	
	/// <summary>
	/// Draws a title bar, one category button and the skill list from ItemCatalog. It records the
	/// selected skill, its slot and its lock state, then hands them to DrawSkillInfo after the
	/// list.
	/// </summary>
	private void DrawTrainingTab()
	{
		float unit = Screen.height * 0.1f;

		Rect rect = new Rect(Screen.width * 0.05f, unit*2.3f, Screen.width * 0.15f, unit*1.1f);

		// On wide screens the column moves from 5% to 7% of the screen width.
		if (ScreenLayout.inst.IsWideScreen())
		{
			rect.x = Screen.width*0.07f;
		}

		Rect titleRect = new Rect(rect.x, rect.y, rect.width, rect.height*0.6f);
		FillRect(titleRect, Color.black);
		GUI.Label(titleRect, " Training", ScreenLayout.inst.GetSkin().GetStyle("Text18Italic"));

		Color temp = GUI.color;

		GUI.color = new Color(1, 1, 1, 0.8f);
		// The loop runs once, so only the "Melee" category is drawn, using m_imgCustom[0].
		for (int i = 0; i < 1; i++)
		{
			string category = i==1 ? "Special" : "Melee";

			Rect rr = new Rect(rect.x, rect.y + i*1.05f*rect.height, rect.width, rect.height);
			// Shifted down by the title bar's 0.6 height so the button starts right under it.
			rr.y += rect.height*0.6f;

			if (i == selectedTab)	FillRect(rr, new Color(1, 0.5f, 0, 0.8f));
			else FillRect(rr, new Color(0, 0, 0, 0.3f));

			if (i == selectedTab) GUI.color = new Color(0, 0, 0, 1);
			GUI.color = i == selectedTab ? new Color(1, 1, 1, 1) : new Color(1, 1, 1, 0.8f);

			Rect iconRect = new Rect(rr.x + rr.width*0.25f, rr.y, rr.width*0.5f, rr.height*1f);
			GUI.DrawTexture(iconRect, m_imgCustom[i]);

			GUI.Label(new Rect(rr.x + rr.width * 0.05f, rr.y - rr.height*0.4f, rr.width, rr.height), category, ScreenLayout.inst.GetSkin().GetStyle("Text8"));	
			if (GUI.Button(rr, string.Empty, ScreenLayout.inst.GetSkin().GetStyle("Text16")))
			{
				selectedTab = i;
				selectedItem = 0;
			}
		}

		bool isLocked = false;   
		PlayerInventory.SkillSlot selectedSlot = null;
		// The skill index serves as the row position and as the selectedItem value. Null entries
		// are skipped but leave an empty row.
		for (int i = 0; i < ItemCatalog.inst.SkillMax(); i++)
		{
			ItemCatalog.SkillEntry data = ItemCatalog.inst.GetSkill(i);
			if (data == null) continue;

			Rect itemRect = new Rect(rect.x + rect.width*1.0f, rect.y + i*1.1f*rect.height*0.55f, rect.width*1.8f, rect.height*0.6f);

			GUI.color = i == selectedItem ? new Color(0.6f, 0.5f, 0.3f, 0.9f) : new Color(0, 0, 0, 0.3f);
			GUI.DrawTexture(itemRect, m_imgList[1]);
			if (i == selectedItem)
			{
				// selectedSkill is set while drawing, so if the selected index has no data it
				// keeps the last value set.
				selectedSkill = data;
				GUI.color = new Color(0, 0, 0, 1);
			}
			GUI.color = i == selectedItem ? new Color(1, 1, 1, 1) : new Color(1, 1, 1, 0.8f);
			GUI.DrawTexture(new Rect(itemRect.x + itemRect.width*0.1f, itemRect.y, itemRect.width*0.15f, itemRect.height*1.0f), m_imgCustom[0]);

			string skillName = data.name;
			GUI.Label(new Rect(itemRect.x + itemRect.width*0.3f, itemRect.y, itemRect.width, itemRect.height), skillName, ScreenLayout.inst.GetSkin().GetStyle("Text8"));
			
			if (GUI.Button(itemRect, string.Empty, ScreenLayout.inst.GetSkin().GetStyle("Text16")))
			{
				selectedItem = i;

				if (m_SkillNode != null) m_SkillNode.SelectSkill(i);
			}

			//check skill
			Rect lockRect = new Rect(itemRect.x + itemRect.width*0.65f, itemRect.y, itemRect.height, itemRect.height);

			// A non-null slot means the skill is owned. Otherwise a lock icon is shown when
			// playerLevel+1 < data.level: a level 9 player sees the lock on a level 11 skill but
			// not on a level 10 skill.
			PlayerInventory.SkillSlot slot = PlayerInventory.inst.GetSkillSlot(localCharSlot, i);
			if (slot != null)
			{
				if (i == selectedItem)
				{
					selectedSlot = slot;
				}
			}
			else
			{
				int playerLevel = PlayerInventory.inst.GetLevel();
				if (playerLevel+1 < data.level)
				{
					if (i == selectedItem)	isLocked = true;
					GUI.DrawTexture(lockRect, m_imgList[31]);
				}
			}
		}

		GUI.color = temp;

		// selectedSlot is null when the selected skill is not owned. isLocked is true only when
		// the selected row itself is locked.
		DrawSkillInfo(selectedSkill, selectedSlot, isLocked);
	}
}
