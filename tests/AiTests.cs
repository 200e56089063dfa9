using UnityEngine;
using Xunit;
using static World;

// The enemy's turn, task scoring, behaviour profiles, explosion damage and grenade arcs.
public class AiTests
{
	static void Wall(float x, float z, float sx, float sz)
	{
		GameObject go = new GameObject("Wall");
		go.transform.position = new Vector3(x, 2f, z);
		go.AddComponent<BoxCollider>().size = new Vector3(sx, 4f, sz);
	}

	// In the enemy turn the best task is done: a grenade at a group of operators before a shot; unaware far enemies stay.
	[Fact]
	public void EnemyTurnDoesTheBestScoredTasks()
	{
		Play();
		Put("Terrorist1", 11f, 20f);
		C("Terrorist1").GetInventoryComponent().ForceStoreItem(0, "FRAG_GRENADE", 1);
		Program.Click(Hud + "AnchorTR/ButtonEndTurn");
		Assert.True(RunUntil(() => CTurnManager.GetCurrentTurn() == 2, 20f));
		World.Run(0.5f);
		Assert.Equal(ETurnState.WAITING_FOR_PLR_ACTION, CTurnManager.GetCurrState());
		CCharAI thrower = C("Terrorist1").GetAIComponent(), shooter = C("Terrorist2").GetAIComponent();
		Assert.Equal(0, C("Terrorist1").GetInventoryComponent().GetItemCount("FRAG_GRENADE"));
		Assert.Equal(0, thrower.Get_m_LastTurnFired());
		Assert.True(thrower.Get_LastTarget().GetCharDataComponent().GetHP() < 50f);
		Assert.Equal(1, shooter.Get_m_LastTurnFired());
		Assert.Equal(ECharType.OPERATOR, shooter.Get_LastTarget().GetCharType());
		Assert.False(C("Terrorist4").GetAIComponent().Get_IsAwareOfEnemy());
		Assert.Equal(new Vector3(30f, 0f, 42f), C("Terrorist4").transform.position);
	}

	// A task scores by its doer (impossible out of range, higher near), and goes to one doer only.
	[Fact]
	public void TaskScoresByDoerAndGoesToOneDoer()
	{
		Play();
		CCharacter op = C("Operator1");
		CAITask attack = new CAITask(EAITaskType.ATTACK_ENEMY, op);

		float farScore = new CAIPossibleAssignment(attack, C("Terrorist4")).ComputeScore();
		Assert.False(CCharAI.IsPossible(attack.GetPriorityModifier()));
		CAIPossibleAssignment near = new CAIPossibleAssignment(attack, C("Terrorist1"));
		float score = near.ComputeScore();
		Assert.True(CCharAI.IsPossible(attack.GetPriorityModifier()));
		Assert.True(score > farScore);

		CAITask move = new CAITask(EAITaskType.MOVE_TO_ENEMY, op);
		new CAIPossibleAssignment(move, C("Terrorist1")).ComputeScore();
		Assert.True(CCharAI.IsPossible(move.GetPriorityModifier()));
		Put("Terrorist1", 10f, 14f);
		Assert.True(near.ComputeScore() > score);
		new CAIPossibleAssignment(move, C("Terrorist1")).ComputeScore();
		Assert.False(CCharAI.IsPossible(move.GetPriorityModifier()));

		Assert.Same(C("Terrorist1"), near.Assign());
		Assert.Null(new CAIPossibleAssignment(attack, C("Terrorist2")).Assign());
	}

	// A normal enemy shoots the easier of two operators in sight; a smart one (danger difference 0.25, not 0.5) the one likelier to hit it.
	[Fact]
	public void SmartEnemyShootsTheMoreDangerousOperatorSooner()
	{
		Play();
		foreach (string name in new[] { "Operator2", "Operator4", "Terrorist2", "Terrorist3", "Terrorist4" })
			C(name).transform.position += new Vector3(100f, 0f, 0f);
		CTools.StoreFloat(0f, CCharSkills.GetSkillPrefKey("Operator1", CCharSkills.ECharSkills.RIFLES), CPlayerID.GetPlayerName());
		CTools.StoreFloat(0f, CCharSkills.GetSkillPrefKey("Operator3", CCharSkills.ECharSkills.SNIPER_RIFLES), CPlayerID.GetPlayerName());
		Put("Terrorist1", 20f, 20f);
		Put("Operator3", 20f, 18.5f);	// 1.5 m: hit at 85 %, his sniper's quick shot 30 %
		Put("Operator1", 21f, 17.2f);	// 3 m: hit at 75 %, his rifle 75 %
		World.Run(0.5f);
		CCharAI ai = C("Terrorist1").GetAIComponent();
		Assert.True(ai.ComputeAttackPriorityModifier(C("Operator3")) > ai.ComputeAttackPriorityModifier(C("Operator1")));
		ai.m_AIBehaviourType = EAIBehaviourType.SMART;
		Assert.True(ai.ComputeAttackPriorityModifier(C("Operator3")) < ai.ComputeAttackPriorityModifier(C("Operator1")));
	}

	// The profile named by m_AIBehaviourType sets how far a shot is heard and how close the enemy comes.
	[Fact]
	public void BehaviourTypePicksTheProfile()
	{
		Play();
		Wall(10f, 16f, 8f, 0.5f);
		Wall(16f, 10f, 0.5f, 8f);
		Put("Terrorist1", 10f, 22f);	// normal, 12 m from Operator1, unseen behind a wall
		Put("Terrorist2", 22f, 10f);	// smart, likewise
		Put("Terrorist4", 0f, 10f);
		World.Run(0.5f);
		foreach (string name in new[] { "Terrorist1", "Terrorist2" })
			C(name).GetAIComponent().Set_IsAwareOfEnemy(false);
		World.Run(0.5f);
		Assert.False(C("Terrorist2").GetAIComponent().Get_IsAwareOfEnemy());
		C("Operator1").GetActionManagerComponent().CreateAndInitAction(EAbilities.BASIC_SHOT, C("Terrorist4"), 1);
		World.Run(3f);
		Assert.False(C("Terrorist1").GetAIComponent().Get_IsAwareOfEnemy());
		Assert.True(C("Terrorist2").GetAIComponent().Get_IsAwareOfEnemy());

		Put("Terrorist1", 10f, 18f);	// 8 m: beyond the normal minimum distance, within the smart one
		CCharAI normal = C("Terrorist1").GetAIComponent();
		Assert.True(CCharAI.IsPossible(normal.ComputeMovePriorityModifier(C("Operator1"))));
		normal.m_AIBehaviourType = EAIBehaviourType.SMART;
		Assert.False(CCharAI.IsPossible(normal.ComputeMovePriorityModifier(C("Operator1"))));
	}

	// Explosion damage falls with distance, ends at the type's radius (widened by the extension), and differs by type.
	[Fact]
	public void ExplosionDamageFallsWithDistanceAndType()
	{
		Play();
		Vector3 pos = new Vector3(20f, 0f, 14f);
		string[] ops = { "Operator1", "Operator2", "Operator3" };
		float[] dist = { 1f, 3f, 5.5f };
		float[] hp = new float[3];
		System.Func<CAreaDamage.EExplosionType, float, float[]> blast = (type, ext) =>
		{
			for (int i = 0; i < 3; i++)
			{
				Put(ops[i], pos.x + dist[i], pos.z);
				C(ops[i]).GetCharDataComponent().SetHP(100f);
			}
			CAreaDamage.SimulateExplosion(pos, type, ext);
			for (int i = 0; i < 3; i++)
				hp[i] = C(ops[i]).GetCharDataComponent().GetHP();
			return (float[])hp.Clone();
		};

		float[] frag = blast(CAreaDamage.EExplosionType.FRAG_GRENADE, 0f);
		Assert.True(frag[0] < frag[1] && frag[1] < 100f);
		Assert.Equal(100f, frag[2]);
		Assert.Equal(100f, C("Operator4").GetCharDataComponent().GetHP());
		float[] flash = blast(CAreaDamage.EExplosionType.FLASHBANG, 0f);
		Assert.True(flash[0] > frag[0] && flash[0] < 100f);
		Assert.True(blast(CAreaDamage.EExplosionType.MORTAR_SHELL, 0f)[2] < 100f);
		Assert.True(blast(CAreaDamage.EExplosionType.FRAG_GRENADE, 1f)[2] < 100f);
	}

	// The launch velocity carries a body under Physics.gravity onto the target, below or above (the flight time's floor).
	[Fact]
	public void GrenadeArcReachesItsTarget()
	{
		World.Fresh();
		Vector3 start = new Vector3(1f, 1.5f, 2f);
		foreach (Vector3 target in new[] { new Vector3(9f, 0f, 8f), new Vector3(3f, 4f, 2.5f) })
		{
			CGrenadeTrajectory arc = CGrenadeTrajectory.GetInstance();
			arc.Compute(start, target);
			Vector3 v = arc.GetStartVelocity();
			Vector3 d = target - start;
			Vector2 h = new Vector2(d.x, d.z), vh = new Vector2(v.x, v.z);
			float t = h.magnitude / vh.magnitude;
			Vector3 at = start + v * t + 0.5f * Physics.gravity * t * t;
			Assert.True(Vector3.Distance(at, target) < 0.01f, target + " reached " + at);
			Assert.True(Vector2.Angle(h, vh) < 0.1f);
		}
	}
}
