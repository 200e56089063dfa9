/*
 * Restores a saved mission from one save file, which is a gzip-compressed .sav on computer builds
 * outside the editor and a plain .xml otherwise, by streaming through its XML nodes once. Text of
 * child elements is gathered into local variables. The closing tag of a group element, such as
 * Character, TriggerZone, KillTrigger, Objective or MortarExplosion, or of a vision entry, pushes
 * the gathered values into the matching game system and often clears some of them for the next
 * group. After the stream ends, global values such as the active character, the turn and the
 * camera are applied and a static done flag is raised. Two lighter readers of the same file return
 * only the campaign and level indices or the generated mission type.
 */
using UnityEngine;
using System.Xml;
using System.IO;
using System.Collections.Generic;
using Ionic.Zlib;

public class CLoadGame : MonoBehaviour {
	
	/// <summary>
	/// Set to true only as the last step of Load, after every restore call has returned. Being
	/// static, it keeps its value across scene loads until ResetStaticVars clears it.
	/// </summary>
	static public bool s_LoadingIsDone = false;
		/// <summary>
		/// Clearing the flag before a new load keeps IsLoadingDone from reporting an earlier load
		/// as finished.
		/// </summary>
		static public void ResetStaticVars()
	{
		s_LoadingIsDone = false;
	}

	//-------------------------------------------------
	static public void Load(string specialName = "")
	{
		// A missing file throws when the stream or reader is created, and any parse exception ends
		// the load with s_LoadingIsDone still false. Real time is sampled here so the final log
		// gives wall-clock duration even when timeScale is zero.
		float t_Time = Time.realtimeSinceStartup;
	
		string save_name = "savegame";
		// Null and empty both fall back to the default name. The name has no extension; the
		// extension is chosen below by platform.
		if(!string.IsNullOrEmpty(specialName))
		{
			save_name = specialName;
		}

		Debug.Log( " *** LOADING **** " + Application.persistentDataPath + "/" + save_name + ".xml" );
		
		// hide all. (trigger zones make gui enabled state - this fixes it)
		CTriggerZone[] t_Zones = FindObjectsOfType(typeof(CTriggerZone)) as CTriggerZone[];
		foreach(CTriggerZone t_Trg in t_Zones)
		{
			t_Trg.SetActiveState(false);
		}
		
		// Both branches give a reader over the same XML content. CloseInput lets disposing the
		// reader also close the gzip stream and the file under it.
		XmlReader l_XmlReader;
		// read the saved game
		if(CTools.PlayedOnComputer() && !Application.isEditor)
		{
			FileStream inFile = new FileStream(Application.persistentDataPath + "/" + save_name + ".sav", FileMode.Open);
			GZipStream zipped = new GZipStream(inFile, CompressionMode.Decompress);
			l_XmlReader = XmlReader.Create(zipped, new XmlReaderSettings { CloseInput = true });
		}else
		{
			// In the editor and on other platforms, the uncompressed .xml of the same name is read
			// from the persistent data folder.
			l_XmlReader = XmlReader.Create(Application.persistentDataPath+"/"+save_name+".xml");
		}
		// closes the file, and the gzip stream over it, when this method ends, also on a parse error
		using XmlReader t_OpenReader = l_XmlReader;
		
		
		// saving data
		int t_ActiveCharIdx = -1;
		
		// These -1 defaults remain when the save lacks the matching tag, and they are passed on
		// unchanged after the loop.
		int t_CurrTurn = -1;
		
		Vector3 t_CameraPivotPos = Vector3.zero;
		
		Quaternion t_CameraPivotRot = Quaternion.identity;
		
		float t_CameraAngle = 0;

		float t_CamFOV = 0;
		
		string t_CamMode = string.Empty;
		
		// char data
		string t_CharWeapon = string.Empty;

		string t_CharWeaponGrp = string.Empty;

		// Per-character values are filled from the child tags of a Character element and used when
		// its closing tag arrives, so every child tag has to come before </Character>.
		int t_CharAP = -1;
		
		int t_CharHP = -1;
		
		int t_CharAmmoCount = -1;

		bool t_CharWeaponSilenced = false;

		string t_VisVariant = string.Empty;
		
		string t_HeadCover = string.Empty;

		string t_CharNameUsed = string.Empty;

		string t_CharTextureVar = string.Empty;

		string t_CharSpawnGroup = string.Empty;

		Vector3 t_CharPosition = Vector3.zero;

		Quaternion t_CharRotation = Quaternion.identity;

		string t_CharEnvelope = string.Empty;

		//list with hiding goss
		List<string> t_HidingGosSaves = new List<string>();

		bool t_IsImpaired = false;

		int t_TurnsBeforeSpawn = -1;

		int t_TurnsBeforeDeath = -1;

		//char inventory
		string[] t_InvItemName = new string[ CCharInventory.c_SlotsCount ];

		// The slot arrays are filled through the fixed slot tags 0 to 4 below. Counts start at 0,
		// which later means an empty slot.
		int[] t_InvItemCount = new int[ CCharInventory.c_SlotsCount ];

		// states
		string t_StateName = string.Empty;
		string t_StateSpec = string.Empty;

		// triggers
		string t_KillTriggName = string.Empty;
		// Kill-trigger character names pile up across repeated KillTrigListChar tags until
		// </KillTrigger> hands the list over and clears it.
		List<string> t_KillTriggCharListForAdd = new List<string>();
		string t_KillTriggSpawnGroup = string.Empty;

		string t_TriggZoneName = string.Empty;
		bool t_TriggZoneIsActive = false;
		int t_TriggZoneNumCharsIn = 0;
		List<string> t_TriggZoneCharsIn = new List<string>();

		string t_DetecTriggerName = string.Empty;
		// Starts as true and is never reset. A DetectedTrigger without an IsActive tag therefore
		// takes the previous trigger's value, or true if it is the first.
		bool t_DetecTriggerIsActive = true;

		// AI
		string t_CharAIBehavioutType = string.Empty;
		string t_CharAIBehaviourSpecialType = string.Empty;
		string t_CharAIDestination = string.Empty;
		string t_ScriptName = string.Empty;
		bool t_CharAwareOfEnemy = false;
		// AI references are resolved by name as soon as their tag is read, so the named character
		// must already be findable through CCharacterManager at that point in the stream.
		CCharacter t_CharLastTarget = null;
		int t_CharLastTurnFired = 0;
		int t_CharUnderFireCounter = 0;
		CCharacter t_CharLastAttacker = null;
		int t_CharLastTurnUnderFire = 0;
		CCharacter t_CharLastKnifer = null;
		int t_CharAttackedByKnifeInTurn = 0;
		CCharacter t_CharLastHeardShooter = null;
		bool t_CharExplosionHeard = false;
		int t_CharPatrolWaitTurnCount = 0;
		float t_CharLastExplosionPositionX = 0;
		float t_CharLastExplosionPositionY = 0;
		float t_CharLastExplosionPositionZ = 0;
		bool t_CharHasSpawned = false;

		// WEAPONS
		string t_MortarZone_Name = "";
		bool t_MortarZone_IsActive = false;
		// SetFromSave receives these defaults for any tag that a MortarExplosion element omits.
		bool t_MortarZone_keepDisabled = true;
		int t_MortarZone_TurnsTillExpl = 99;
		int t_MortarZone_TurnsSinceActive = 0;

		// CMissionObjectives
		string t_ObjName = string.Empty;
		string t_ObjState = string.Empty;
		string t_ObjIsActive = string.Empty;
		
		// Holds one player-side and one opponent-side vision entry at a time. Each SeenByEnemies
		// tag adds a name, and the closing tag hands over the whole entry.
		string actGeneralAIDataPlrChar = "";
		int actGeneralAIDataPlrChar_lastTurnSeen = 0;
		float actGeneralAIDataPlrChar_lastKnownPosX = 0;
		float actGeneralAIDataPlrChar_lastKnownPosY = 0;
		float actGeneralAIDataPlrChar_lastKnownPosZ = 0;
		List<string> actGeneralAIDataPlrChar_charsAwareOfIt = new List<string>();
		string actGeneralAIDataOpChar = "";
		int actGeneralAIDataOpChar_lastTurnSeen = 0;
		float actGeneralAIDataOpChar_lastKnownPosX = 0;
		float actGeneralAIDataOpChar_lastKnownPosY = 0;
		float actGeneralAIDataOpChar_lastKnownPosZ = 0;
		List<string> actGeneralAIDataOpChar_charsAwareOfIt = new List<string>();

		// globalVis lists
		CCharacterManager.ClearPlayerGlobalVisList();
		CCharacterManager.ClearOpponentGlobalVisList();

		// conditions

		CConditions.Clear();

		// read loop
		while (l_XmlReader.Read())
		{
			// read next element
			switch (l_XmlReader.NodeType)
			{
				// we got element name       
				case XmlNodeType.Element:
					// Captures the name and then steps one node forward so that Value holds the
					// element's text. Because this consumes a node, a child element that follows
					// its parent's start tag with no whitespace between them would be skipped. The
					// loader relies on indented saves, where that next node is whitespace.
					string elementName = l_XmlReader.Name;
				
					l_XmlReader.Read();

					// STATS
					if(elementName.Contains("Stat_") ) // it is statistics
					{
						RestoreSavedStat(elementName, l_XmlReader.Value);
						continue;
					}
					else if(elementName.Contains("Cond_"))
					{
						RestoreSavedCondition(elementName, l_XmlReader.Value);
						continue;
					}

					// Names not listed here, including container elements, pass untouched.
					// int.Parse and float.Parse throw on text that is not a number, which ends the
					// whole load.
					switch (elementName)
					{
						case "ActiveCharIdx":
							t_ActiveCharIdx = int.Parse(l_XmlReader.Value);
							break;
	
						case "CurrentTurn":
							t_CurrTurn = int.Parse(l_XmlReader.Value);
							break;

						case "TutorialStage":
							// The tutorial stage is applied at once while reading, unlike most
							// values, which wait for a closing tag or for the end of the stream.
							CTutorial.SetCurrTutorialStage(int.Parse(l_XmlReader.Value));
							break;
	
						case "CameraPosX":
							t_CameraPivotPos.x = float.Parse(l_XmlReader.Value);
							break;
	
						case "CameraPosY":
							t_CameraPivotPos.y = float.Parse(l_XmlReader.Value);
							break;

						case "CameraPosZ":
							t_CameraPivotPos.z = float.Parse(l_XmlReader.Value);
							break;

						case "CharTurnsBeforeDeath":
							t_TurnsBeforeDeath = int.Parse(l_XmlReader.Value);
							break;

						case "CameraAngle":
							t_CameraAngle = float.Parse(l_XmlReader.Value);
							break;
	
						case "CameraRotX":
							t_CameraPivotRot.x = float.Parse(l_XmlReader.Value);
							break;
	
						case "CameraRotY":
							t_CameraPivotRot.y = float.Parse(l_XmlReader.Value);
							break;

						case "CameraRotZ":
							t_CameraPivotRot.z = float.Parse(l_XmlReader.Value);
							break;
	
						case "CameraRotW":
							t_CameraPivotRot.w = float.Parse(l_XmlReader.Value);
							break;
	
						case "CameraFOW":
							t_CamFOV = float.Parse(l_XmlReader.Value);
							break;
	
						case "CameraMode":
							t_CamMode = l_XmlReader.Value;
							break;

						//CHARACTER
						case "CharWeapon":
							t_CharWeapon = l_XmlReader.Value;
							break;

						case "CharWeaponGroup":
							t_CharWeaponGrp = l_XmlReader.Value;
							break;

						// MORTAR
						case "MortarFireActive":
							// Boolean tags treat only the exact lowercase text "true" as true.
							// Anything else, "True" included, reads as false.
							bool t_IsMortarFireActive = (l_XmlReader.Value == "true");
							// won't get saved later
							CMortarExplosion.EnableMortarFire(t_IsMortarFireActive, false, -1, -1);
							break;

						case "MortarZoneName":
							t_MortarZone_Name = l_XmlReader.Value;
							break;

						case "MortarZoneIsActive":
							t_MortarZone_IsActive = (l_XmlReader.Value == "true");
							break;

						case "MortarZoneKeepDisabled":
							t_MortarZone_keepDisabled = (l_XmlReader.Value == "true");
							break;

						case "MortarZoneTurnsTillExpl":
							t_MortarZone_TurnsTillExpl = int.Parse(l_XmlReader.Value);
							break;

						case "MortarZoneTurnsSinceActive":
							t_MortarZone_TurnsSinceActive = int.Parse(l_XmlReader.Value);
							break;

						// CGeneralAI
						case "GeneralAIData_PlrChar":
							actGeneralAIDataPlrChar = l_XmlReader.Value;
							break;
						case "GeneralAIData_PlrChar_LastTurnSeen":
							actGeneralAIDataPlrChar_lastTurnSeen = int.Parse(l_XmlReader.Value);
							break;
						case "GeneralAIData_PlrChar_LastKnownPositionX":
							actGeneralAIDataPlrChar_lastKnownPosX = float.Parse(l_XmlReader.Value);
							break;
						case "GeneralAIData_PlrChar_LastKnownPositionY":
							actGeneralAIDataPlrChar_lastKnownPosY = float.Parse(l_XmlReader.Value);
							break;
						case "GeneralAIData_PlrChar_LastKnownPositionZ":
							actGeneralAIDataPlrChar_lastKnownPosZ = float.Parse(l_XmlReader.Value);
							break;
						case "GeneralAIData_PlrChar_SeenByEnemies":
							actGeneralAIDataPlrChar_charsAwareOfIt.Add(l_XmlReader.Value);
							break;

						case "GeneralAIData_OpChar":
							actGeneralAIDataOpChar = l_XmlReader.Value;
							break;
						case "GeneralAIData_OpChar_LastTurnSeen":
							actGeneralAIDataOpChar_lastTurnSeen = int.Parse(l_XmlReader.Value);
							break;
						case "GeneralAIData_OpChar_LastKnownPositionX":
							actGeneralAIDataOpChar_lastKnownPosX = float.Parse(l_XmlReader.Value);
							break;
						case "GeneralAIData_OpChar_LastKnownPositionY":
							actGeneralAIDataOpChar_lastKnownPosY = float.Parse(l_XmlReader.Value);
							break;
						case "GeneralAIData_OpChar_LastKnownPositionZ":
							actGeneralAIDataOpChar_lastKnownPosZ = float.Parse(l_XmlReader.Value);
							break;
						case "GeneralAIData_OpChar_SeenByEnemies":
							actGeneralAIDataOpChar_charsAwareOfIt.Add(l_XmlReader.Value);
							break;

						// CHARACTER
						case "CharName":
							t_CharNameUsed = l_XmlReader.Value;
							break;

						case "CharAP":
							t_CharAP = int.Parse(l_XmlReader.Value);
							break;

						case "CharHP":
							t_CharHP = int.Parse(l_XmlReader.Value);
							break;

						case "CharPosX":
							t_CharPosition.x = float.Parse(l_XmlReader.Value);
							break;

						case "CharPosY":
							t_CharPosition.y = float.Parse(l_XmlReader.Value);
							break;

						case "CharPosZ":
							t_CharPosition.z = float.Parse(l_XmlReader.Value);
							break;

						case "CharRotX":
							t_CharRotation.x = float.Parse(l_XmlReader.Value);
							break;

						case "CharRotY":
							t_CharRotation.y = float.Parse(l_XmlReader.Value);
							break;

						case "CharRotZ":
							t_CharRotation.z = float.Parse(l_XmlReader.Value);
							break;

						case "CharRotW":
							t_CharRotation.w = float.Parse(l_XmlReader.Value);
							break;

						case "CharVisVariant":
							t_VisVariant = l_XmlReader.Value;
							break;
							
						case "CharVisHeadCover":
							t_HeadCover = l_XmlReader.Value;
							break;
							
						case "CharVisTextureVariant":
							t_CharTextureVar = l_XmlReader.Value;
							break;

						case "SpawnGroup":
							t_CharSpawnGroup = l_XmlReader.Value;
							break;

						case "CharCurrCoverEnv":
							t_CharEnvelope = l_XmlReader.Value;
							break;
							
						case "CharImpaired":
							t_IsImpaired = l_XmlReader.Value == "true";
							break;

						case "CharTurnsBeforeSpawn":
							t_TurnsBeforeSpawn = int.Parse(l_XmlReader.Value);
							break;
							
						case "CharHidingObj":
							t_HidingGosSaves.Add(l_XmlReader.Value);
							break;

						case "CharAmmoCount":
							t_CharAmmoCount = int.Parse(l_XmlReader.Value);
							break;
							
						case "CharWeaponSilenced":
							t_CharWeaponSilenced = l_XmlReader.Value == "true";
							break;
							
						// Only slots 0 to 4 have tags. A slot without a tag keeps its empty name
						// and zero count.
						case "CharInvItemNameSlot0":
							t_InvItemName[0] = l_XmlReader.Value;
							break;
						case "CharInvItemNameSlot1":
							t_InvItemName[1] = l_XmlReader.Value;
							break;
						case "CharInvItemNameSlot2":
							t_InvItemName[2] = l_XmlReader.Value;
							break;
						case "CharInvItemNameSlot3":
							t_InvItemName[3] = l_XmlReader.Value;
							break;
						case "CharInvItemNameSlot4":
							t_InvItemName[4] = l_XmlReader.Value;
							break;

						case "CharInvItemCountSlot0":
							t_InvItemCount[0] = int.Parse( l_XmlReader.Value );
							break;
						case "CharInvItemCountSlot1":
							t_InvItemCount[1] = int.Parse( l_XmlReader.Value );
							break;
						case "CharInvItemCountSlot2":
							t_InvItemCount[2] = int.Parse( l_XmlReader.Value );
							break;
						case "CharInvItemCountSlot3":
							t_InvItemCount[3] = int.Parse( l_XmlReader.Value );
							break;
						case "CharInvItemCountSlot4":
							t_InvItemCount[4] = int.Parse( l_XmlReader.Value );
							break;
							
						case "CharState":
							t_StateName = l_XmlReader.Value;
							break;

						case "CharSpecState":
							t_StateSpec = l_XmlReader.Value;
							break;

						case "KillTrigName":
							t_KillTriggName = l_XmlReader.Value;
							break;
							
						case "KillTrigListChar":
							t_KillTriggCharListForAdd.Add(l_XmlReader.Value);
							break;

						case "KillTrigSpawnGroup":
							t_KillTriggSpawnGroup = l_XmlReader.Value;
							break;

						case "TriggerZoneName":
							t_TriggZoneName = l_XmlReader.Value;
							break;

						case "TriggerZoneIsActive":
							t_TriggZoneIsActive = l_XmlReader.Value == "true";
							break;

						case "TriggerZoneCharsInside":
							t_TriggZoneNumCharsIn = int.Parse(l_XmlReader.Value);
							break;
							
						case "TriggerZoneInsideListChar":
							t_TriggZoneCharsIn.Add( l_XmlReader.Value );
							break;

						case "DetectedTriggerName":
							t_DetecTriggerName = l_XmlReader.Value;
							break;
							
						case "DetectedTriggerIsActive":
							t_DetecTriggerIsActive = l_XmlReader.Value == "true";
							break;

						case "CharAIBehaviourType":
							t_CharAIBehavioutType = l_XmlReader.Value;
							break;

						case "CharAIBehaviourSpecialType":
							t_CharAIBehaviourSpecialType = l_XmlReader.Value;
							break;

						case "CharASpecialBehaviourDestination":
							t_CharAIDestination = l_XmlReader.Value;
							break;

						case "CharScriptedBehavior":
							t_ScriptName = l_XmlReader.Value;
							break;

						case "CharIsAwareOfEnemy":
							t_CharAwareOfEnemy = l_XmlReader.Value == "true";
							break;

						case "CharLastTarget":
							t_CharLastTarget = CCharacterManager.GetAnyCharForName( l_XmlReader.Value );
							break;

						case "CharLastTurnFired":
							t_CharLastTurnFired = int.Parse(l_XmlReader.Value);
							break;

						case "CharUnderFireCounter":
							t_CharUnderFireCounter = int.Parse(l_XmlReader.Value);
							break;

						case "CharLastAttacker":
							t_CharLastAttacker = CCharacterManager.GetAnyCharForName( l_XmlReader.Value );
							break;

						case "CharLastTurnUnderFire":
							t_CharLastTurnUnderFire = int.Parse(l_XmlReader.Value);
							break;

						case "CharLastKnifeAttacker":
							t_CharLastKnifer = CCharacterManager.GetAnyCharForName( l_XmlReader.Value );
							break;

						case "CharAttackedByKnifeInTurn":
							t_CharAttackedByKnifeInTurn = int.Parse(l_XmlReader.Value);
							break;

						case "CharPatrolWaitTurnCount":
							t_CharPatrolWaitTurnCount = int.Parse(l_XmlReader.Value);
							break;

						case "CharHasSpawned":
							t_CharHasSpawned = l_XmlReader.Value == "true";
							break;

						case "CharLastHeardShooter":
							t_CharLastHeardShooter = CCharacterManager.GetAnyCharForName( l_XmlReader.Value );
							break;

						case "CharExplosionHeard":
							t_CharExplosionHeard = l_XmlReader.Value == "true";
							break;

						case "CharLastExplosionPositionX":
							t_CharLastExplosionPositionX = float.Parse(l_XmlReader.Value);
							break;

						case "CharLastExplosionPositionY":
							t_CharLastExplosionPositionY = float.Parse(l_XmlReader.Value);
							break;

						case "CharLastExplosionPositionZ":
							t_CharLastExplosionPositionZ = float.Parse(l_XmlReader.Value);
							break;
							
						case "ObjectiveName":
							t_ObjName = l_XmlReader.Value;
							break;
							
						case "ObjectiveState":
							t_ObjState = l_XmlReader.Value;
							break;
							
						case "ObjectiveIsActive":
							t_ObjIsActive = l_XmlReader.Value;
							break;
					} // XmlNodeType.Element switch
					break; // XmlNodeType.Element case

				// we got end of element
				case XmlNodeType.EndElement:
				
					// A closing tag triggers the restore for the group just read. continue moves
					// straight to the next node, while names not listed reach the break below.
					switch(l_XmlReader.Name)
					{
						case "GeneralAIData_PlrChar":
							// The owning character is looked up by its stored name at this moment.
							// The aware-of list is then cleared so the next entry of the same side
							// starts empty.
							CCharacterManager.AddToGlobalVisList( true, CCharacterManager.GetAnyCharForName( actGeneralAIDataPlrChar ), actGeneralAIDataPlrChar_lastTurnSeen, new Vector3(actGeneralAIDataPlrChar_lastKnownPosX, actGeneralAIDataPlrChar_lastKnownPosY, actGeneralAIDataPlrChar_lastKnownPosZ), actGeneralAIDataPlrChar_charsAwareOfIt );
							actGeneralAIDataPlrChar_charsAwareOfIt.Clear();
							continue;
						
						case "GeneralAIData_OpChar":
							CCharacterManager.AddToGlobalVisList( false, CCharacterManager.GetAnyCharForName( actGeneralAIDataOpChar ), actGeneralAIDataOpChar_lastTurnSeen, new Vector3(actGeneralAIDataOpChar_lastKnownPosX, actGeneralAIDataOpChar_lastKnownPosY, actGeneralAIDataOpChar_lastKnownPosZ), actGeneralAIDataOpChar_charsAwareOfIt );
							actGeneralAIDataOpChar_charsAwareOfIt.Clear();
							continue;

						case "TriggerZone":
							// Only the inside list is cleared afterwards. Name, active flag and
							// count carry over into a later TriggerZone whose tags are missing.
							CTriggerZone.ForceSetZone( t_TriggZoneName, t_TriggZoneIsActive, t_TriggZoneNumCharsIn, t_TriggZoneCharsIn );
							t_TriggZoneCharsIn.Clear();
							continue;
							
						case "DetectedTrigger":
							CDetectedTrigger.ForceSetTrigg( t_DetecTriggerName, t_DetecTriggerIsActive );
							continue;
							
						case "KillTrigger":
							// The spawn group is reset after each trigger so a later KillTrigger
							// without that tag does not reuse it. The name is left as it is.
							CKillTrigger.ForceStoreListChars( t_KillTriggName, t_KillTriggCharListForAdd, t_KillTriggSpawnGroup );
							
							t_KillTriggCharListForAdd.Clear();
							t_KillTriggSpawnGroup = string.Empty;
							continue;

						case "Objective":
							// State and active flag are passed as raw strings;
							// RestoreObjFromString does the converting.
							CMissionObjective.RestoreObjFromString( t_ObjName, t_ObjState, t_ObjIsActive );
							continue;

						case "MortarExplosion":
							CMortarExplosion.SetFromSave( t_MortarZone_Name, t_MortarZone_IsActive, t_MortarZone_keepDisabled, t_MortarZone_TurnsTillExpl, t_MortarZone_TurnsSinceActive );
							continue;
					
						case "Character":
							// load char visual data and setup
							// ! Order is important : we have to do this before we read the char data - we start with this
							// ! Create new char
							GameObject t_LoadedCharGameObj = GameObject.Find( "_Characters/" + t_CharNameUsed );
							if( !t_LoadedCharGameObj)
							{
								 t_LoadedCharGameObj = Instantiate( Resources.Load("Prefabs/Characters/TerroristAfricanSet"), Vector3.zero, Quaternion.identity ) as GameObject;
							}

							CCharVisAdjust t_CharVisAdj = t_LoadedCharGameObj .GetComponent<CCharVisAdjust>();

							t_CharVisAdj.SetCharVariant( t_VisVariant );
							
							t_CharVisAdj.SetHeadCover( t_HeadCover );

							t_CharVisAdj.SetTextureVariant( t_CharTextureVar );
							
							// RefreshCharacterVisual returns the object to use from here on. Every
							// component below, CCharVisAdjust included, is therefore fetched from
							// the returned object, not from the one found or created above.
							t_LoadedCharGameObj = t_CharVisAdj.RefreshCharacterVisual();

							// ! Nav mesh helps to position, but after we position he can enable again (CCharMovement)
							NavMeshAgent t_NavMeshAgent = t_LoadedCharGameObj.GetComponent<NavMeshAgent>();
							t_NavMeshAgent.enabled = false;

							CCharData t_LoadedCharData = t_LoadedCharGameObj.GetComponent<CCharData>();
							CCharAI t_LoadedCharAI = t_LoadedCharGameObj.GetComponent<CCharAI>();

							t_CharVisAdj = t_LoadedCharGameObj .GetComponent<CCharVisAdjust>();
							// ! Position new char
							t_LoadedCharGameObj.transform.position = t_CharPosition;
							t_LoadedCharGameObj.transform.rotation = t_CharRotation;


							// ! Spawn group
							if(!string.IsNullOrEmpty( t_CharSpawnGroup ) && t_CharSpawnGroup != "\r\n      " && !t_CharSpawnGroup.Contains("  ") )
							{
								// The guard drops empty values and the indentation text the reader
								// returns for an element with no text, such as a newline followed
								// by spaces. Any value containing two spaces in a row is dropped
								// as well, which keeps the prefab's own group name.
								t_LoadedCharGameObj.GetComponent<CCharacter>().m_SpawnGroupName = t_CharSpawnGroup;
							}
							
							
							// ! CCharData
							// Set is impaired
							t_LoadedCharGameObj.GetComponent<CCharMovement>().SetIsCharImpaired(t_IsImpaired);
							
							// ! Set AP
							t_LoadedCharData.SetAP(t_CharAP);
							
							// Set HP
							t_LoadedCharData.SetHP(t_CharHP);
							
							// COVER ENV
							CCoverEnvelope t_CoverEnv = null;

							// Hiding by objs
							for(int i=0; i<t_HidingGosSaves.Count; i++)
							{
								// Saved hiding-object names are handed over one at a time; the
								// list may be empty.
								t_LoadedCharGameObj.GetComponent<CCharacter>().SetHiddingGosFromLoad( t_HidingGosSaves[i] );
							}

							// The text "none" marks a character out of cover. Any other name is
							// matched against scene envelopes, and a name with no match leaves
							// t_CoverEnv null, which is what CCharMovement then receives.
							if(t_CharEnvelope != "none")
							{
								t_CoverEnv = GetCCoverEnv(t_CharEnvelope);
								if(t_CoverEnv)
								{
									// occupy cover env
									t_CoverEnv.OccupyByCharacter( t_LoadedCharGameObj.GetComponent<CCharacter>(), 0 );
								}
							}

							// ! spawnCounter
							t_LoadedCharGameObj.GetComponent<CCharacter>().SetHasSpawned(t_CharHasSpawned);

							// A count of zero or less is not applied, so the character keeps its
							// own spawn countdown.
							if(t_TurnsBeforeSpawn > 0)
							{
								t_LoadedCharGameObj.GetComponent<CCharacter>().SetTurnsToSpawn(t_TurnsBeforeSpawn);
							}

							// ! Set cover env for CCharMovement
							
							t_LoadedCharGameObj.GetComponent<CCharMovement>().SetCurrCoverEnv(t_CoverEnv);

							// ! Set death counter


							t_LoadedCharData.SetTurnsBeforeDies(t_TurnsBeforeDeath);

							// Only DEAD, INCAPACITATED and, for characters that have not spawned
							// yet, SLEEPING are forced. Any other saved state leaves the state the
							// character starts with.
							if(t_StateName == "DEAD")
								t_LoadedCharGameObj.GetComponent<CCharacter>().ForceStateAfterInit( ECharStates.DEAD );
								
							else if(t_StateName == "SLEEPING" && !t_CharHasSpawned)
								t_LoadedCharGameObj.GetComponent<CCharacter>().ForceStateAfterInit( ECharStates.SLEEPING );
								
							else if(t_StateName == "INCAPACITATED")
								t_LoadedCharGameObj.GetComponent<CCharacter>().ForceStateAfterInit( ECharStates.INCAPACITATED );
								
								
							// ! CCharStateManager
							if(t_StateSpec == "EXTRA_COVER")
								t_LoadedCharGameObj.GetComponent<CCharStateManager>().SetCurrentSpecialState( ESpecialStates.EXTRA_COVER );
								
							else if(t_StateSpec == "OVERWATCH")
								t_LoadedCharGameObj.GetComponent<CCharStateManager>().SetCurrentSpecialState( ESpecialStates.OVERWATCH );
							
							else
								t_LoadedCharGameObj.GetComponent<CCharStateManager>().SetCurrentSpecialState( ESpecialStates.NONE );

							// ! CCharInventory
							CCharInventory t_CharInv = t_LoadedCharGameObj.GetComponent<CCharInventory>();
							
							// A slot is filled only when its count is above zero, whatever name
							// was saved for it.
							for(int i=0; i<CCharInventory.c_SlotsCount; i++)
							{
								if(t_InvItemCount[i] > 0)
									t_CharInv.ForceStoreItem( i, t_InvItemName[i], t_InvItemCount[i] );
							}
							
							// ! CCharData - after inventory load

							// Weapon
							t_LoadedCharGameObj.GetComponent<CCharData>().SetWeapon(t_CharWeapon);
							// Weapon group
							t_LoadedCharGameObj.GetComponent<CCharData>().SetWeaponGroup(t_CharWeaponGrp);

							// Equip weapon
							t_LoadedCharGameObj.GetComponent<CCharWeaponManager>().EquipStoredWeapon();

							// ! CCharWeaponManager
							// ! Ammo count
							t_LoadedCharGameObj.GetComponent<CCharWeaponManager>().SetAmmoCount(t_CharAmmoCount);

							// ! Silenced
							t_LoadedCharGameObj.GetComponent<CCharWeaponManager>().AttachSilencer( t_CharWeaponSilenced );
						
							// CCharAI
							if(t_StateName != "DEAD")
							{
								// Dead characters skip all AI restore, so their AI keeps whatever
								// values it had after being found or instantiated.
								t_LoadedCharAI.Set_AIBehaviorType(t_CharAIBehavioutType);
								t_LoadedCharAI.Set_AIBehaviourSpecialType(t_CharAIBehaviourSpecialType);
								t_LoadedCharAI.Set_SpecialBehaviourDestination(t_CharAIDestination);
								t_LoadedCharAI.Set_SpecialScript(t_ScriptName);
								t_LoadedCharAI.Set_IsAwareOfEnemy(t_CharAwareOfEnemy);
								t_LoadedCharAI.Set_LastTarget(t_CharLastTarget);
								t_LoadedCharAI.Set_m_LastTurnFired(t_CharLastTurnFired);
								t_LoadedCharAI.Set_UnderFireCounter(t_CharUnderFireCounter);
								t_LoadedCharAI.Set_LastAttacker(t_CharLastAttacker);
								t_LoadedCharAI.Set_LastTurnUnderFire(t_CharLastTurnUnderFire);
								t_LoadedCharAI.Set_LastKnifeAttacker(t_CharLastKnifer);
								t_LoadedCharAI.Set_AttackedByKnifeInTurn(t_CharAttackedByKnifeInTurn);
								t_LoadedCharAI.Set_LastHeardShooter(t_CharLastHeardShooter);
								t_LoadedCharAI.Set_ExplosionHeard(t_CharExplosionHeard);
								t_LoadedCharAI.Set_LastExplosionPosition(new Vector3(t_CharLastExplosionPositionX, t_CharLastExplosionPositionY, t_CharLastExplosionPositionZ) );
								t_LoadedCharAI.Set_PatrolWaitTurnCount(t_CharPatrolWaitTurnCount);
							}
							
							// Clear values
							t_CharAP = -1;
							t_CharHP = -1;
							t_CharNameUsed = string.Empty;
							t_IsImpaired = false;
							t_CharPosition = Vector3.zero;
							t_CharRotation = Quaternion.identity;
							t_CharEnvelope = string.Empty;

							t_CharWeaponSilenced = false;

							// CCharAI
							t_CharAIBehavioutType = string.Empty;
							t_CharAIBehaviourSpecialType = string.Empty;
							t_ScriptName = string.Empty;
							t_CharAIDestination = string.Empty;
							t_TurnsBeforeSpawn = -1;
							t_CharAwareOfEnemy = false;
							
							t_CharLastTarget = null;
							t_CharLastTurnFired = 0;
							t_CharUnderFireCounter = 0;
							t_CharLastAttacker = null;
							t_CharLastTurnUnderFire = 0;
							t_CharLastKnifer = null;
							t_CharAttackedByKnifeInTurn = 0;
							t_CharLastHeardShooter = null;
							t_CharExplosionHeard = false;

							t_CharPatrolWaitTurnCount = 0;
							t_CharLastExplosionPositionX = 0;
							t_CharLastExplosionPositionY = 0;
							t_CharLastExplosionPositionZ = 0;
							

							// visual data
							t_VisVariant	 = string.Empty;
							t_HeadCover		 = string.Empty;
							t_HidingGosSaves.Clear();
							t_CharTextureVar = string.Empty;
							
							//spawn group
							t_CharSpawnGroup = string.Empty;

							//spawn cunter
							t_CharHasSpawned = false;

							// Inventory
							for(int i=0; i<CCharInventory.c_SlotsCount; i++)
							{
								t_InvItemName[i] = string.Empty;
								t_InvItemCount[i] = 0;
							}
							
							continue;
					}
					break; // XmlNodeType.EndElement case
			} // read next element
		}

		// ! Set active character
		CCharacterManager.SetActiveChar(t_ActiveCharIdx, true);
		// The active character is fetched by the same index. ReHideHiddenByMe runs only after
		// every character and its hiding-object list have been restored above.
		CCharacterManager.GetCharForIdx(t_ActiveCharIdx).ReHideHiddenByMe();

		// ! Set current turn
		CTurnManager.SetCurrentTurn(t_CurrTurn);

		// ! Set camera position
		CCameraManager.GetStrategyCamera().SetPivotPositionDirectly(t_CameraPivotPos);

		// ! set angle
		CCameraManager.GetStrategyCamera().SetPivotRotationDirectly(t_CameraAngle);

		// ! set fow
		CCameraManager.GetStrategyCamera().GetCameraComponent().fieldOfView = t_CamFOV;
		
		// ! Set camera mode
		if(t_CamMode == "INDOOR")
			CCameraManager.GetStrategyCamera().SwitchCameraMode(ECameraStrategyMode.INDOOR);
			
		else
			CCameraManager.GetStrategyCamera().SwitchCameraMode(ECameraStrategyMode.OUTDOOR);
		
		// ! Check char HUD state
		CCharFloatName.RefreshLabels();
		
		// ! CGUIHUD Refresh
		CGUIHUD.RefreshOperatorButtons();
		CGUIHUD.EnableHUDButtons(true);
		
		// ! Done loading the game
		s_LoadingIsDone = true;

		GA.API.Design.NewEvent("GameFlow:GameLoaded");

		// Elapsed real seconds since the start of Load, printed with three decimals, for example
		// 1.234s.
		Debug.Log( " *** LOADING DONE in " + (Time.realtimeSinceStartup - t_Time).ToString("F3") + "s **** " );
	}

	/// <summary>
	/// Scans every CCoverEnvelope in the scene on each call. It returns the first one whose
	/// GameObject name equals envName, or null when none does.
	/// </summary>
	static private CCoverEnvelope GetCCoverEnv(string envName)
	{
		var w_envs = FindObjectsOfType(typeof(CCoverEnvelope)) as CCoverEnvelope[];
		foreach(CCoverEnvelope t_Env in w_envs)
		{
			if(t_Env.name == envName)
				return t_Env;
		}
		
		return null;
	}
	
	/// <summary>
	/// Checks only the default save name and follows the same platform rule as Load: .sav on
	/// computer builds outside the editor, .xml otherwise. The web player always reports no save.
	/// </summary>
	static public bool SavedGameExists()
	{
		if(Application.platform == RuntimePlatform.WindowsWebPlayer)
		{
			return false;
		}
		
		if(CTools.PlayedOnComputer() && !Application.isEditor)
		{
			return File.Exists(Application.persistentDataPath + "/savegame.sav");
		}else
		{
			return File.Exists(Application.persistentDataPath + "/savegame.xml");
		}
	}
	
	// Checks savegame file and returns campaign and level idx saved inside.
	static public void GetSavedGameLvlInfo(out int campIdx, out int lvlIdx, string saveGameName = "")
	{
		// Only the empty string selects the default name here.
		if(saveGameName == string.Empty)
		{
			saveGameName = "savegame";
		}
		
		// Both indices stay -1 when the file has no matching tag. If a tag repeats, the last value
		// read wins.
		campIdx = -1;
		lvlIdx = -1;
		
		XmlReader l_XmlReader;
		// read the saved game
		if(CTools.PlayedOnComputer() && !Application.isEditor)
		{
			FileStream inFile = new FileStream(Application.persistentDataPath + "/" + saveGameName + ".sav", FileMode.Open);
			GZipStream zipped = new GZipStream(inFile, CompressionMode.Decompress);
			l_XmlReader = XmlReader.Create(zipped, new XmlReaderSettings { CloseInput = true });
		}else
		{
			l_XmlReader = XmlReader.Create(Application.persistentDataPath+"/"+saveGameName+".xml");
		}
		using XmlReader t_OpenReader = l_XmlReader;
		
		// Reads the whole file with the same one-node look-ahead as Load, but handles only two
		// tags and ignores everything else.
		while (l_XmlReader.Read())
		{
			// read next element
			switch (l_XmlReader.NodeType)
			{
				case XmlNodeType.Element:
					string elementName = l_XmlReader.Name;
				
					l_XmlReader.Read();

					switch (elementName)
					{
			            case "CurrentCamp":
							campIdx = int.Parse(l_XmlReader.Value);
							break;

						case "CurrentLvl":
							lvlIdx = int.Parse(l_XmlReader.Value);
							break;
					}
					break;
			}//switch
		}//loop
	}
	
	// Checks savegame file and returns generated mission def saved inside.
	static public bool GetSavedGameGenMissionDef(out EGeneratedMissionType missionDefType, string saveGameName = "")
	{
		// Returns RANDOM with false unless a GeneratedMissionType tag holds one of the four known
		// names. Once a known name is found, a later unknown value leaves both results as they
		// were.
		missionDefType = EGeneratedMissionType.RANDOM;
		bool t_MissionDefFound = false;
		
		if(saveGameName == string.Empty)
		{
			saveGameName = "savegame";
		}
		
		XmlReader l_XmlReader;
		// read the saved game
		if(CTools.PlayedOnComputer() && !Application.isEditor)
		{
			FileStream inFile = new FileStream(Application.persistentDataPath + "/" + saveGameName + ".sav", FileMode.Open);
			GZipStream zipped = new GZipStream(inFile, CompressionMode.Decompress);
			l_XmlReader = XmlReader.Create(zipped, new XmlReaderSettings { CloseInput = true });
		}else
		{
			l_XmlReader = XmlReader.Create(Application.persistentDataPath+"/"+saveGameName+".xml");
		}
		using XmlReader t_OpenReader = l_XmlReader;
		
		while (l_XmlReader.Read())
		{
			// read next element
			switch (l_XmlReader.NodeType)
			{
				case XmlNodeType.Element:
					string elementName = l_XmlReader.Name;
				
					l_XmlReader.Read();

					switch (elementName)
					{
			            case "GeneratedMissionType":
							switch(l_XmlReader.Value)
							{
								case "SEARCH_AND_DESTROY":
									t_MissionDefFound = true;
									missionDefType = EGeneratedMissionType.SEARCH_AND_DESTROY; break;
								case "HOLD_POSITION":
									t_MissionDefFound = true;
									missionDefType = EGeneratedMissionType.HOLD_POSITION; break;
								case "ESCAPE_AND_EVASION":
									t_MissionDefFound = true;
									missionDefType = EGeneratedMissionType.ESCAPE_AND_EVASION; break;
								case "MOVE_THROUGH":
									t_MissionDefFound = true;
									missionDefType = EGeneratedMissionType.MOVE_THROUGH; break;
							}
							break;
					}
					break;
			}//switch
		}//loop
		
		return t_MissionDefFound;
	}
	
	static private void RestoreSavedStat(string elementName, string elementValue)
	{
		// The full element name, marker included, is passed on as the key.
		CStats.RestoreStatFromString( elementName, elementValue );
	}
	
	static private void RestoreSavedCondition(string elementName, string elementValue)
	{
		// Condition names also keep their marker. CConditions was cleared before the read loop, so
		// restored conditions start from an empty table.
		CConditions.RestoreCondFromString( elementName, elementValue );
	}

	// This static func can be called, for example from UFlow
	// Can be used to chceck if loading is done and start above on next turn 
	static public bool IsLoadingDone()
	{
		return s_LoadingIsDone;
	}
}
