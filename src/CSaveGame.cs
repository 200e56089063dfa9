/*
 * Writes the running level to one XML document under a SaveGame root in the persistent data
 * folder. The file is a gzip-compressed .sav when CTools.PlayedOnComputer is true outside the
 * editor, and a plain .xml otherwise. Save writes the global fields and camera first, then the
 * mortar zones, the global visibility lists, the characters, the triggers, the objectives, the
 * stats and the conditions. Every value goes through Write as a text element, and WriteCharacter
 * and WriteGlobalVisList group the fields of one object.
 */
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
		// This is a name without an extension; the stream branch below adds .sav or .xml to it.
		string save_name = debugSave ? "savegame_debug" : "savegame";
		if(debugSave)
			PlayerPrefs.SetString("DbgGameToLoad", save_name);

		XmlWriterSettings t_Settings = new XmlWriterSettings();
		t_Settings.Indent = true;

		Stream t_Stream;
		// Runs in the editor always produce a readable .xml file, whatever the platform check
		// returns.
		if(CTools.PlayedOnComputer() && !Application.isEditor)
			t_Stream = new GZipStream(new FileStream(Application.persistentDataPath + "/" + save_name + ".sav", FileMode.Create), CompressionMode.Compress);
		else
			t_Stream = new FileStream(Application.persistentDataPath + "/" + save_name + ".xml", FileMode.Create);

		// With default settings the writer leaves its stream open when disposed. The
		// t_Stream.Close after this block is what finishes the gzip data and releases the file.
		using(XmlWriter w = XmlWriter.Create(t_Stream, t_Settings))
		{
			w.WriteStartElement("SaveGame");

			Write(w, "CurrentCamp", CLevelInit.GetCurrCampaignIdx().ToString());
			Write(w, "CurrentLvl", CLevelInit.GetCurrLevelIdx().ToString());
			// This element is present only for generated missions, so a reader must treat it as
			// optional.
			if(CLevelInit.IsGeneratedMission())
				Write(w, "GeneratedMissionType", CLevelInit.GetGeneratedMissionType().ToString());
			Write(w, "ActiveCharIdx", CCharacterManager.GetActiveCharIdx().ToString());
			Write(w, "CurrentTurn", CTurnManager.GetCurrentTurn().ToString());
			Write(w, "TutorialStage", CTutorial.GetCurrTutorialStage().ToString());

			// camera
			CCameraStrategy t_Cam = CCameraManager.GetStrategyCamera();
			Vector3 t_CamPos = t_Cam.transform.position;
			Quaternion t_CamRot = t_Cam.transform.rotation;
			Write(w, "CameraPosX", t_CamPos.x.ToString());
			Write(w, "CameraPosY", t_CamPos.y.ToString());
			Write(w, "CameraPosZ", t_CamPos.z.ToString());
			// The yaw angle is stored alongside the full quaternion below, so the rotation is kept
			// in two forms.
			Write(w, "CameraAngle", t_Cam.transform.eulerAngles.y.ToString());
			Write(w, "CameraRotX", t_CamRot.x.ToString());
			Write(w, "CameraRotY", t_CamRot.y.ToString());
			Write(w, "CameraRotZ", t_CamRot.z.ToString());
			Write(w, "CameraRotW", t_CamRot.w.ToString());
			Write(w, "CameraFOW", t_Cam.GetCameraComponent().fieldOfView.ToString());
			Write(w, "CameraMode", t_Cam.GetCameraMode().ToString());

			// mortar fire
			Write(w, "MortarFireActive", CMortarExplosion.IsMortarFireActive() ? "true" : "false");
			// There is one MortarExplosion block per mortar zone in the scene, identified only by
			// its object name.
			foreach(CMortarExplosion t_Spot in FindObjectsOfType(typeof(CMortarExplosion)) as CMortarExplosion[])
			{
				w.WriteStartElement("MortarExplosion");
				Write(w, "MortarZoneName", t_Spot.name);
				Write(w, "MortarZoneIsActive", t_Spot.m_Active ? "true" : "false");
				Write(w, "MortarZoneKeepDisabled", t_Spot.m_KeepDisabled ? "true" : "false");
				Write(w, "MortarZoneTurnsTillExpl", t_Spot.m_TurnsTillExplodes.ToString());
				Write(w, "MortarZoneTurnsSinceActive", t_Spot.m_TurnsSinceActive.ToString());
				w.WriteEndElement();
			}

			// general AI visibility: the name element closes each entry, so it goes last
			WriteGlobalVisList(w, true, "GeneralAIData_PlrChar");
			// Player-side entries come first, then opponent-side ones, each under its own element
			// prefix.
			WriteGlobalVisList(w, false, "GeneralAIData_OpChar");

			// characters
			foreach(CCharacter t_Char in FindObjectsOfType(typeof(CCharacter)) as CCharacter[])
				WriteCharacter(w, t_Char);

			// triggers
			foreach(CKillTrigger t_Trg in FindObjectsOfType(typeof(CKillTrigger)) as CKillTrigger[])
			{
				w.WriteStartElement("KillTrigger");
				Write(w, "KillTrigName", t_Trg.name);
				// Each listed character gets one repeated KillTrigListChar element, and the number
				// of repeats gives the list length.
				foreach(CCharacter t_Char in t_Trg.GetCharsList())
					Write(w, "KillTrigListChar", t_Char.name);
				Write(w, "KillTrigSpawnGroup", t_Trg.m_SpawnGroup);
				w.WriteEndElement();
			}

			foreach(CTriggerZone t_Zone in FindObjectsOfType(typeof(CTriggerZone)) as CTriggerZone[])
			{
				// The list is fetched once, so the count and the names below come from the same
				// list.
				List<CCharacter> t_Inside = t_Zone.GetCharsInside();
				w.WriteStartElement("TriggerZone");
				Write(w, "TriggerZoneName", t_Zone.name);
				Write(w, "TriggerZoneIsActive", t_Zone.IsActive() ? "true" : "false");
				// The count precedes the names, telling a reader how many
				// TriggerZoneInsideListChar elements follow.
				Write(w, "TriggerZoneCharsInside", t_Inside.Count.ToString());
				foreach(CCharacter t_Char in t_Inside)
					Write(w, "TriggerZoneInsideListChar", t_Char.name);
				w.WriteEndElement();
			}

			foreach(CDetectedTrigger t_Trg in FindObjectsOfType(typeof(CDetectedTrigger)) as CDetectedTrigger[])
			{
				w.WriteStartElement("DetectedTrigger");
				Write(w, "DetectedTriggerName", t_Trg.name);
				Write(w, "DetectedTriggerIsActive", t_Trg.IsActive() ? "true" : "false");
				w.WriteEndElement();
			}

			// objectives
			foreach(CMissionObjective t_Obj in FindObjectsOfType(typeof(CMissionObjective)) as CMissionObjective[])
			{
				w.WriteStartElement("Objective");
				Write(w, "ObjectiveName", t_Obj.name);
				// These strings match CMissionObjective.RestoreObjFromString, which parses the
				// state name with Enum.Parse and compares the flag with "true".
				Write(w, "ObjectiveState", t_Obj.m_State.ToString());
				Write(w, "ObjectiveIsActive", t_Obj.m_IsActive ? "true" : "false");
				w.WriteEndElement();
			}

			// stats and conditions
			foreach(EStats t_Stat in System.Enum.GetValues(typeof(EStats)))
				Write(w, "Stat_" + t_Stat, CStats.GetStatAsString(t_Stat));

			// Every EStats value was just written as Stat_ plus its name, in the int;float;string
			// form that CStats.RestoreStatFromString splits on semicolons. The conditions follow
			// as Cond_ elements holding true or false.
			foreach(string t_Cond in CConditions.GetConditionNames())
				Write(w, "Cond_" + t_Cond, CConditions.IsTrue(t_Cond) ? "true" : "false");

			// Closes the SaveGame root; the writer's dispose then flushes the remaining output.
			w.WriteEndElement();
		}

		t_Stream.Close();
		// The logged path has no extension, so it names neither the .sav nor the .xml file
		// exactly.
		Debug.Log(" *** SAVED **** " + Application.persistentDataPath + "/" + save_name);
	}

	// An empty value is written as <X></X>, not <X />: CLoadGame's step onto the text node must
	// land on the end tag (an empty value), not on the indentation after the element.
	static void Write(XmlWriter w, string name, string value)
	{
		w.WriteStartElement(name);
		w.WriteString(value);
		w.WriteFullEndElement();
	}

	static void WriteGlobalVisList(XmlWriter w, bool playerChars, string name)
	{
		foreach(CCharacterManager.TGlobalVisData t_Data in CCharacterManager.GetGlobalVisList(playerChars))
		{
			// Entries whose character is missing or destroyed are skipped entirely, since the
			// closing name element could not be written for them.
			if(!t_Data.Char)
				continue;

			// With name GeneralAIData_PlrChar, an entry is GeneralAIData_PlrChar_LastTurnSeen,
			// then _LastKnownPositionX, Y and Z, then zero or more _SeenByEnemies, then
			// GeneralAIData_PlrChar holding the character name.
			Write(w, name + "_LastTurnSeen", t_Data.LastTurnSeen.ToString());
			Write(w, name + "_LastKnownPositionX", t_Data.LastKnownPos.x.ToString());
			Write(w, name + "_LastKnownPositionY", t_Data.LastKnownPos.y.ToString());
			Write(w, name + "_LastKnownPositionZ", t_Data.LastKnownPos.z.ToString());
			foreach(string t_Aware in t_Data.CharsAwareOfIt)
				Write(w, name + "_SeenByEnemies", t_Aware);
			Write(w, name, t_Data.Char.name);
		}
	}

	static string CharName(CCharacter chr)
	{
		// A missing or destroyed reference becomes an empty string, so the AI target fields are
		// always written even when the target is gone.
		return chr ? chr.name : string.Empty;
	}

	static void WriteCharacter(XmlWriter w, CCharacter chr)
	{
		// The data, weapon manager, inventory and movement components are used without checks, so
		// each character needs them. Only CCharVisAdjust, the cover envelope and the AI component
		// are optional.
		CCharData t_Data = chr.GetCharDataComponent();
		CCharWeaponManager t_Weap = chr.GetWeaponManagerComponent();
		CCharInventory t_Inv = chr.GetInventoryComponent();
		CCharVisAdjust t_Vis = chr.GetComponent<CCharVisAdjust>();
		CCharMovement t_Move = chr.GetMovementComponent();
		CCoverEnvelope t_Env = t_Move.GetCurrCoverEnv();
		Vector3 t_Pos = chr.transform.position;
		Quaternion t_Rot = chr.transform.rotation;

		w.WriteStartElement("Character");
		Write(w, "CharName", chr.name);
		Write(w, "CharAP", t_Data.GetCurrAP().ToString());
		// HP is rounded up to a whole number: 12.2 is saved as 13, and 0.1 as 1. A character with
		// any HP left therefore never saves as 0.
		Write(w, "CharHP", Mathf.CeilToInt(t_Data.GetHP()).ToString());
		Write(w, "CharTurnsBeforeDeath", t_Data.GetTurnsBeforeDies().ToString());
		Write(w, "CharPosX", t_Pos.x.ToString());
		Write(w, "CharPosY", t_Pos.y.ToString());
		Write(w, "CharPosZ", t_Pos.z.ToString());
		Write(w, "CharRotX", t_Rot.x.ToString());
		Write(w, "CharRotY", t_Rot.y.ToString());
		Write(w, "CharRotZ", t_Rot.z.ToString());
		Write(w, "CharRotW", t_Rot.w.ToString());
		// Without a CCharVisAdjust the three look fields are still written, empty, so these
		// elements appear for every character.
		Write(w, "CharVisVariant", t_Vis ? t_Vis.m_CharVariant : string.Empty);
		Write(w, "CharVisHeadCover", t_Vis ? t_Vis.m_HeadCover : string.Empty);
		Write(w, "CharVisTextureVariant", t_Vis ? t_Vis.m_TextureVariant : string.Empty);
		Write(w, "SpawnGroup", chr.m_SpawnGroupName);
		Write(w, "CharHasSpawned", chr.HasSpawned() ? "true" : "false");
		Write(w, "CharTurnsBeforeSpawn", chr.GetTurnsToSpawn().ToString());
		// "none" marks a character that is not in any cover envelope.
		Write(w, "CharCurrCoverEnv", t_Env ? t_Env.name : "none");
		Write(w, "CharImpaired", t_Move.IsCharImpaired() ? "true" : "false");
		// One CharHidingObj is written per live object in the list; destroyed entries are skipped.
		foreach(GameObject t_Go in chr.GetHiddenByMe())
			if(t_Go)
				Write(w, "CharHidingObj", t_Go.name);
		Write(w, "CharAmmoCount", t_Weap.GetAmmoCount().ToString());
		Write(w, "CharWeaponSilenced", t_Weap.HasSilencerAttached() ? "true" : "false");
		Write(w, "CharWeapon", t_Data.GetWeapon());
		Write(w, "CharWeaponGroup", t_Data.GetWeaponGroup());
		// One name and one count are written per slot, numbered from 0 to c_SlotsCount minus 1,
		// for example CharInvItemNameSlot0 and CharInvItemCountSlot0.
		for(int i=0; i<CCharInventory.c_SlotsCount; i++)
		{
			Write(w, "CharInvItemNameSlot" + i, t_Inv.GetItemName(i));
			Write(w, "CharInvItemCountSlot" + i, t_Inv.GetItemCount(i).ToString());
		}
		Write(w, "CharState", chr.GetCharState().ToString());
		Write(w, "CharSpecState", chr.GetStateManagerComponent().GetCurrentSpecialState().ToString());

		CCharAI t_AI = chr.GetAIComponent();
		// The AI fields are written only for characters with an AI component, so these elements
		// may be absent from a Character block.
		if(t_AI)
		{
			Write(w, "CharAIBehaviourType", t_AI.Get_AIBehaviorType());
			Write(w, "CharAIBehaviourSpecialType", t_AI.Get_AIBehaviourSpecialType());
			Write(w, "CharASpecialBehaviourDestination", t_AI.Get_SpecialBehaviourDestination());
			Write(w, "CharScriptedBehavior", t_AI.Get_SpecialScript());
			Write(w, "CharIsAwareOfEnemy", t_AI.Get_IsAwareOfEnemy() ? "true" : "false");
			Write(w, "CharLastTarget", CharName(t_AI.Get_LastTarget()));
			Write(w, "CharLastTurnFired", t_AI.Get_m_LastTurnFired().ToString());
			Write(w, "CharUnderFireCounter", t_AI.Get_UnderFireCounter().ToString());
			Write(w, "CharLastAttacker", CharName(t_AI.Get_LastAttacker()));
			Write(w, "CharLastTurnUnderFire", t_AI.Get_LastTurnUnderFire().ToString());
			Write(w, "CharLastKnifeAttacker", CharName(t_AI.Get_LastKnifeAttacker()));
			Write(w, "CharAttackedByKnifeInTurn", t_AI.Get_AttackedByKnifeInTurn().ToString());
			Write(w, "CharLastHeardShooter", CharName(t_AI.Get_LastHeardShooter()));
			Write(w, "CharExplosionHeard", t_AI.Get_ExplosionHeard() ? "true" : "false");
			Vector3 t_Expl = t_AI.Get_LastExplosionPosition();
			Write(w, "CharLastExplosionPositionX", t_Expl.x.ToString());
			Write(w, "CharLastExplosionPositionY", t_Expl.y.ToString());
			Write(w, "CharLastExplosionPositionZ", t_Expl.z.ToString());
			Write(w, "CharPatrolWaitTurnCount", t_AI.Get_PatrolWaitTurnCount().ToString());
		}
		w.WriteEndElement();
	}
}
