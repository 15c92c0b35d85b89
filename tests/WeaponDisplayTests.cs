/*
 * Checks how the lobby shows the equipped guns on a character. LoadAccount writes an account file
 * and a prefs file that points to it, then steps MatchmakingService.UpdateUserInventory to the end
 * to load slot 0's weapon values. Character builds an EquipNode with two mount transforms. Once a
 * WeaponManager or WeaponNode is given that node, it places gun models under the mounts, and Shown
 * lists the ones whose renderers are all on. The last test checks the item catalog's order and
 * values.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class WeaponDisplayTests
{
	// A lobby character with EquipNode and two mounts.
	static EquipNode Character(out Transform m0, out Transform m1)
	{
		var ch = new GameObject("char");
		m0 = new GameObject("mount0").transform;
		m1 = new GameObject("mount1").transform;
		m0.parent = ch.transform;
		m1.parent = ch.transform;
		var node = ch.AddComponent<EquipNode>();
		node.m_transNode = new[] { m0, m1 };
		return node;
	}

	// The models shown (renderer on) under a mount.
	static GameObject[] Shown(Transform mount) =>
		mount.Cast<Transform>().Select(t => t.gameObject)
			.Where(g => g.GetComponentsInChildren<Renderer>().All(r => r.enabled)).ToArray();

	static void LoadAccount(string text)
	{
		string path = Path.Combine(Path.GetTempPath(), "weapon-display-account.txt");
		File.WriteAllText(path, text);
		// The prefs name the account file and pick character slot 0. The slot|0|3|3 line gives
		// that slot the values 3 and 3.
		File.WriteAllText(PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "weapon-display.prefs"), "AccountFile=" + path + "\nLobbyCharSlot=0");
		MatchmakingService.inst = new MatchmakingService();
		var e = MatchmakingService.inst.UpdateUserInventory();
		// UpdateUserInventory is an enumerator, and stepping it to the end runs the whole load
		// within this call.
		while (e.MoveNext()) { }
	}

	static void SetSlots(int a, int b)
	{
		// Writes character slot 0's two weapon values directly; the display follows only after a
		// sync call.
		PlayerInventory.inst.GetWeaponSlot(0, 0).idx = a;
		PlayerInventory.inst.GetWeaponSlot(0, 1).idx = b;
	}

	[Fact]
	public void LobbyShowsTheSlotGunsOnTheMounts()
	{
		Engine.Reset();
		LoadAccount("user|5|100|10|82\nslot|0|3|3\n");
		var node = Character(out Transform m0, out Transform m1);
		// as LobbyManager.AttachWeaponManager joins it
		var lobby = new GameObject("lobby");
		lobby.AddComponent<WeaponManager>();
		WeaponManager.inst.SetEquipNode(node.gameObject);
		Engine.Frame();

		// guns 3 and 3: gun 2 on both mounts, mount 1 has its own copy
		GameObject a = Shown(m0).Single(), b = Shown(m1).Single();
		Assert.Equal("prefGE36(Clone)", a.name);
		Assert.Equal("prefGE36(Clone)", b.name);
		Assert.NotSame(a, b);
		// Each mount places the model at its own local offset, and a distance under 1e-4 allows
		// for float rounding.
		Assert.True(Vector3.Distance(new Vector3(-0.074f, -0.02f, -0.004f), a.transform.localPosition) < 1e-4f);
		Assert.True(Vector3.Distance(new Vector3(-0.223f, -0.084f, -0.308f), b.transform.localPosition) < 1e-4f);

		// 5 and 0: gun 4 on mount 0, the copy is gone
		SetSlots(5, 0);
		WeaponManager.inst.UpdateSlotsFromInventory();
		Assert.Equal("prefKA5C(Clone)", Shown(m0).Single().name);
		Assert.Empty(Shown(m1));
		// Unity's overloaded == is true for a destroyed object, so this shows the copy was
		// destroyed and not merely hidden.
		Assert.True(b == null);

		// nothing: gun 0
		SetSlots(0, 0);
		WeaponManager.inst.UpdateSlotsFromInventory();
		Assert.Equal("prefAR4(Clone)", Shown(m0).Single().name);
		Assert.Empty(Shown(m1));

		// SetSlotValue takes the catalog index itself, so 15 gives the M21, which sits at its own
		// offset on mount 1.
		WeaponManager.inst.SetSlotValue(1, 15);
		WeaponManager.inst.RefreshWeapons();
		GameObject m21 = Shown(m1).Single();
		Assert.Equal("prefM21(Clone)", m21.name);
		Assert.True(Vector3.Distance(new Vector3(-0.173f, -0.12f, -0.266f), m21.transform.localPosition) < 1e-4f);
		Assert.DoesNotContain(Debug.Lines, l => l.Contains("Exception"));
	}

	[Fact]
	public void NothingIsAttachedBeforeSetEquipNode()
	{
		Engine.Reset();
		// the same gun in both slots: slot 1 would take a copy
		LoadAccount("slot|0|3|3\n");
		var node = Character(out Transform m0, out Transform m1);
		var wm = new GameObject("lobby").AddComponent<WeaponManager>();
		// A WeaponNode with no equip node must also attach nothing.
		new GameObject("stage").AddComponent<WeaponNode>();
		Engine.Frame();
		// Neither mount has any child, and no pref model anywhere has its renderer on.
		Assert.Empty(m0.Cast<Transform>().Concat(m1.Cast<Transform>()));
		Assert.DoesNotContain(Engine.Objects, g => g.name.StartsWith("pref") && g.GetComponent<Renderer>().enabled);
		Assert.DoesNotContain(Debug.Lines, l => l.Contains("Exception"));

		wm.SetEquipNode(node.gameObject);
		// Once given the node, an explicit update shows gun 2 on both mounts.
		wm.UpdateSlotsFromInventory();
		Assert.Equal("prefGE36(Clone)", Shown(m0).Single().name);
		Assert.Equal("prefGE36(Clone)", Shown(m1).Single().name);
	}

	[Fact]
	public void WeaponNodeShowsTheSameAsWeaponManager()
	{
		Engine.Reset();
		LoadAccount("slot|0|3|3\n");
		var node = Character(out Transform m0, out Transform m1);
		var wn = new GameObject("lobby").AddComponent<WeaponNode>();
		// Given the node before the first frame, the WeaponNode shows both guns after that frame
		// with no further call.
		wn.SetEquipNode(node.gameObject);
		Engine.Frame();
		GameObject copy = Shown(m1).Single();
		Assert.Equal("prefGE36(Clone)", Shown(m0).Single().name);
		Assert.Equal("prefGE36(Clone)", copy.name);

		SetSlots(5, 0);
		wn.SyncSlotsFromInventory();
		Assert.Equal("prefKA5C(Clone)", Shown(m0).Single().name);
		Assert.Empty(Shown(m1));
		Assert.True(copy == null);

		SetSlots(0, 0);
		wn.SyncSlotsFromInventory();
		Assert.Equal("prefAR4(Clone)", Shown(m0).Single().name);
	}

	[Fact]
	public void CatalogHoldsTheWeaponsInModelOrder()
	{
		Engine.Reset();
		var c = ItemCatalog.inst;
		Assert.Equal(18, c.GetItemCount());
		// rifles 0..6, SMGs 7..10, shotguns 11..14, snipers 15..17 as GearManager.GEARMODEL
		int[] types = { 0, 0, 0, 0, 0, 0, 0, 1, 1, 1, 1, 2, 2, 2, 2, 3, 3, 3 };
		for (int i = 0; i < 18; i++)
		{
			ItemCatalog.CatalogItem w = c.GetItem(i);
			Assert.Equal(i, w.id);
			Assert.Equal(i, w.weaponNum);
			Assert.Equal(i, w.internalType);
			Assert.Equal(types[i], w.weaponType);
			// The magazine fits within the ammo and the accuracy is a percentage.
			Assert.InRange(w.weaponMagazine, 1, w.weaponAmmo);
			Assert.InRange(w.accuracy, 0, 100);
			Assert.NotNull(w.icon);
		}
		ItemCatalog.CatalogItem s96 = c.GetItem(17);
		Assert.Equal("S96", s96.name);
		Assert.Equal(5, s96.ammo);
		Assert.Equal(35, s96.maxAmmo);
		Assert.Equal(1500f, s96.weaponFireDelay);
		// Index 18 is past the last item and returns null.
		Assert.Null(c.GetItem(18));
		Assert.Equal(3, c.properties.Count);
		Assert.Equal(2, c.GetItemProperty(2).unlock_type);
		Assert.Equal(5, c.SkillMax());
		Assert.Equal(4, c.GetStoreItem(4).idx);
	}
}
