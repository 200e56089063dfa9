using UnityEngine;
using Xunit;
using static World;

// Characters: walk costs, hits, the death countdown, operator selection and action points in Scene_1_1.
public class CharacterTests
{
	static void Shoot(CCharacter target, int damage)
	{
		target.Hit(damage, C("Terrorist1").gameObject, Vector3.forward, false, EHitDamageType.SHOT);
	}

	// 1 AP up to the near walk distance (6 m), 2 up to the far one (12 m), 3 (too far, refused) beyond; impaired halves them; a spot by another character is refused.
	[Fact]
	public void WalkAPCostBandsByDistanceAndDestination()
	{
		Play();
		CCharacter op = Op(0);
		CCharMovement mv = op.GetMovementComponent();
		Assert.Equal(1, mv.GetWalkAPCost(6f));
		Assert.Equal(2, mv.GetWalkAPCost(6.1f));
		Assert.Equal(2, mv.GetWalkAPCost(12f));
		Assert.Equal(3, mv.GetWalkAPCost(12.1f));
		mv.SetIsCharImpaired(true);
		Assert.Equal(2, mv.GetWalkAPCost(3.1f));
		Assert.Equal(3, mv.GetWalkAPCost(6.1f));
		mv.SetIsCharImpaired(false);

		// too far (13 m from where the operator stands): the walk is refused
		TapTwice(new Vector3(-3f, 0f, 10f));
		Assert.Equal(new Vector3(10f, 0f, 10f), op.transform.position);
		Assert.Equal(2, op.GetCharDataComponent().GetCurrAP());

		// next to another operator (12,0,10): the spot is invalid and the walk is refused
		TapTwice(new Vector3(12f, 0f, 10.6f));
		Assert.Equal(new Vector3(10f, 0f, 10f), op.transform.position);
		Assert.Equal(2, op.GetCharDataComponent().GetCurrAP());
	}

	// At 0 HP an operator falls incapacitated (no AP, 3 turns, next operator active) and the next hit, a frag's, kills him and loses the mission, closing the thrower's panel; an enemy dies at once.
	[Fact]
	public void HitTakesOperatorThroughIncapacitatedToDead()
	{
		Play();
		CCharacter op = Op(0);
		CCharData data = op.GetCharDataComponent();
		Shoot(op, 30);
		Assert.Equal(70f, data.GetHP());
		Assert.Equal(ECharStates.NORMAL, op.GetCurrState());

		Shoot(op, 100);
		World.Run(0.2f);
		Assert.Equal(0f, data.GetHP());
		Assert.Equal(ECharStates.INCAPACITATED, op.GetCurrState());
		Assert.Equal(0, data.GetCurrAP());
		Assert.Equal(3, data.GetTurnsBeforeDies());
		Assert.Equal(1, CCharacterManager.GetActiveCharIdx());
		Assert.Equal("< 3 >", GameObject.Find(Hud + "Anchor BL/ActiveCharHUD/Char1 New/HPBar/HPLabel").GetComponent<UILabel>().text);

		Put("Operator3", 10f, 3f);
		Program.Click(Hud + "Anchor BL/ActiveCharHUD/Char3 New");
		ItemButton("ButtonFragGrenade");
		Tap(op.transform.position);
		Assert.True(RunUntil(CGUIHUD.IsMissionEndTextVisible, 5f));
		Assert.Equal(ECharStates.DEAD, op.GetCurrState());
		Assert.Equal(-1, data.GetTurnsBeforeDies());
		Assert.Equal(EMissionDoneResult.FAILED_OPERATOR_LOST, CLevelInit.GetMissionDoneState());
		Assert.False(CGUIActCharPanel.IsPanelVisible());

		CCharacter enemy = C("Terrorist2");
		enemy.Hit(60, Op(1).gameObject, 0.5f, Vector3.forward, false, EHitDamageType.SHOT);
		World.Run(0.3f);
		Assert.Equal(100f, enemy.GetCharDataComponent().GetHP());
		World.Run(0.3f);
		Assert.Equal(40f, enemy.GetCharDataComponent().GetHP());
		enemy.Hit(60, Op(1).gameObject, Vector3.forward, false, EHitDamageType.SHOT);
		World.Run(0.2f);
		Assert.Equal(ECharStates.DEAD, enemy.GetCurrState());
	}

	// Each turn start counts every dying character down and returns the first whose count ran out.
	[Fact]
	public void DeathCountdownRunsOutAfterThreeTurns()
	{
		Play();
		Shoot(Op(0), 100);
		Assert.Null(CCharacterManager.CheckDeathCountdowns());
		Shoot(Op(2), 100);
		Assert.Null(CCharacterManager.CheckDeathCountdowns());
		Assert.Equal(1, Op(0).GetCharDataComponent().GetTurnsBeforeDies());
		Assert.Equal(2, Op(2).GetCharDataComponent().GetTurnsBeforeDies());
		Assert.Equal(-1, Op(1).GetCharDataComponent().GetTurnsBeforeDies());

		CCharacter dying = CCharacterManager.CheckDeathCountdowns();
		Assert.Same(Op(0), dying);
		dying.GetActionManagerComponent().CreateAndInitAction(ECharActions.DEAD, ECharActions.NOTDEF);
		World.Run(0.2f);
		Assert.Equal(ECharStates.DEAD, Op(0).GetCurrState());
		Assert.Same(Op(2), CCharacterManager.CheckDeathCountdowns());
	}

	// The next operator follows the active one, wrapping round, skipping the dying and (when asked) those without AP.
	[Fact]
	public void NextOperatorSkipsThoseWhoCannotAct()
	{
		Play();
		Op(1).GetCharDataComponent().SetAP(0);
		Shoot(Op(2), 100);
		CCharacterManager.SetActiveChar(0);
		Assert.Equal(3, CCharacterManager.GetNextActiveOperatorIdx(true, false));
		Assert.Equal(1, CCharacterManager.GetNextActiveOperatorIdx(false, false));

		Program.Click(Hud + "AnchorTR/ButtonNextChar");
		Assert.Equal(3, CCharacterManager.GetActiveCharIdx());
		Assert.Equal(0, CCharacterManager.GetNextActiveOperatorIdx(true, false));
		Op(0).GetCharDataComponent().SetAP(0);
		Assert.Equal(-1, CCharacterManager.GetNextActiveOperatorIdx(true, false));
		Assert.Equal(3, CCharacterManager.GetNextActiveOperatorIdx(true, true));

		CCharacterManager.SelectOperatorForNextTurn();
		Assert.Equal(3, CCharacterManager.GetActiveCharIdx());
		CCharacterManager.SetActiveChar(2);
		CCharacterManager.SelectOperatorForNextTurn();
		Assert.Equal(3, CCharacterManager.GetActiveCharIdx());
	}

	// Spending the last spare AP ends the turn; the next turn gives normal operators full AP and the dying none.
	[Fact]
	public void LastAPSpentEndsTurnAndNextTurnResetsAP()
	{
		Play();
		foreach (CCharacter enemy in CCharacterManager.GetCharsOfType(ECharType.TERRORIST))
			enemy.transform.position += new Vector3(100f, 0f, 0f);	// no operator dies in the enemy turn
		Shoot(Op(2), 100);
		Op(1).GetCharDataComponent().SetAP(0);
		Op(3).GetCharDataComponent().SetAP(0);
		Assert.True(CCharData.HasAnyOperatorSpareAP());
		TapTwice(new Vector3(0f, 0f, 10f));
		World.Run(4f);
		Assert.True(Vector3.Distance(Op(0).transform.position, new Vector3(0f, 0f, 10f)) < 0.5f);
		Assert.False(CCharData.HasAnyOperatorSpareAP());
		Assert.NotEqual(ETurnState.WAITING_FOR_PLR_ACTION, CTurnManager.GetCurrState());

		Assert.True(RunUntil(() => CTurnManager.GetCurrentTurn() == 2 && CTurnManager.GetCurrState() == ETurnState.WAITING_FOR_PLR_ACTION, 30f));
		foreach (CCharacter op in CCharacterManager.GetCharsOfType(ECharType.OPERATOR))
			Assert.Equal(op.GetCurrState() == ECharStates.NORMAL ? 2 : 0, op.GetCharDataComponent().GetCurrAP());
		Assert.Equal(ECharStates.INCAPACITATED, Op(2).GetCurrState());
		Assert.True(CCharData.HasAnyOperatorSpareAP());
	}
}
