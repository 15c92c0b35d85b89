/*
 * Draws the lobby menu in immediate mode on every OnGUI: a row of top tabs, the panel of the
 * current tab, then any open popup on top. The methods share the lobby's selection and popup
 * fields. ShowPopUp opens a popup and UpdatePopup closes it; while one is open, everything under
 * it is drawn disabled. EquipItem and SelectWeapon write the choice for the current character slot
 * and then push it to WeaponManager.
 */
using System;
using UnityEngine;

public partial class LobbyManager : MonoBehaviour
{
	public enum MAINMENU { RECORD, WEAPON, SUPPLY, TRAINING, MAX }
	public enum POPUPSTATE { NONE, NOMATCH }
	public enum POPUPTYPE { NONE, OK }
	public enum PLAYERTYPE { NONE }
	public enum GAMEBUTTON { FIRE, COVER, SCOPE, GEAR, GRENADE, MELEE, MAX }
	public enum CAMERATYPE { MAIN }

	public class RoomEntry { }
	public class ChannelEntry { }
	public class PlayerEntry { }
	public class ShopEntry { }

	static readonly string[] menuNames = { "Record", "Weapon", "Supply", "Training" };

	void OnGUI()
	{
		// An open popup takes the clicks: everything under it is drawn disabled.
		GUI.enabled = popupType == POPUPTYPE.NONE;
		// Tab i sits at topButtonRect.x + i * width; menuNames needs one name per MAINMENU value
		// below MAX.
		for (int i = 0; i < (int)MAINMENU.MAX; i++)
		{
			Rect rc = new Rect(topButtonRect.x + i * topButtonRect.width, topButtonRect.y, topButtonRect.width, topButtonRect.height);
			// The current tab is tinted orange. Choosing a tab resets the tab and item selection
			// so an index from the last panel does not carry over.
			if (PushButton(rc, menuNames[i], i == (int)currentMenu ? new Color(1, 0.5f, 0, 1) : Color.white, true))
			{
				currentMenu = (MAINMENU)i;
				selectedTab = 0;
				selectedItem = 0;
			}
		}

		switch (currentMenu)
		{
		case MAINMENU.RECORD: DrawRecordPanel(); break;
		case MAINMENU.WEAPON: DrawWeaponPanel(); break;
		case MAINMENU.SUPPLY: DrawSupplyTab(); DrawSupplyLoadouts(); break;
		case MAINMENU.TRAINING: DrawTrainingTab(); break;
		}
		// Re-enabled before the popup is drawn, so its OK button stays clickable.
		GUI.enabled = true;

		if (popupType != POPUPTYPE.NONE)
		{
			FillRect(popupRect, new Color(0, 0, 0, 0.85f));
			if (popupIcon != null)
				GUI.DrawTexture(new Rect(popupRect.x + popupRect.width * 0.4f, popupRect.y + popupRect.height * 0.1f, popupRect.width * 0.2f, popupRect.height * 0.2f), popupIcon);
			Rect rc = new Rect(popupRect.x, popupRect.y + popupRect.height * 0.35f, popupRect.width, popupRect.height * 0.15f);
			GUI.Label(rc, noticeMessage, ScreenLayout.inst.GetSkin().GetStyle("Text18Italic"));
			// The retry line appears only for NOMATCH, directly below the message.
			if (popupState == POPUPSTATE.NOMATCH)
				GUI.Label(new Rect(rc.x, rc.yMax, rc.width, rc.height), retryMessage, ScreenLayout.inst.GetSkin().GetStyle("Text16"));
			if (PushButton(new Rect(popupRect.x + popupRect.width * 0.3f, popupRect.y + popupRect.height * 0.75f, popupRect.width * 0.4f, popupRect.height * 0.15f), "OK", Color.white, true))
				UpdatePopup();
		}
	}

	void ShowPopUp(POPUPTYPE type, string message)
	{
		popupType = type;
		// Leaves popupState and popupIcon as they are; only UpdatePopup clears them.
		noticeMessage = message;
	}

	void FillRect(Rect rc, Color color)
	{
		// The previous GUI.color is restored so the fill tint does not leak into later draws.
		Color old = GUI.color;
		GUI.color = color;
		GUI.DrawTexture(rc, m_imgList[30]);
		GUI.color = old;
	}

	bool PushButton(Rect rc, string text, Color color, bool enable)
	{
		Color old = GUI.color;
		GUI.color = enable ? color : Color.gray;
		GUI.DrawTexture(rc, m_imgList[17]);
		bool click = GUI.Button(rc, text, ScreenLayout.inst.GetSkin().GetStyle("Text16"));
		GUI.color = old;
		// A disabled button is drawn gray and never reports a click.
		return click && enable;
	}

	// type 0 is gold, any other gems; the mark's disabled image follows its enabled one
	bool DrawShopButton(Rect rc, string text, int type, Color color, bool enable)
	{
		bool click = PushButton(rc, text, color, enable);
		// A square mark of the button's height sits 10% in. Its image index is 21 for gold or 23
		// for gems, plus 1 when disabled: a disabled gem button uses 24.
		GUI.DrawTexture(new Rect(rc.x + rc.width * 0.1f, rc.y, rc.height, rc.height), m_imgList[(type == 0 ? 21 : 23) + (enable ? 0 : 1)]);
		return click;
	}

	bool DrawLockedShopButton(Rect rc, string text, Color color, bool enable)
	{
		bool click = PushButton(rc, text, color, enable);
		GUI.DrawTexture(new Rect(rc.x + rc.width * 0.1f, rc.y, rc.height, rc.height), m_imgList[31]);
		return click;
	}

	void QuickJoin()
	{
		PhotonNetwork.JoinRandomRoom();
	}

	void SpendCurrency(int type, int price)
	{
		// Type 0 takes from gold and any other type from gems, the same rule as DrawShopButton.
		if (type == 0)
			PlayerInventory.inst.gold -= price;
		else
			PlayerInventory.inst.gem -= price;
	}

	void UnlockWeapon(int type, int price)
	{
		SpendCurrency(type, price);
		// Giving the slot a record is what marks it bought, since the record stays null until
		// then.
		PlayerInventory.CharSlot slot = PlayerInventory.inst.slots[localCharSlot];
		if (slot.record == null)
			slot.record = new PlayerInventory.PlayerRecord();
	}

	// the level unlock buys one day
	void MarkPurchased(ItemCatalog.CatalogItem item)
	{
		PlayerInventory.InventoryEntry entry = PlayerInventory.inst.GetWeaponEntry(localCharSlot, item.id);
		// A new entry starts with 86400 seconds, one day. An existing entry keeps its time and is
		// only set to state 1, timed.
		if (entry == null)
			PlayerInventory.inst.slots[localCharSlot].entries[item.id] = entry = new PlayerInventory.InventoryEntry { idx = item.id, EndDate = 86400 };
		entry.state = 1;
	}

	void EquipItem(int tab, PlayerInventory.InventoryEntry entry)
	{
		// Any other entry already in this weapon slot is unequipped first, so each slot holds one
		// entry. Tab 0 with catalog index 5 gives equipSlot 1 and slot idx 6.
		foreach (PlayerInventory.InventoryEntry e in PlayerInventory.inst.GetWeaponEntries(localCharSlot).Values)
		{
			if (e != null && e.equipSlot == tab + 1)
				e.equipSlot = 0;
		}
		entry.equipSlot = tab + 1;
		PlayerInventory.inst.GetWeaponSlot(localCharSlot, tab).idx = entry.idx + 1;
		WeaponManager.inst.UpdateSlotsFromInventory();
	}

	void SelectWeapon(int idx)
	{
		WeaponManager.inst.SetSlotValue(selectedTab, idx);
		WeaponManager.inst.RefreshWeapons();
	}

	void SettingSave()
	{
		PlayerPrefs.Save();
	}

	void DrawSkillInfo(ItemCatalog.SkillEntry skill, PlayerInventory.SkillSlot slot, bool isLocked)
	{
		if (skill == null)
			return;

		Color col = GUI.color;
		// Sizes are in tenths of the screen height; the panel starts at 73% of the width.
		float unit = Screen.height * 0.1f;
		Rect rect = new Rect(Screen.width * 0.73f, unit * 2.5f, Screen.width * 0.2f, unit * 4.8f);

		GUI.color = new Color(0, 0, 0, 0.3f);
		GUI.DrawTexture(new Rect(rect.x, rect.y, rect.width, rect.height * 0.7f), m_imgList[1]);

		GUI.color = new Color(1, 1, 1, 0.9f);
		Rect label = new Rect(rect.x + rect.width * 0.18f, rect.y + rect.height * 0.07f, rect.width * 0.6f, rect.height * 0.08f);
		GUI.Label(label, skill.name, ScreenLayout.inst.GetSkin().GetStyle("Text16"));
		GUI.DrawTexture(new Rect(label.x, rect.y + rect.height * 0.15f, label.width, rect.height * 0.2f), m_imgCustom[0]);
		label.y = rect.y + rect.height * 0.4f;
		GUI.Label(label, "Lv." + skill.level.ToString(), ScreenLayout.inst.GetSkin().GetStyle("Text8Middle"));

		label.y += label.height * 1.5f;
		// A locked skill shows its required level in red. Otherwise, remaining time shows only
		// when the slot exists with time left.
		if (isLocked)
		{
			GUI.color = Color.red;
			GUI.Label(label, "Required Level: " + skill.level.ToString(), ScreenLayout.inst.GetSkin().GetStyle("Text8Middle"));
		}
		else if (slot != null && slot.EndDate > 0)
		{
			GUI.Label(label, GetRemainingTimeText(slot.EndDate), ScreenLayout.inst.GetSkin().GetStyle("Text16"));
		}

		GUI.color = col;
	}

	string GetRemainingTimeText(double seconds)
	{
		if (seconds <= 0)
			return "Expired";

		TimeSpan t = TimeSpan.FromSeconds(seconds);
		// For example, 90000 s gives "1 Day 1 Hour" and 5400 s gives "1 Hour 30 Min".
		if (t.Days > 0)
			return string.Format("{0} Day {1} Hour", t.Days, t.Hours);
		return string.Format("{0} Hour {1} Min", t.Hours, t.Minutes);
	}

	// Shows only the chosen slot's character.
	void UpdateCharSlot(int slot, bool show)
	{
		// Passing show = false hides every character but still records the slot.
		localCharSlot = slot;
		for (int i = 0; i < m_listChar.Length; i++)
			m_listChar[i].SetActive(show && i == slot);
	}

	void ChangeCameraType(CAMERATYPE type)
	{
		m_mainCamera.enabled = type == CAMERATYPE.MAIN;
	}

	// Start's refreshes of rooms, players, buttons and the connection wait: nothing here reads what they would set.
	void UpdateCreateRoom() { }
	void UpdateListRoom() { }
	void UpdateMyroom() { }
	void UpdateGameButton(GAMEBUTTON button, string buttonName) { }
	void UpdateWait() { }
	void UpdatePlayers() { }

	// The loadout boxes sit in the bar along the bottom of the screen.
	void UpdateItemSupply()
	{
		// The bar spans from 78% to 98% of the screen height.
		bottomBarRect = new Rect(0, Screen.height * 0.78f, Screen.width, Screen.height * 0.2f);
		isSupplyOpen = false;
	}

	void UpdateTraining()
	{
		selectedSkill = null;
	}

	void UpdatePopup()
	{
		popupType = POPUPTYPE.NONE;
		popupState = POPUPSTATE.NONE;
		popupIcon = null;
	}

	void UpdatePrice()
	{
		selectedDuration = 0;
	}

	void UpdateWeaponSlot()
	{
		selectedTab = 0;
		selectedItem = 0;
	}
}
