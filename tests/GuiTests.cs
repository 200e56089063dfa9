using UnityEngine;
using Xunit;
using static World;

// The HUD's turn announcement, fly-out texts and the frame rate label, on the objects the scenes build.
public class GuiTests
{
	// Each side's turn is announced in the player's language; the operators' one hides itself after 2 s, the enemy's stays until hidden.
	[Fact]
	public void TurnAnnouncementPerSide()
	{
		World.Fresh();
		CTools.StoreString("GERMAN", "Prefs_Language", CPlayerID.GetPlayerName());
		World.Start();
		UILabel ann = GameObject.Find(Hud + "Anchor Top/TurnAnnouncement").GetComponent<UILabel>();
		Assert.False(ann.enabled);

		Program.Click(Hud + "AnchorTR/ButtonEndTurn");
		World.Run(0.5f);
		Assert.True(ann.enabled);
		Assert.Equal("Zug des Gegners", ann.text);

		Assert.True(RunUntil(() => CTurnManager.GetCurrentTurn() == 2, 20f));
		Assert.True(ann.enabled);
		Assert.Equal("Ihr Zug", ann.text);
		World.Run(2.6f);
		Assert.False(ann.enabled);
		Assert.Equal(ETurnState.WAITING_FOR_PLR_ACTION, CTurnManager.GetCurrState());

		CGUIEndTurn.ShowTurnAnnouncement(false);
		World.Run(3f);
		Assert.True(ann.enabled);
		CGUIEndTurn.HideTurnAnnouncement();
		World.Run(0.6f);
		Assert.False(ann.enabled);
	}

	static CGUIFlyOutText[] FlyOuts()
	{
		return (CGUIFlyOutText[])Object.FindObjectsOfType(typeof(CGUIFlyOutText));
	}

	// A red warning over an operator short of AP: full for half its second, then fading, then gone; a second one stacks above.
	[Fact]
	public void FlyOutTextLivesForItsDuration()
	{
		Play();
		Program.Click(Hud + "EnemyButtons/EnemyButton0");
		CCharacter op = CCharacterManager.GetActiveChar();
		op.GetCharDataComponent().SetAP(1);

		Program.Click(Hud + "Anchor BR/EnemyPanel/ButtonAimedShot");
		Engine.RunFrames(2);
		Program.Click(Hud + "Anchor BR/EnemyPanel/ButtonAimedShot");
		CGUIFlyOutText[] texts = FlyOuts();
		Assert.Equal(2, texts.Length);
		CGUIFlyOutText first = GameObject.Find("FlyOutText_" + op.name).GetComponent<CGUIFlyOutText>();
		CGUIFlyOutText second = texts[0] == first ? texts[1] : texts[0];
		UILabel label = first.GetComponent<UILabel>();
		Assert.Equal("Not enough action points", label.text);
		Assert.Equal(new Color(1f, 0f, 0f, 1f), label.color);
		Assert.True(second.transform.localPosition.y > first.transform.localPosition.y + 15f);
		Assert.Equal(1, op.GetCharDataComponent().GetCurrAP());

		Engine.RunFrames(10); // 14 frames old
		Assert.Equal(1f, label.color.a);
		Engine.RunFrames(8);
		Assert.InRange(label.color.a, 0.4f, 0.65f);
		Engine.RunFrames(10); // 32 frames old
		Assert.Equal(new CGUIFlyOutText[] { second }, FlyOuts());
		Engine.RunFrames(3);
		Assert.Empty(FlyOuts());
	}

	// The frame rate label measures the frames over real time, so a paused game still shows 30 frames a second.
	[Fact]
	public void FrameRateLabelMeasuresRealTime()
	{
		World.Fresh();
		World.Load("Scene_Starter", 0.2f);
		((CLevelInit)Object.FindObjectOfType(typeof(CLevelInit))).m_ShowFPS = true;
		CGUIGame.CreateGUI();
		UILabel label = GameObject.Find("_GUIFPSLabel").GetComponent<UILabel>();
		World.Run(0.6f);
		Assert.Equal("30 FPS / 33 ms", label.text);

		Time.timeScale = 0f;
		label.text = string.Empty;
		World.Run(0.6f);
		Assert.Equal("30 FPS / 33 ms", label.text);
	}
}
