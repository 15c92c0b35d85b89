// Stands in for the game server (not to be had): each call applies the server's reply to PlayerInventory.
using UnityEngine;
using System.Collections;
using System.IO;

public class MatchmakingService {

	public static MatchmakingService inst = new MatchmakingService();

	string loadedPath;

	// Loads the account file (PlayerPrefs "AccountFile", default account.txt; format in example/account.txt) once:
	// later replies are the account as this server holds it, with every reply since applied.
	public IEnumerator UpdateUserInventory() {
		string path = PlayerPrefs.GetString("AccountFile", "account.txt");
		if (path == loadedPath) {
			yield return null;
			yield break;
		}
		if (File.Exists(path)) {
			loadedPath = path;
			PlayerInventory inv = new PlayerInventory();
			foreach (string line in File.ReadAllLines(path)) {
				string[] f = line.Trim().Split('|');
				if (f.Length < 2 || f[0].StartsWith("#"))
					continue;
				int[] v = new int[f.Length];
				for (int i = 1; i < f.Length; i++)
					v[i] = int.Parse(f[i].Trim());
				PlayerInventory.CharSlot s = v[1] < inv.slots.Length ? inv.slots[v[1]] : null;	// char slot lines
				switch (f[0]) {
				case "user":
					inv.level = v[1]; inv.gold = v[2]; inv.gem = v[3]; inv.country = v[4];
					break;
				case "slot":
					s.weapons[0].idx = v[2]; s.weapons[1].idx = v[3];
					break;
				case "record":
					s.record = new PlayerInventory.PlayerRecord { iWinCount = v[2], iLoseCount = v[3], kill = v[4], iHeadKill = v[5], iSurvivor = v[6] };
					break;
				case "weapon":
					s.entries[v[2]] = new PlayerInventory.InventoryEntry { idx = v[2], state = v[3], EndDate = v[4], equipSlot = v[5], result = v[6] };
					break;
				case "skill":
					s.skills[v[2]] = new PlayerInventory.SkillSlot { idx = v[2], state = v[3], EndDate = v[4] };
					break;
				case "item":
					inv.items.Add(new PlayerInventory.OwnedItem { idx = v[1] });
					break;
				}
			}
			PlayerInventory.inst = inv;
		}
		else
			Debug.Log("Account file not found: " + path);
		yield return null;
	}

	public IEnumerator BuyItem(int slot, int itemId, int seconds) {
		PlayerInventory.InventoryEntry e = PlayerInventory.inst.GetWeaponEntry(slot, itemId);
		if (e == null)
			PlayerInventory.inst.slots[slot].entries[itemId] = e = new PlayerInventory.InventoryEntry { idx = itemId };
		e.state = 1;
		e.EndDate = seconds;
		yield return null;
	}

	public IEnumerator AddItemInfo(int slot, int skillIdx, int state, int endDate) {
		PlayerInventory.inst.slots[slot].skills[skillIdx] = new PlayerInventory.SkillSlot { idx = skillIdx, state = state, EndDate = endDate };
		yield return null;
	}

	// buys the character slot: it gets its record
	public IEnumerator AddMyEquip(int slot) {
		if (PlayerInventory.inst.slots[slot].record == null)
			PlayerInventory.inst.slots[slot].record = new PlayerInventory.PlayerRecord();
		yield return null;
	}

	// a timed entry whose time is up expires
	public IEnumerator UpdateContractInfo(int slot, int idx) {
		PlayerInventory.InventoryEntry e = PlayerInventory.inst.GetWeaponEntry(slot, idx);
		if (e != null && e.state == 1 && e.EndDate <= 0) {
			e.state = 0;
			e.equipSlot = 0;
		}
		yield return null;
	}

	public IEnumerator UpdateShareInfo(int slot, int idx) {
		PlayerInventory.SkillSlot s = PlayerInventory.inst.GetSkillSlot(slot, idx);
		if (s != null && s.state == 1 && s.EndDate <= 0)
			s.state = 0;
		yield return null;
	}
}
