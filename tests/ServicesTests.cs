using UnityEngine;
using Xunit;

// The core services' rules: settings per player, language tables, stats and conditions.
public class ServicesTests
{
	// Settings are kept per player in the prefs file; a player who never stored one gets the default.
	[Fact]
	public void SettingsAreKeptPerPlayerWithDefaults()
	{
		World.Fresh();
		PlayerPrefs.SetString("AT_PlayerName", "Anna");
		CTools.StoreFloat(0.25f, "Prefs_MasterVolume", CPlayerID.GetPlayerName());
		CTools.StoreBool(false, "Prefs_GamepadAllowed", CPlayerID.GetPlayerName());
		CTools.StoreString("GERMAN", "Prefs_Language", CPlayerID.GetPlayerName());
		Engine.Reset(); // the prefs cache is dropped: values come back from the file

		Assert.Equal(0.25f, CTools.RestoreFloat("Prefs_MasterVolume", 0.75f, CPlayerID.GetPlayerName()));
		Assert.False(CTools.RestoreBool("Prefs_GamepadAllowed", true, CPlayerID.GetPlayerName()));
		Assert.Equal(EGameLanguage.GERMAN, CLevelInit.GameCurrGameLanguage());

		PlayerPrefs.SetString("AT_PlayerName", "Bob");
		Assert.Equal(0.75f, CTools.RestoreFloat("Prefs_MasterVolume", 0.75f, CPlayerID.GetPlayerName()));
		Assert.True(CTools.RestoreBool("Prefs_GamepadAllowed", true, CPlayerID.GetPlayerName()));
		Assert.Equal(EGameLanguage.ENGLISH, CLevelInit.GameCurrGameLanguage());

		PlayerPrefs.SetString("AT_PlayerName", "Anna");
		Assert.Equal(EGameLanguage.GERMAN, CLevelInit.GameCurrGameLanguage());
	}

	// The text table follows the language setting; RefreshString turns a key or a text of any language into the current one.
	[Fact]
	public void TextTableFollowsLanguageAndRefreshStringTranslates()
	{
		World.Fresh();
		Assert.Equal("Enemy turn", CText.GetText("TURN_ANNOUNCEMENT_ENEMY"));
		Assert.Equal("NO_SUCH_KEY", CText.GetText("NO_SUCH_KEY"));

		CLevelInit.SetCurrGameLanguage("GERMAN");
		CText.InitGameTextsStructSt(CText.GetCurrLangSuffix());
		Assert.Equal("Zug des Gegners", CText.GetText("TURN_ANNOUNCEMENT_ENEMY"));
		Assert.Equal("Zug des Gegners", CText.RefreshString("TURN_ANNOUNCEMENT_ENEMY"));
		Assert.Equal("Zug des Gegners", CText.RefreshString("Tour ennemi"));
		Assert.Equal("3 / 4", CText.RefreshString("3 / 4"));

		// a new scene reads the setting again
		CText.ResetInstance();
		CLevelInit.SetCurrGameLanguage("ITALIAN");
		Assert.Equal("Turno nemico", CText.GetText("TURN_ANNOUNCEMENT_ENEMY"));
	}

	static string Values()
	{
		return CStats.GetFormatedStatValColumn(EGameStatType.LEVEL);
	}

	// Hits and shots add one, the turn keeps the highest number, time adds seconds; the save form restores them all.
	[Fact]
	public void StatsAccumulateAndRestoreFromTheSaveForm()
	{
		World.Fresh();
		CStats.PopulateStatsList();
		CStats.AdjValue(EStats.TERRORISTS_TIMES_HIT);
		CStats.AdjValue(EStats.TERRORISTS_TIMES_HIT);
		CStats.AdjValue(EStats.OPERATORS_TIMES_FIRED);
		for (int turn = 1; turn <= 3; turn++)
			CStats.AdjValue(EStats.TURNS_PLAYED, turn);
		CStats.AdjValue(EStats.TIME_PLAYED, 0, 61.5f, string.Empty, false, true);
		CStats.AdjValue(EStats.TIME_PLAYED, 0, 30f, string.Empty, false, true);
		Assert.Equal("3\n1:31\n1\n0\n0\n2\n", Values());
		Assert.Equal("Turns played\nTime played\nShots fired by operators\nOperators hit\nShots fired by enemies\nEnemies hit\n",
			CStats.GetFormatedStatNameColumn(EGameStatType.LEVEL));
		Assert.Equal(20, CStats.GetXPAcquiredInLvl());

		System.Array stats = System.Enum.GetValues(typeof(EStats));
		string[] saved = new string[stats.Length];
		for (int i = 0; i < stats.Length; i++)
			saved[i] = CStats.GetStatAsString((EStats)stats.GetValue(i));

		CStats.PopulateStatsList();
		Assert.Equal("0\n0:00\n0\n0\n0\n0\n", Values());
		for (int i = 0; i < stats.Length; i++)
			CStats.RestoreStatFromString("Stat_" + stats.GetValue(i), saved[i]);
		CStats.RestoreStatFromString("Stat_NO_SUCH_STAT", "7;0;");
		Assert.Equal("3\n1:31\n1\n0\n0\n2\n", Values());
		Assert.Equal(20, CStats.GetXPAcquiredInLvl());

		CStats.AdjValue(EStats.TURNS_PLAYED, 4);
		CStats.AdjValue(EStats.TIME_PLAYED, 0, 29.5f, string.Empty, false, true);
		Assert.Equal("4\n2:01\n1\n0\n0\n2\n", Values());
	}

	// A save's Cond_ elements bring the named flags back as written; a flag never set is false.
	[Fact]
	public void ConditionsRestoreFromSaveElements()
	{
		World.Fresh();
		CConditions.RestoreCondFromString("Cond_GateOpened", "true");
		CConditions.RestoreCondFromString("Cond_AlarmRaised", "false");
		Assert.True(CConditions.IsTrue("GateOpened"));
		Assert.False(CConditions.IsTrue("AlarmRaised"));
		Assert.False(CConditions.IsTrue("NeverSet"));
		Assert.Equal("[00FF00]GateOpened[-]\n[FF0000]AlarmRaised[-]\n", CConditions.GetFormatedCondList());
	}
}
