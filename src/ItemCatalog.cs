/*
 * Builds the item tables once, on first use of inst, from a pipe-separated text resource. Each
 * line's first field picks the table: W weapons, C properties, S skills. Lines with any other
 * first field, blank ones included, are ignored. Weapons and skills are numbered by their order in
 * the text, so a weapon's list index is its id. Lookups return null for out-of-range indices
 * instead of throwing.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

// The game's item tables, read from Resources/ItemCatalog.txt (format in its header lines).
public class ItemCatalog {

	static ItemCatalog _inst;
	public static ItemCatalog inst {
		get {
			if (_inst == null) {
				_inst = new ItemCatalog();
				_inst.Load((Resources.Load("ItemCatalog") as TextAsset).text);
			}
			return _inst;
		}
	}

	public class CatalogItem {
		public int		id;						// catalog index = model number (GearManager.GEARMODEL)
		public int		internalType;			// same as id
		public int		weaponNum;				// same as id
		public string	name;
		public int		weaponType;				// 0 rifle, 1 SMG, 2 shotgun, 3 sniper
		public int		classIndex;				// same as weaponType
		public int		level;
		public int		weaponMagazine;
		public int		weaponAmmo;				// total ammo, magazine included
		public float	weaponRecoil;
		public float	weaponSpread;			// accuracy 0..100
		public int		weaponDamage;
		public float	weaponFireDelay;		// fire interval in ms
		public int		priceType;				// 0 gold, 1 gem
		public int		goldPrice;
		public int		gemPrice;
		// info panel attributes, 0..100
		public int		damage, accuracy, refire, recoil, weight, ammo, maxAmmo;
		public Texture2D	refTextureSource;
		public Texture2D	icon;
	}

	public class ItemProperty {
		public string	desc1;
		public int		internalType;			// 0 priced in gold, else gems
		public int		Price_Gold;
		public int		Price_Gem;
		public int		unlock_type;			// 2 cannot be bought
	}

	public class SkillEntry {
		public int		idx;
		public int		level;
		public string	name;
	}

	public class CatalogSet {
	}

	public List<CatalogItem>	items = new List<CatalogItem>();
	public List<ItemProperty>	properties = new List<ItemProperty>();
	public List<SkillEntry>		skills = new List<SkillEntry>();

	/// <summary>
	/// Trims and parses with the invariant culture. A malformed number throws a FormatException,
	/// which ends Load partway.
	/// </summary>
	static int I(string s) { return int.Parse(s.Trim(), CultureInfo.InvariantCulture); }

	public void Load(string text) {
		// Each line is trimmed before splitting, so a trailing '\r' from Windows line ends does
		// not reach the last field.
		foreach (string line in text.Split('\n')) {
			string[] f = line.Trim().Split('|');
			switch (f[0]) {
			case "W": {
				CatalogItem w = new CatalogItem();
				// The count before the add becomes the id, so the first W line gets 0, the second
				// 1, and so on.
				w.id = w.internalType = w.weaponNum = items.Count;
				w.name = f[1];
				w.weaponType = w.classIndex = I(f[2]);
				w.level = I(f[3]);
				// Field order after W: name, type, level, magazine, ammo, recoil, accuracy,
				// damage, fire delay, refire, weight, price type, gold price, gem price, icon
				// name.
				w.weaponMagazine = w.ammo = I(f[4]);
				w.weaponAmmo = w.maxAmmo = I(f[5]);
				// Recoil and accuracy are read as whole numbers and copied into the float weapon
				// fields.
				w.recoil = I(f[6]);
				w.weaponRecoil = w.recoil;
				w.accuracy = I(f[7]);
				w.weaponSpread = w.accuracy;
				w.weaponDamage = w.damage = I(f[8]);
				w.weaponFireDelay = I(f[9]);
				w.refire = I(f[10]);
				w.weight = I(f[11]);
				w.priceType = I(f[12]);
				w.goldPrice = I(f[13]);
				w.gemPrice = I(f[14]);
				// The icon name is trimmed and loaded from UI/Weapon/; the same texture fills both
				// fields.
				w.refTextureSource = w.icon = Resources.Load("UI/Weapon/" + f[15].Trim()) as Texture2D;
				items.Add(w);
				break;
			}
			case "C":
				properties.Add(new ItemProperty { desc1 = f[1], internalType = I(f[2]), Price_Gold = I(f[3]), Price_Gem = I(f[4]), unlock_type = I(f[5]) });
				break;
			case "S":
				// Skill index is its position among S lines, starting at 0.
				skills.Add(new SkillEntry { idx = skills.Count, level = I(f[1]), name = f[2] });
				break;
			}
		}
	}

	public CatalogItem GetItem(int i) { return i >= 0 && i < items.Count ? items[i] : null; }
	public int GetItemCount() { return items.Count; }
	public ItemProperty GetItemProperty(int slot) { return slot >= 0 && slot < properties.Count ? properties[slot] : null; }
	public int SkillMax() { return skills.Count; }
	public SkillEntry GetSkill(int i) { return i >= 0 && i < skills.Count ? skills[i] : null; }
	// the store asks for skills through the same table
	public int MaxCount() { return skills.Count; }
	public SkillEntry GetStoreItem(int i) { return GetSkill(i); }
}
