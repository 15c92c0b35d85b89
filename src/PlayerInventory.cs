/*
 * Holds the account in one shared instance: level, currencies, three character slots and owned
 * items. Each slot has two weapon slots, a record that stays null until bought, and owned weapons
 * and skills keyed by catalog index. Several getters are aliases over the same values. Dictionary
 * lookups return null for a missing key, while a slot number outside 0..2 throws.
 */
using System.Collections.Generic;
using System.Linq;

// The player's account as the game server sent it (filled by MatchmakingService).
public class PlayerInventory {

	public static PlayerInventory inst = new PlayerInventory();

	public enum USERPROPERTY {
		GOLD,
		GEM,
		COUNTRY,
	};

	public class WeaponSlot {
		public int		idx;					// equipped catalog index + 1, 0 empty
		public string	name;
	}

	public class PlayerRecord {
		public int iWinCount, iLoseCount, kill, iHeadKill, iSurvivor;
	}

	// an owned weapon
	public class InventoryEntry {
		public int		idx;					// catalog item
		public int		state;					// 0 not owned (expired), 1 timed, 2 permanent
		public int		EndDate;				// seconds left
		public int		equipSlot;				// weapon slot + 1, 0 not equipped
		public int		result;
	}

	public class SkillSlot {
		public int idx, state, EndDate;
	}

	public class OwnedItem {
		public int idx;
	}

	public class CharSlot {
		public WeaponSlot[]	weapons = { new WeaponSlot { name = "Primary" }, new WeaponSlot { name = "Secondary" } };
		public PlayerRecord	record;				// null while the slot is not bought
		public Dictionary<int, InventoryEntry>	entries = new Dictionary<int, InventoryEntry>();
		public Dictionary<int, SkillSlot>		skills = new Dictionary<int, SkillSlot>();
	}

	public int level = 1, gold, gem, country;
	public CharSlot[] slots = { new CharSlot(), new CharSlot(), new CharSlot() };
	public List<OwnedItem> items = new List<OwnedItem>();

	public int GetUserPropertyInt(USERPROPERTY p) {
		switch (p) {
		case USERPROPERTY.GOLD: return gold;
		case USERPROPERTY.GEM: return gem;
		// Any property other than gold or gem returns the country.
		default: return country;
		}
	}

	public int GetLevel() { return level; }
	public int GetChlevel() { return level; }
	public int GetMaxRank() { return level; }

	/// <summary>
	/// Only the weapon index is range-checked; an index other than 0 or 1 gives null.
	/// </summary>
	public WeaponSlot GetWeaponSlot(int slot, int i) { return i >= 0 && i < 2 ? slots[slot].weapons[i] : null; }
	public PlayerRecord GetWeaponRecord(int slot) { return slots[slot].record; }

	public Dictionary<int, InventoryEntry> GetWeaponEntries(int slot) { return slots[slot].entries; }
	public InventoryEntry GetWeaponEntry(int slot, int item) {
		InventoryEntry e;
		slots[slot].entries.TryGetValue(item, out e);
		return e;
	}
	public int GetWeaponEntryCount(int slot) { return slots[slot].entries.Count; }
	/// <summary>
	/// The n-th entry follows the dictionary's enumeration order, not key order.
	/// </summary>
	public InventoryEntry GetWeaponEntryAt(int slot, int n) { return slots[slot].entries.Values.ElementAt(n); }

	public Dictionary<int, SkillSlot> GetQuestDataInfo(int slot) { return slots[slot].skills; }
	public SkillSlot GetSkillSlot(int slot, int skill) {
		SkillSlot s;
		slots[slot].skills.TryGetValue(skill, out s);
		return s;
	}
	public SkillSlot GetItemInfo(int slot, int skill) { return GetSkillSlot(slot, skill); }

	/// <summary>
	/// Returns the first item with that index, or null when none matches.
	/// </summary>
	public OwnedItem GetOwnedItem(int n) { return items.Find(o => o.idx == n); }

	// melee power of a soldier: 40, +5 per class index, +2 per level
	public float GetMeleePower(int classIndex, int level) {
		// For example, class index 2 at level 3 gives 40 + 10 + 6 = 56.
		return 40f + classIndex * 5f + level * 2f;
	}
}
