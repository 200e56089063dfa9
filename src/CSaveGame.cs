using UnityEngine;
using System.Xml;
using System.IO;
using System.Collections.Generic;
using Ionic.Zlib;

/// <summary>
/// Writes the running level in the elements and blocks that CLoadGame reads back. The file is
/// indented: CLoadGame steps onto the text node after each start tag, so a block's first child must
/// not follow its start tag directly.
/// </summary>
public class CSaveGame : MonoBehaviour {

	//-------------------------------------------------
	// debugSave writes a named save that a debug build loads on the next level start
	// (CLevelInit reads the name from "DbgGameToLoad").
	static public void Save(bool debugSave)
	{
		string save_name = debugSave ? "savegame_debug" : "savegame";
		if(debugSave)
			PlayerPrefs.SetString("DbgGameToLoad", save_name);

		XmlWriterSettings t_Settings = new XmlWriterSettings();
		t_Settings.Indent = true;

		Stream t_Stream;
		if(CTools.PlayedOnComputer() && !Application.isEditor)
			t_Stream = new GZipStream(new FileStream(Application.persistentDataPath + "/" + save_name + ".sav", FileMode.Create), CompressionMode.Compress);
		else
			t_Stream = new FileStream(Application.persistentDataPath + "/" + save_name + ".xml", FileMode.Create);

		using(XmlWriter w = XmlWriter.Create(t_Stream, t_Settings))
		{
			w.WriteStartElement("SaveGame");

			w.WriteElementString("CurrentCamp", CLevelInit.GetCurrCampaignIdx().ToString());
			w.WriteElementString("CurrentLvl", CLevelInit.GetCurrLevelIdx().ToString());
			if(CLevelInit.IsGeneratedMission())
				w.WriteElementString("GeneratedMissionType", CLevelInit.GetGeneratedMissionType().ToString());
			w.WriteElementString("ActiveCharIdx", CCharacterManager.GetActiveCharIdx().ToString());
			w.WriteElementString("CurrentTurn", CTurnManager.GetCurrentTurn().ToString());
			w.WriteElementString("TutorialStage", CTutorial.GetCurrTutorialStage().ToString());

			// camera
			CCameraStrategy t_Cam = CCameraManager.GetStrategyCamera();
			Vector3 t_CamPos = t_Cam.transform.position;
			Quaternion t_CamRot = t_Cam.transform.rotation;
			w.WriteElementString("CameraPosX", t_CamPos.x.ToString());
			w.WriteElementString("CameraPosY", t_CamPos.y.ToString());
			w.WriteElementString("CameraPosZ", t_CamPos.z.ToString());
			w.WriteElementString("CameraAngle", t_Cam.transform.eulerAngles.y.ToString());
			w.WriteElementString("CameraRotX", t_CamRot.x.ToString());
			w.WriteElementString("CameraRotY", t_CamRot.y.ToString());
			w.WriteElementString("CameraRotZ", t_CamRot.z.ToString());
			w.WriteElementString("CameraRotW", t_CamRot.w.ToString());
			w.WriteElementString("CameraFOW", t_Cam.GetCameraComponent().fieldOfView.ToString());
			w.WriteElementString("CameraMode", t_Cam.GetCameraMode().ToString());

			// mortar fire
			w.WriteElementString("MortarFireActive", CMortarExplosion.IsMortarFireActive() ? "true" : "false");
			foreach(CMortarExplosion t_Spot in FindObjectsOfType(typeof(CMortarExplosion)) as CMortarExplosion[])
			{
				w.WriteStartElement("MortarExplosion");
				w.WriteElementString("MortarZoneName", t_Spot.name);
				w.WriteElementString("MortarZoneIsActive", t_Spot.m_Active ? "true" : "false");
				w.WriteElementString("MortarZoneKeepDisabled", t_Spot.m_KeepDisabled ? "true" : "false");
				w.WriteElementString("MortarZoneTurnsTillExpl", t_Spot.m_TurnsTillExplodes.ToString());
				w.WriteElementString("MortarZoneTurnsSinceActive", t_Spot.m_TurnsSinceActive.ToString());
				w.WriteEndElement();
			}

			// general AI visibility: the name element closes each entry, so it goes last
			WriteGlobalVisList(w, true, "GeneralAIData_PlrChar");
			WriteGlobalVisList(w, false, "GeneralAIData_OpChar");

			// characters
			foreach(CCharacter t_Char in FindObjectsOfType(typeof(CCharacter)) as CCharacter[])
				WriteCharacter(w, t_Char);

			// triggers
			foreach(CKillTrigger t_Trg in FindObjectsOfType(typeof(CKillTrigger)) as CKillTrigger[])
			{
				w.WriteStartElement("KillTrigger");
				w.WriteElementString("KillTrigName", t_Trg.name);
				foreach(CCharacter t_Char in t_Trg.GetCharsList())
					w.WriteElementString("KillTrigListChar", t_Char.name);
				w.WriteElementString("KillTrigSpawnGroup", t_Trg.m_SpawnGroup);
				w.WriteEndElement();
			}

			foreach(CTriggerZone t_Zone in FindObjectsOfType(typeof(CTriggerZone)) as CTriggerZone[])
			{
				List<CCharacter> t_Inside = t_Zone.GetCharsInside();
				w.WriteStartElement("TriggerZone");
				w.WriteElementString("TriggerZoneName", t_Zone.name);
				w.WriteElementString("TriggerZoneIsActive", t_Zone.IsActive() ? "true" : "false");
				w.WriteElementString("TriggerZoneCharsInside", t_Inside.Count.ToString());
				foreach(CCharacter t_Char in t_Inside)
					w.WriteElementString("TriggerZoneInsideListChar", t_Char.name);
				w.WriteEndElement();
			}

			foreach(CDetectedTrigger t_Trg in FindObjectsOfType(typeof(CDetectedTrigger)) as CDetectedTrigger[])
			{
				w.WriteStartElement("DetectedTrigger");
				w.WriteElementString("DetectedTriggerName", t_Trg.name);
				w.WriteElementString("DetectedTriggerIsActive", t_Trg.IsActive() ? "true" : "false");
				w.WriteEndElement();
			}

			// objectives
			foreach(CMissionObjective t_Obj in FindObjectsOfType(typeof(CMissionObjective)) as CMissionObjective[])
			{
				w.WriteStartElement("Objective");
				w.WriteElementString("ObjectiveName", t_Obj.name);
				w.WriteElementString("ObjectiveState", t_Obj.m_State.ToString());
				w.WriteElementString("ObjectiveIsActive", t_Obj.m_IsActive ? "true" : "false");
				w.WriteEndElement();
			}

			// stats and conditions
			foreach(EStats t_Stat in System.Enum.GetValues(typeof(EStats)))
				w.WriteElementString("Stat_" + t_Stat, CStats.GetStatAsString(t_Stat));

			foreach(string t_Cond in CConditions.GetConditionNames())
				w.WriteElementString("Cond_" + t_Cond, CConditions.IsTrue(t_Cond) ? "true" : "false");

			w.WriteEndElement();
		}

		t_Stream.Close();
		Debug.Log(" *** SAVED **** " + Application.persistentDataPath + "/" + save_name);
	}

	static void WriteGlobalVisList(XmlWriter w, bool playerChars, string name)
	{
		foreach(CCharacterManager.TGlobalVisData t_Data in CCharacterManager.GetGlobalVisList(playerChars))
		{
			if(!t_Data.Char)
				continue;

			w.WriteElementString(name + "_LastTurnSeen", t_Data.LastTurnSeen.ToString());
			w.WriteElementString(name + "_LastKnownPositionX", t_Data.LastKnownPos.x.ToString());
			w.WriteElementString(name + "_LastKnownPositionY", t_Data.LastKnownPos.y.ToString());
			w.WriteElementString(name + "_LastKnownPositionZ", t_Data.LastKnownPos.z.ToString());
			foreach(string t_Aware in t_Data.CharsAwareOfIt)
				w.WriteElementString(name + "_SeenByEnemies", t_Aware);
			w.WriteElementString(name, t_Data.Char.name);
		}
	}

	static string CharName(CCharacter chr)
	{
		return chr ? chr.name : string.Empty;
	}

	static void WriteCharacter(XmlWriter w, CCharacter chr)
	{
		CCharData t_Data = chr.GetCharDataComponent();
		CCharWeaponManager t_Weap = chr.GetWeaponManagerComponent();
		CCharInventory t_Inv = chr.GetInventoryComponent();
		CCharVisAdjust t_Vis = chr.GetComponent<CCharVisAdjust>();
		CCharMovement t_Move = chr.GetMovementComponent();
		CCoverEnvelope t_Env = t_Move.GetCurrCoverEnv();
		Vector3 t_Pos = chr.transform.position;
		Quaternion t_Rot = chr.transform.rotation;

		w.WriteStartElement("Character");
		w.WriteElementString("CharName", chr.name);
		w.WriteElementString("CharAP", t_Data.GetCurrAP().ToString());
		w.WriteElementString("CharHP", Mathf.CeilToInt(t_Data.GetHP()).ToString());
		w.WriteElementString("CharTurnsBeforeDeath", t_Data.GetTurnsBeforeDies().ToString());
		w.WriteElementString("CharPosX", t_Pos.x.ToString());
		w.WriteElementString("CharPosY", t_Pos.y.ToString());
		w.WriteElementString("CharPosZ", t_Pos.z.ToString());
		w.WriteElementString("CharRotX", t_Rot.x.ToString());
		w.WriteElementString("CharRotY", t_Rot.y.ToString());
		w.WriteElementString("CharRotZ", t_Rot.z.ToString());
		w.WriteElementString("CharRotW", t_Rot.w.ToString());
		w.WriteElementString("CharVisVariant", t_Vis ? t_Vis.m_CharVariant : string.Empty);
		w.WriteElementString("CharVisHeadCover", t_Vis ? t_Vis.m_HeadCover : string.Empty);
		w.WriteElementString("CharVisTextureVariant", t_Vis ? t_Vis.m_TextureVariant : string.Empty);
		w.WriteElementString("SpawnGroup", chr.m_SpawnGroupName);
		w.WriteElementString("CharHasSpawned", chr.HasSpawned() ? "true" : "false");
		w.WriteElementString("CharTurnsBeforeSpawn", chr.GetTurnsToSpawn().ToString());
		w.WriteElementString("CharCurrCoverEnv", t_Env ? t_Env.name : "none");
		w.WriteElementString("CharImpaired", t_Move.IsCharImpaired() ? "true" : "false");
		foreach(GameObject t_Go in chr.GetHiddenByMe())
			if(t_Go)
				w.WriteElementString("CharHidingObj", t_Go.name);
		w.WriteElementString("CharAmmoCount", t_Weap.GetAmmoCount().ToString());
		w.WriteElementString("CharWeaponSilenced", t_Weap.HasSilencerAttached() ? "true" : "false");
		w.WriteElementString("CharWeapon", t_Data.GetWeapon());
		w.WriteElementString("CharWeaponGroup", t_Data.GetWeaponGroup());
		for(int i=0; i<5; i++)
		{
			w.WriteElementString("CharInvItemNameSlot" + i, t_Inv.GetItemName(i));
			w.WriteElementString("CharInvItemCountSlot" + i, t_Inv.GetItemCount(i).ToString());
		}
		w.WriteElementString("CharState", chr.GetCharState().ToString());
		w.WriteElementString("CharSpecState", chr.GetStateManagerComponent().GetCurrentSpecialState().ToString());

		CCharAI t_AI = chr.GetAIComponent();
		if(t_AI)
		{
			w.WriteElementString("CharAIBehaviourType", t_AI.Get_AIBehaviorType());
			w.WriteElementString("CharAIBehaviourSpecialType", t_AI.Get_AIBehaviourSpecialType());
			w.WriteElementString("CharASpecialBehaviourDestination", t_AI.Get_SpecialBehaviourDestination());
			w.WriteElementString("CharScriptedBehavior", t_AI.Get_SpecialScript());
			w.WriteElementString("CharIsAwareOfEnemy", t_AI.Get_IsAwareOfEnemy() ? "true" : "false");
			w.WriteElementString("CharLastTarget", CharName(t_AI.Get_LastTarget()));
			w.WriteElementString("CharLastTurnFired", t_AI.Get_m_LastTurnFired().ToString());
			w.WriteElementString("CharUnderFireCounter", t_AI.Get_UnderFireCounter().ToString());
			w.WriteElementString("CharLastAttacker", CharName(t_AI.Get_LastAttacker()));
			w.WriteElementString("CharLastTurnUnderFire", t_AI.Get_LastTurnUnderFire().ToString());
			w.WriteElementString("CharLastKnifeAttacker", CharName(t_AI.Get_LastKnifeAttacker()));
			w.WriteElementString("CharAttackedByKnifeInTurn", t_AI.Get_AttackedByKnifeInTurn().ToString());
			w.WriteElementString("CharLastHeardShooter", CharName(t_AI.Get_LastHeardShooter()));
			w.WriteElementString("CharExplosionHeard", t_AI.Get_ExplosionHeard() ? "true" : "false");
			Vector3 t_Expl = t_AI.Get_LastExplosionPosition();
			w.WriteElementString("CharLastExplosionPositionX", t_Expl.x.ToString());
			w.WriteElementString("CharLastExplosionPositionY", t_Expl.y.ToString());
			w.WriteElementString("CharLastExplosionPositionZ", t_Expl.z.ToString());
			w.WriteElementString("CharPatrolWaitTurnCount", t_AI.Get_PatrolWaitTurnCount().ToString());
		}
		w.WriteEndElement();
	}
}
