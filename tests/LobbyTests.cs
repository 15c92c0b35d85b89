/*
 * Runs the lobby scene headless from a temporary account file and prefs file, then checks what it
 * draws, what clicks do and what lands in PlayerInventory. Lobby resets the engine and the network
 * state, writes both files, builds the scene and runs two frames. Tests vary the account text by
 * string replacement. Click finds the first drawn item with a given text and kind, clicks its
 * centre and runs two frames so the result gets drawn. ShownOn reads which weapon model is visible
 * on a character's mount.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LobbyTests
{
	/// <summary>
	/// The tests rewrite fields by string replacement. In the user record, 1200 is the gold and 30
	/// the gems, and 5 is the level the rank tests rely on. In the record line, 7 and 2 are wins
	/// and losses, giving W/L 3.50, followed by kills 40, heads 12 and survives 5. Items 0 to 5
	/// turn on the six attribute rows.
	/// </summary>
	const string Account = "user|5|1200|30|82\nslot|0|4|8\nrecord|0|7|2|40|12|5\n" +
		"weapon|0|3|1|86400|1|1\nweapon|0|7|1|0|2|0\nweapon|0|15|2|0|0|0\nskill|0|0|2|0\n" +
		"item|0\nitem|1\nitem|2\nitem|3\nitem|4\nitem|5\n";

	static PlayerInventory Inv => PlayerInventory.inst;

	// The start's lobby scene, with its own settings and account.
	static LobbyManager Lobby(string account = Account, int slot = 0, int matchFail = 0)
	{
		Engine.Reset();
		string path = Path.Combine(Path.GetTempPath(), "lobby-tests-account.txt");
		File.WriteAllText(path, account);
		// Both files sit at fixed names in the temp folder and are rewritten by every call; the
		// prefs point AccountFile at the account file and carry the nickname, the character slot
		// and the last match result.
		File.WriteAllText(PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "lobby-tests.prefs"),
			"AccountFile=" + path + "\nServerAddress=127.0.0.9\nNickname=Tester\nLobbyCharSlot=" + slot + "\nMatchFail=" + matchFail);
		// These are reset by hand so that a previous test's connection state, player name and
		// matchmaking do not carry into this one.
		PhotonNetwork.connectionStateDetailed = ClientState.PeerCreated;
		PhotonNetwork.playerName = null;
		MatchmakingService.inst = new MatchmakingService();
		LobbyScene.Build(new string[0]);
		// The lookup runs before any frames, and FindObjectOfType only finds objects that are
		// active in the hierarchy.
		LobbyManager lm = Object.FindObjectOfType<LobbyManager>();
		Engine.Run(2);
		return lm;
	}

	/// <summary>
	/// Gives null when nothing matches, and Click on that null then fails with a
	/// NullReferenceException.
	/// </summary>
	static Engine.DrawnItem Drawn(string text, string kind = null) =>
		Engine.Drawn.FirstOrDefault(d => d.Text == text && (kind == null || d.Kind == kind));

	static bool Shows(string text, string kind = null) => Drawn(text, kind) != null;

	// Clicks the middle of what is drawn with this text (a row's label lies on the row's button).
	static void Click(string text, string kind = null) => Click(Drawn(text, kind));

	static void Click(Engine.DrawnItem item)
	{
		Engine.Click(item.Rect.x + item.Rect.width / 2, item.Rect.y + item.Rect.height / 2);
		Engine.Run(2);
	}

	/// <summary>
	/// SingleOrDefault gives null when no renderer under the mount is enabled and throws when more
	/// than one is, so exactly one visible model is expected.
	/// </summary>
	static string ShownOn(LobbyManager lm, int character, int mount) =>
		lm.m_listChar[character].GetComponent<EquipNode>().getTargetTransform(mount).GetComponentsInChildren<Renderer>()
			.Where(r => r.enabled).Select(r => r.gameObject.name).SingleOrDefault();

	[Fact]
	public void LobbyStartsWithTheAccountAndTheLastMatchPopup()
	{
		LobbyManager lm = Lobby(matchFail: 2);

		Assert.Equal("127.0.0.9", PhotonNetwork.PhotonServerSettings.ServerAddress);
		Assert.Equal(ClientState.JoinedLobby, PhotonNetwork.connectionStateDetailed);
		Assert.Equal("Tester", PhotonNetwork.playerName);
		Assert.True(lm.m_listChar[0].activeSelf);
		Assert.False(lm.m_listChar[1].activeSelf);
		Assert.Equal("lobby_char_0", lm.GetComponent<VideoNode>().clip);
		// the expired entry is reset and leaves the second slot; the running one stays in the first
		Assert.Equal(0, Inv.GetWeaponEntry(0, 7).state);
		Assert.Equal(4, Inv.GetWeaponSlot(0, 0).idx);
		Assert.Equal(0, Inv.GetWeaponSlot(0, 1).idx);
		Assert.Equal("prefKA74U(Clone)", ShownOn(lm, 0, 0));
		// level 5 reaches skills 1 and 2, not 3
		Assert.NotNull(Inv.GetSkillSlot(0, 2));
		Assert.Null(Inv.GetSkillSlot(0, 3));

		Assert.True(Shows("Matching failed") && Shows("Retry new match") && Shows("ui_lobby_disconnect"));
		Click("OK");
		Assert.False(Shows("Matching failed"));
	}

	[Theory]
	[InlineData(1, null)]
	[InlineData(3, "Match already started")]
	public void LastMatchResultOneClearsTheKickMarkThreeShowsAPopup(int result, string popup)
	{
		Lobby(matchFail: result);
		Assert.Equal(popup, Engine.Drawn.Where(d => d.Text.StartsWith("Match")).Select(d => d.Text).FirstOrDefault());
		// Result 1 is cleared to 0 in the prefs, while other results stay.
		Assert.Equal(result == 1 ? 0 : result, PlayerPrefs.GetInt("MatchFail"));
	}

	[Fact]
	public void RecordPanelShowsTheRecordAndStartBattleJoinsARoom()
	{
		Lobby();
		foreach (string s in new[] { "WIN", "7", "LOSE", "2", "W/L", "3.50", "KILL", "40", "HEAD", "12", "SURVIVE", "5" })
			Assert.True(Shows(s), s);
		Click("Start Battle");
		Assert.Equal(ClientState.Joined, PhotonNetwork.connectionStateDetailed);
	}

	[Theory]
	[InlineData(3, 0, "INF")]
	[InlineData(0, 0, "0")]
	[InlineData(0, 4, "0")]
	public void WinLossRatioWithoutLossesOrWins(int win, int lose, string ratio)
	{
		Lobby(Account.Replace("record|0|7|2|", "record|0|" + win + "|" + lose + "|"));
		// the value is drawn just before its title
		Assert.Equal(ratio, Engine.Drawn[Engine.Drawn.IndexOf(Drawn("W/L")) - 1].Text);
	}

	[Theory]
	[InlineData(6000, true)]
	[InlineData(4999, false)]
	public void NotBoughtCharacterIsBoughtOnlyWithEnoughGold(int gold, bool enough)
	{
		// Slot 1 costs 5000 gold: with 6000 the purchase goes through and leaves 1000, and with
		// 4999 it is refused and the gold stays.
		Lobby(Account.Replace("user|5|1200|", "user|5|" + gold + "|"), slot: 1);
		Assert.True(Shows("Recon: sniper accuracy +5."));
		Assert.True(Shows(enough ? "ui_lobby_gold" : "ui_lobby_gold_disable"));
		Click("5000", "Button");
		Assert.Equal(enough ? gold - 5000 : gold, Inv.gold);
		Assert.Equal(enough, Inv.GetWeaponRecord(1) != null);
		// Start Battle is expected only once the character is bought.
		Assert.Equal(enough, Shows("Start Battle"));
	}

	[Fact]
	public void CharacterOfUnlockTypeTwoShowsADisabledLock()
	{
		Lobby(Account.Replace("user|5|1200|30|", "user|5|1200|999|"), slot: 2);
		Assert.True(Shows("Lock", "Button"));
		Click("Lock");
		Assert.Null(Inv.GetWeaponRecord(2));
		// The gems stay at 999, so clicking the lock buys nothing.
		Assert.Equal(999, Inv.gem);
	}

	[Fact]
	public void WeaponPanelBuysAndEquipsTheSelectedGun()
	{
		LobbyManager lm = Lobby();
		Click("Weapon");
		Assert.True(Shows("Primary") && Shows("Secondary") && Shows("wp_03") && Shows("ui_lobby_ready"));

		Click("GE36");
		Assert.Equal("prefGE36(Clone)", ShownOn(lm, 0, 0));
		foreach (string s in new[] { "Lv.4", "DAMAGE", "32", "ACCURACY", "78", "REFIRE", "72", "RECOIL", "28", "WEIGHT", "38", "30/150" })
			Assert.True(Shows(s), s);

		Click("7 Day");
		Click("800", "Button");
		// 1200 gold minus the 800 for seven days of GE36 leaves 400; AR4's seven days cost 400
		// instead, so prices differ per gun.
		Assert.Equal(400, Inv.gold);
		Assert.True(Shows("7 Day 0 Hour"));
		Click("Equip");
		Assert.Equal(3, Inv.GetWeaponSlot(0, 0).idx);
		Assert.Equal("prefGE36(Clone)", ShownOn(lm, 0, 0));
		Assert.False(Shows("Equip"));

		// the AP-5 ran out in the secondary slot: bought again, it can be equipped there
		Click("Secondary");
		Click("AP-5");
		Click("1 Day");
		Click("120", "Button");
		Click("Equip");
		Assert.Equal(8, Inv.GetWeaponSlot(0, 1).idx);

		// attribute row n shows when item n is owned
		Lobby(Account.Replace("item|0\nitem|1\nitem|2\nitem|3\nitem|4\nitem|5\n", "item|3\nitem|5\n"));
		Click("Weapon");
		string[] rows = { "DAMAGE", "ACCURACY", "REFIRE", "RECOIL", "WEIGHT", "AMMO" };
		// With items 3 and 5 owned, only RECOIL and AMMO show, the fourth and sixth rows, in list
		// order.
		Assert.Equal(new[] { "RECOIL", "AMMO" }, Engine.Drawn.Select(d => d.Text).Where(rows.Contains));
	}

	[Theory]
	[InlineData("1 Day", "100", 1200, true)]
	[InlineData("7 Day", "400", 1200, true)]
	[InlineData("30 Day", "800", 1200, true)]
	[InlineData("30 Day", "800", 799, false)]
	public void PriceGrowsWithTheDurationAndNeedsTheGold(string duration, string price, int gold, bool enough)
	{
		Lobby(Account.Replace("user|5|1200|", "user|5|" + gold + "|"));
		Click("Weapon");
		Click("AR4");
		Click(duration);
		Assert.True(Shows(price, "Button") && Shows(enough ? "ui_lobby_gold" : "ui_lobby_gold_disable"));
		Click(price, "Button");
		Assert.Equal(enough ? gold - int.Parse(price) : gold, Inv.gold);
	}

	[Theory]
	[InlineData(30)]
	[InlineData(999)]
	public void GunsAboveRankPlusOneAreLockedAndCostTenGemsALevel(int gem)
	{
		Lobby(Account.Replace("user|5|1200|30|", "user|5|1200|" + gem + "|"));
		Click("Weapon");
		// rank 5: KA-74U (level 6) open, KA-5C (8) locked
		Rect open = Drawn("KA-74U").Rect, locked = Drawn("KA-5C").Rect;
		// A lock icon is matched to its gun row by sharing the row's y.
		Assert.DoesNotContain(Engine.Drawn, d => d.Text == "ui_lobby_lock" && d.Rect.y == open.y);
		Assert.Contains(Engine.Drawn, d => d.Text == "ui_lobby_lock" && d.Rect.y == locked.y);
		Click("KA-5C");
		// Level 8 at ten gems a level costs 80: 30 gems are refused, and 999 leave 919.
		Assert.True(Shows("Required Level: 8") && Shows("80", "Button") && Shows(gem >= 80 ? "ui_lobby_gem" : "ui_lobby_gem_disable"));
		Click("80", "Button");
		Assert.Equal(gem >= 80 ? gem - 80 : gem, Inv.gem);
		Assert.Equal(gem >= 80, Inv.GetWeaponEntry(0, 4) != null);
	}

	[Theory]
	[InlineData(1, true)]
	[InlineData(0, false)]
	public void ReconGetsPlusFiveAccuracyOnSnipers(int slot, bool bonus)
	{
		LobbyManager lm = Lobby(slot: slot);
		Click("Weapon");
		lm.scrollPosition = new Vector2(0, 600);	// the list scrolled down to the snipers
		// One frame draws the list at the new scroll position before the click.
		Engine.Run(1);
		Click("M21");
		Assert.Equal(bonus, Shows("(+5)"));
	}

	[Fact]
	public void SupplyScreensListItemsAndLoadoutButtonsOpenAPopup()
	{
		Lobby();
		Click("Supply");
		Assert.True(Shows("Supply #1") && Shows("Supply #3") && Shows("Ammo Box Small") && Shows("Supply #02"));
		Click("Supply #3");
		Assert.True(Shows("M15"));
		Assert.False(Shows("Spare Magaine"));
		Click("Equip");
		Assert.True(Shows("Already in use!\n"));
		Click("OK");
		// the first slot of the second box
		Click(Engine.Drawn.Where(d => d.Text == "Buy" && d.Kind == "Label").ElementAt(3));
		Assert.True(Shows("This requires level 20\n"));
	}

	[Fact]
	public void TrainingListsSkillsLocksAboveLevelPlusOneAndSelects()
	{
		LobbyManager lm = Lobby();
		Click("Training");
		Assert.True(Shows("Knife Training") && Shows("Blade Master"));
		// level 5: Combat Knife (8) and Blade Master (12) locked
		Assert.Equal(2, Engine.Drawn.Count(d => d.Text == "ui_lobby_lock"));
		Click("Heavy Blow");
		Assert.Equal(2, lm.m_SkillNode.selectedSkill);
		Assert.Equal(2, Engine.Drawn.Count(d => d.Text == "Heavy Blow"));
		Assert.True(Shows("Lv.5"));
	}
}
