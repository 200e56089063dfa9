/*
 * Drives the active character's destination marker. A touch position or a gamepad stick delta is
 * turned into a world point by a raycast, that point gets a validity state, and the result is
 * shown through a green or red particle marker, a path, an AP ring and a screen label. All state
 * is static and shared between the static entry points and the single instance. Start must run
 * first, because it creates the markers and sets s_Instance, which most static methods
 * dereference. ShowGhost(true) enables the instance so Update runs and registers it for
 * UpdateOnDemand, then UpdateGhostPos recomputes the spot each input update. TappedInScene adds
 * two-tap confirmation that ends in MoveToCurrDest, and ShowGhost(false) tears everything down and
 * resets the validity.
 */
using UnityEngine;


/// <summary>
/// Implements IOnDemandUpdate so that UpdateOnDemand can be queued through
/// CCameraManager.AddUpdateAfter while the ghost is shown, and dequeued again when it is hidden.
/// </summary>
public class CCharDestGhost : MonoBehaviour, IOnDemandUpdate {

	/// <summary>
	/// Only VALID and VALID_ENVELOPE count as a valid destination. In UpdateGhostVisibility,
	/// TOO_FAR_FROM_NAVMESH and NOT_ENOUGH_AP fall to the default case, which shows the red marker.
	/// </summary>
	private enum ESpotValidity {
		NOT_CALCULATED = 0,
		VALID,
		VALID_ENVELOPE,
		CLOSE_TO_ACTIVE_CHAR,
		CLOSE_TO_OTHER_CHAR,
		TOO_FAR_FROM_NAVMESH,
		NOT_ENOUGH_AP,
		INACESSIBLE_NAVMESH_AREA,
		INACESSIBLE_AREA,
		NEAR_SCREEN_BORDER,
		INVALID_AREA
	}

	private UILabel m_DebugText = null;

	private static CCharDestGhost s_Instance = null;
	private static GameObject s_InvalidWalkPosSign = null;
	private static Transform s_InvalidWalkPosSignTransform = null;
	private static GameObject s_ValidWalkPosSign = null;
	private static Transform s_ValidWalkPosSignTransform = null;
	private static GameObject s_APring = null;
	/// <summary>
	/// Cost the current AP ring was built for; -1 means no ring. ShowAPRing compares against it to
	/// skip rebuilding an identical ring.
	/// </summary>
	private static int s_APringCurrCost = -1;
	private static Vector2 s_LastScreenPos = new Vector2();
	private static Vector3 s_CurrentSpot;
	private static ESpotValidity s_CurrentSpotValidity = ESpotValidity.NOT_CALCULATED;
	private static float s_CurrentSpotDirectDist = 0f;	// direct distance character->target
	private static float s_CurrentSpotPathDist = 0f;	// distance following path
	/// <summary>
	/// Result of the latest path calculation. UpdateGhostPos reads it before recomputing it, so the
	/// tap snap-to-cover test uses the previous update's cost.
	/// </summary>
	private static int s_CurrentSpotWalkAPCost = 0;
	private static GameObject s_ActiveOverridePosObject = null;
	private static Color s_GhostLabelColorTransp = new Color( 1f, 1f, 1f, 0.65f );
	private static Color s_GhostLabelColorFull = Color.white;
	/// <summary>
	/// Gamepad cursor in screen pixels, built up from stick deltas and clamped by
	/// CorrectPosOnScreenBorder.
	/// </summary>
	private static Vector2 s_VirtualPos = new Vector2(0f, 0f);
	/// <summary>
	/// Deferred request: the next UpdateGhostPos call consumes it and re-centres s_VirtualPos on
	/// the marker before applying input.
	/// </summary>
	private static bool s_ResetVirtTouchOnNextPosUpdate = false;
	private static bool s_TappedPositionVisible = false;
	private static Vector3 s_TappedPosition;
	private static CCoverEnvelope s_NearCoverEnvelope = null;
	private static Vector3 s_NearCoverEnvelopPos = new Vector3();
	private static int s_NearCoverEnvelopPosIdx = 0;
	private static bool s_DrawPath = false;
	private static CTriggerZone s_InsideTriggetZone = null;
	private static CTriggerZone s_PrevInsideTriggerZone = null;
	
	/// <summary>
	/// Both Update and UpdateGhostPos stamp this frame, so the two interaction-evaluation paths
	/// throttle each other.
	/// </summary>
	private static int s_InteractionLastCheckedFrame = 0;

	private static string s_APAbbrevCached;

	/// <summary>
	/// On a non-playable level the component disables itself before s_Instance is set, so every
	/// ShowGhost call returns at once. Otherwise it creates the markers and then disables itself,
	/// so Update only runs after ShowGhost(true).
	/// </summary>
	private void Start() {
		if ( CLevelInit.IsPlayableLvl() == false) {
			enabled = false;
			return;
		}
		
		s_Instance = this;
		
		CreateObjects();
		
		enabled = false;

		m_DebugText = GameObject.Find( "_GUIHUD/GUICamera/Anchor/Panel HUD/AnchorTL/DebugText" ).GetComponent< UILabel >();
		m_DebugText.enabled = true;
	}

	/// <summary>
	/// Clears the object references and flags held in statics, so stale scene objects are not
	/// dereferenced later.
	/// </summary>
	public static void ResetStaticVars() {
		s_Instance = null;
		s_InvalidWalkPosSign = null;
		s_InvalidWalkPosSignTransform = null;
		s_ValidWalkPosSign = null;
		s_ValidWalkPosSignTransform = null;
		s_TappedPositionVisible = false;
		s_DrawPath = false;
		s_InsideTriggetZone = null;
		s_PrevInsideTriggerZone = null;
		s_APring = null;
		s_APringCurrCost = -1;
		s_ActiveOverridePosObject = null;
		s_InteractionLastCheckedFrame = 0;
	}
	
	/// <summary>
	/// Both marker prefabs are loaded from Resources and cached with their transforms. They start
	/// inactive and UpdateGhostVisibility toggles them later.
	/// </summary>
	private void CreateObjects() {
		s_InvalidWalkPosSign = Instantiate( Resources.Load( "Prefabs/Particles/Char_position_R" ) ) as GameObject;
		s_ValidWalkPosSign = Instantiate( Resources.Load( "Prefabs/Particles/Char_position_G" ) ) as GameObject;
		
		s_InvalidWalkPosSignTransform = s_InvalidWalkPosSign.transform;
		s_ValidWalkPosSignTransform = s_ValidWalkPosSign.transform;
		
		s_InvalidWalkPosSign.SetActive( false );
		s_ValidWalkPosSign.SetActive( false );
	}

	/// <summary>
	/// Runs only while the ghost is shown. Both markers follow s_CurrentSpot at 0.07 units above
	/// it, and only the one chosen by validity is active.
	/// </summary>
	private void Update() {
		UpdateGhostVisibility();
		s_InvalidWalkPosSignTransform.position = s_CurrentSpot + ( Vector3.up * 0.07f );
		s_ValidWalkPosSignTransform.position = s_CurrentSpot + ( Vector3.up * 0.07f );

		// Evaluates interactions when more than 6 frames have passed since the last check; for
		// example, a check at frame 100 allows the next one at frame 107.
		if ( ( Time.frameCount - s_InteractionLastCheckedFrame ) > 6 ) {
			CCharToCharInteraction.EvaluateNearCharsInteractions( s_CurrentSpot, CCharacterManager.GetActiveChar(), false, false );
			s_InteractionLastCheckedFrame = Time.frameCount;
		}
	}

	/// <summary>
	/// Paths to the cover envelope position instead of the raw spot when one is near, and then
	/// turns off CalcPath's extra checks. Any state other than VALID or VALID_ENVELOPE is passed to
	/// CalcPath as an invalid destination.
	/// </summary>
	private void DrawPath() {
		int outCount = 0;
		bool destInvalid = s_CurrentSpotValidity != ESpotValidity.VALID && s_CurrentSpotValidity != ESpotValidity.VALID_ENVELOPE;
		Vector3 pos = s_CurrentSpot;
		bool do_extra_checks = true;
		if ( s_NearCoverEnvelope ) {
			pos = s_NearCoverEnvelopPos;
			do_extra_checks = false;
		}

		CCharPath.CalcPath( s_DrawPath, CCharacterManager.GetActiveChar(), pos, destInvalid, out outCount, out s_CurrentSpotPathDist, do_extra_checks );
		// The AP cost is derived from the walked path length, not the straight-line distance.
		s_CurrentSpotWalkAPCost = CCharacterManager.GetActiveChar().GetMovementComponent().GetWalkAPCost( s_CurrentSpotPathDist );
		if ( CLevelInit.InfiniteMoveDistEnabled() ) {
			s_CurrentSpotWalkAPCost = 1;
		}
		
		// The ring shows the AP left after the move; for example, 3 AP minus a cost of 1 calls
		// ShowAPRing(2). Only a remainder of 1 or 2 produces a visible ring.
		if ( CCharacterManager.GetActiveCharAP() - s_CurrentSpotWalkAPCost != s_APringCurrCost ) {
			ShowAPRing( CCharacterManager.GetActiveCharAP() - s_CurrentSpotWalkAPCost );
		}
	}

	/// <summary>
	/// Places the label at the screen projection of a point 2 units above the marker, then fills in
	/// its text from the cost and path length of the last path calculation.
	/// </summary>
	public void UpdateOnDemand() {
		CCameraStrategy camera = CCameraManager.GetStrategyCamera();
		
		Vector3 ghostScreenPos = new Vector3();
		ghostScreenPos = camera.GetCameraComponent().WorldToScreenPoint( s_ValidWalkPosSignTransform.position + Vector3.up * 2.0f );
		// Shifts y down by the screen height; for example, y = 800 on a 1080-pixel screen becomes
		// -280.
		ghostScreenPos.y = -Screen.height + ghostScreenPos.y;
		CGUIPlacementGhostLabel.GetPlacementGhostLblTransform().localPosition = new Vector3( ghostScreenPos.x, ghostScreenPos.y, ghostScreenPos.z );

		// Hides the text for paths shorter than 0.5 and for spots on or near characters or inside
		// unclickable areas.
		if ( s_CurrentSpotPathDist  < 0.5f 
			|| s_CurrentSpotValidity == ESpotValidity.CLOSE_TO_ACTIVE_CHAR 
			|| s_CurrentSpotValidity == ESpotValidity.CLOSE_TO_OTHER_CHAR 
			|| s_CurrentSpotValidity == ESpotValidity.INACESSIBLE_AREA
			) {
			CGUIPlacementGhostLabel.GetPlacementGHostLbl().text = string.Empty;
			return;
		}
		
		string newText = string.Empty;
		UILabel ghostLabel = CGUIPlacementGhostLabel.GetPlacementGHostLbl();

		// Costs of 1 and 2 get semi-transparent text with an NGUI colour tag per cost and the path
		// length to two decimals. A cost of 0 leaves the text empty.
		if ( s_CurrentSpotPathDist > 0f ) {
			if ( s_CurrentSpotWalkAPCost < 3 ) {
				if ( ghostLabel.color != s_GhostLabelColorTransp ) {
					ghostLabel.color = s_GhostLabelColorTransp;
				}
				
				if ( s_CurrentSpotWalkAPCost == 1 ) {
					newText = "[2BFF00]" + s_CurrentSpotWalkAPCost + " " + s_APAbbrevCached + "[BCCCBC] (" + s_CurrentSpotPathDist.ToString( "F2" ) + "m)[-]";
				} else if ( s_CurrentSpotWalkAPCost == 2 ) {
					newText = "[FFDD00]" + s_CurrentSpotWalkAPCost + " " + s_APAbbrevCached + "[BCCCBC] (" + s_CurrentSpotPathDist.ToString( "F2" ) + "m)[-]";
				}
			} else {
				// At a cost of 3 or more the label shows how far the path exceeds the far walk
				// limit; for example, a 14.3 path against a 12 limit reads "(+2.3m)".
				if ( ghostLabel.color != s_GhostLabelColorFull ) {
					ghostLabel.color = s_GhostLabelColorFull;
				}
				newText = CText.GetText( "GUI_CHAR_PANEL_TOO_FAT" ) + "[A8A8A8] (+" + ( s_CurrentSpotPathDist - CCharacterManager.GetActiveChar().GetCharDataComponent().GetFarMaxWalkDist() ).ToString( "F1" ) + "m)";
			}
		}

		ghostLabel.text = newText;
	}

	/// <summary>
	/// Exactly one marker is active after this call: green for the two valid states, red for all
	/// others, including any value not listed.
	/// </summary>
	private static void UpdateGhostVisibility() {
		switch ( s_CurrentSpotValidity ) {
			case ESpotValidity.NOT_CALCULATED:
			case ESpotValidity.CLOSE_TO_ACTIVE_CHAR:
			case ESpotValidity.CLOSE_TO_OTHER_CHAR:
			case ESpotValidity.INACESSIBLE_NAVMESH_AREA:
			case ESpotValidity.INACESSIBLE_AREA:
			case ESpotValidity.NEAR_SCREEN_BORDER:
			case ESpotValidity.INVALID_AREA:
				s_ValidWalkPosSign.SetActive( false );
				s_InvalidWalkPosSign.SetActive( true );
				break;
			case ESpotValidity.VALID:
			case ESpotValidity.VALID_ENVELOPE:
				s_ValidWalkPosSign.SetActive( true );
				s_InvalidWalkPosSign.SetActive( false );
				break;
			default:
				s_ValidWalkPosSign.SetActive( false );
				s_InvalidWalkPosSign.SetActive( true );
				break;
		}
	}
	
	/// <summary>
	/// Returns false for NOT_ENOUGH_AP, because UpdateGhostPos writes that state over a valid one
	/// when the cost exceeds the character's AP.
	/// </summary>
	public static bool IsCurrDestValid() {
		if ( s_CurrentSpotValidity == ESpotValidity.VALID || s_CurrentSpotValidity == ESpotValidity.VALID_ENVELOPE ) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Calls UpdateGhostPos with is_tap set, which clears s_DrawPath, so a tap classifies the spot
	/// without showing the path.
	/// </summary>
	public static void TappedInScene( Vector2 screen_pos ) {
		ShowGhost( true, screen_pos, false );
		UpdateGhostPos( screen_pos, false, true );
		
		// Two-tap confirmation: the first tap only previews a spot; a second tap within 0.75 of it
		// orders the move when the spot is valid and AP allows, and the ghost closes either way.
		if ( s_TappedPositionVisible ) {
			s_TappedPositionVisible = false;
			
			float distToTappedPos = Vector3.Distance( s_TappedPosition, s_CurrentSpot );
			if ( distToTappedPos < 0.75f ) {
				if ( IsCurrDestValid() ) {
					if ( CCharacterManager.GetActiveChar().GetMovementComponent().HasEnoughAPToMoveTo( s_CurrentSpot ) ) {
						MoveToCurrDest();
					}
				}
			}
			ShowGhost( false, Vector3.zero, false );
		} else {
			// A first tap outside the allowed move area shows a fly-out and hides the ghost, so no
			// first tap is recorded.
			if ( CLevelInit.GetMoveOnlyInsideArea() ) {
				float distFromCenter = Vector3.Distance( s_CurrentSpot, CLevelInit.GetMoveAreaCenter() );
				if ( distFromCenter > CLevelInit.GetMoveAreaMaxDistFromCenter() ) {
					CGUIFlyOutText.CreateFlyOutText( CCharacterManager.GetActiveChar(), CText.GetText( "LEAVING_PERIMETER" ), CGUIFlyOutText.EFlyOutTextType.INFO_TEXT, 1.0f );
					ShowGhost( false, Vector3.zero, false );
					return;
				}
			}
			
			s_TappedPositionVisible = true;
			s_TappedPosition = s_CurrentSpot;

			// Recomputes the path length and cost for the stored spot with the invalid flag and
			// extra checks off, so the label reflects this spot.
			int outCount = 0;
			CCharPath.CalcPath( s_DrawPath, CCharacterManager.GetActiveChar(), s_CurrentSpot, false, out outCount, out s_CurrentSpotPathDist, false );
			s_CurrentSpotWalkAPCost = CCharacterManager.GetActiveChar().GetMovementComponent().GetWalkAPCost( s_CurrentSpotPathDist );
		}
	}
	
	public static bool FirstSceneTapActive() {
		return s_TappedPositionVisible;
	}
	
	/// <summary>
	/// Replaces the ring only when the cost changes. Costs outside 1..2 destroy the old ring and
	/// store -1, so nothing is shown.
	/// </summary>
	public static void ShowAPRing( int APcost ) {
		if ( s_APringCurrCost == APcost ) {
			return;
		}

		if ( s_APring ) {
			Destroy( s_APring );
		}
		
		s_APring = null;
		if ( APcost < 1 || APcost > 2 ) {
			APcost = -1;
		}
		else if ( APcost == 1 ) {
			s_APring = Instantiate( Resources.Load( "Prefabs/VisualEffects/AP1_green" ) ) as GameObject;
		} else if ( APcost == 2 ) {
			s_APring = Instantiate( Resources.Load( "Prefabs/VisualEffects/AP2_green" ) ) as GameObject;
		} 
		s_APringCurrCost = APcost;

		// The ring is parented to the green marker with zero local offset, so it moves with the
		// marker. It is rotated 90 degrees about x.
		if ( s_APring ) {
			s_APring.AddComponent<CGhostAPring>();
			s_APring.transform.parent = s_ValidWalkPosSignTransform;
			s_APring.transform.localEulerAngles = new Vector3( 90f, 0f, 0f );
			s_APring.transform.localPosition = Vector3.zero;
		}
		
	}

	/// <summary>
	/// Returns the first overlapping collider that carries a CTriggerZone. UpdateGhostPos calls
	/// this with radius 0, testing the hit point itself.
	/// </summary>
	private static bool IsNearTiggerZone( Vector3 origin, float radius, out CTriggerZone zone ) {
		Collider[] colliders = Physics.OverlapSphere( origin, radius );
		zone = null;
		foreach ( Collider collider in colliders ) {
			if ( collider.GetComponent<CTriggerZone>() ) {
				zone = collider.GetComponent<CTriggerZone>();
				return true;
			}
		}
		return false;
	}


	public static bool GhostActive() {
		return s_Instance.enabled;
	}

	/// <summary>
	/// Showing is refused while the in-game menu, datapad, equip screen or idle fly-through is
	/// active. Hiding always clears the first-tap flag and the interaction icons, even when the
	/// ghost is already hidden.
	/// </summary>
	public static void ShowGhost( bool show, Vector2 screen_pos, bool is_gamepad = false ) {
		if ( !s_Instance ) {
			return;
		}

		if ( show ) {
			if ( CGUIIngameMenu.IsInGameMenuActive() || CGUIDatapad.IsDatapadActive() || CGUIEquipScreen.IsEquipScreenActive() || CCameraIdleFlyThru.IsActive() ) {
				return;
			}
		}

		if ( !show ) {
			s_TappedPositionVisible = false;
			CCharToCharInteraction.HideAllInteractionIcons();
		}

		// The rest runs only on an actual change of state, so repeated show or hide calls do not
		// re-register with the camera manager.
		if ( show == s_Instance.enabled ) {
			return;
		}

		CCharacterManager.GetActiveCharMoveComp().GetNavmeshAgent().enabled = true;

		s_Instance.enabled = show;

		Camera cam = CCameraManager.GetStrategyCamera().GetCameraComponent();

		if ( show ) {
			CCharSenses.SetEnemyDetectionActive( false );
			s_APAbbrevCached = CText.GetText( "ACTION_POINTS_ABBREV" );
			CGUIPlacementGhostLabel.GetPlacementGHostLbl().enabled = true;
			CCameraManager.AddUpdateAfter( s_Instance );
			// With a gamepad the spot starts at the character, and the virtual cursor starts at
			// the character's screen position.
			if ( is_gamepad ) {
				s_CurrentSpot = CCharacterManager.GetActiveCharGO().transform.position;
				s_VirtualPos = cam.ViewportToScreenPoint( cam.WorldToViewportPoint( s_CurrentSpot ) );
			}
		} else {
			CCharSenses.SetEnemyDetectionActive( true );
			// The zone gets its leave callback before both zone references are cleared, so
			// entering a zone after the next show triggers a fresh enter callback.
			if ( s_InsideTriggetZone ) {
				s_InsideTriggetZone.GhostDestLeftZone();
			}
			s_InsideTriggetZone = null;
			s_PrevInsideTriggerZone = null;
			CGUIPlacementGhostLabel.GetPlacementGHostLbl().enabled = false;
			CCameraManager.RemoveUpdateAfter( s_Instance );
			CCharPath.HidePath();
			
			s_ValidWalkPosSign.SetActive( false );
			s_InvalidWalkPosSign.SetActive( false );
			CCoverEnvSilhouette.HideAllSilhouettes();
			// Resetting to NOT_CALCULATED makes a later Update show the red marker until a new
			// position has been evaluated.
			s_CurrentSpotValidity = ESpotValidity.NOT_CALCULATED;

			if ( CCharacterManager.GetActiveChar() ) {
				// check if new close chars need interaction icons
				CCharToCharInteraction.EvaluateNearCharsInteractions( CCharacterManager.GetActiveCharTransform().transform.position, CCharacterManager.GetActiveChar(), false, false );
			}
		}
	}

	/// <summary>
	/// The steps run in order, and later checks can override earlier ones. Character proximity and
	/// navmesh reachability come first, then an affordable cover envelope (which overrides them),
	/// then the move-area and unclickable-area checks, and finally the AP check after the path has
	/// been drawn.
	/// </summary>
	public static void UpdateGhostPos( Vector2 screen_pos, bool is_gamepad = false, bool is_tap = false ) {
		bool destination_invalid = false;
		ESpotValidity current_spot_validity = ESpotValidity.VALID;

		if ( CGUIIngameMenu.IsInGameMenuActive() || CGUIDatapad.IsDatapadActive() || CGUIEquipScreen.IsEquipScreenActive() || CCameraIdleFlyThru.IsActive() ) {
			return;
		}

		if ( s_ResetVirtTouchOnNextPosUpdate ) {
			s_ResetVirtTouchOnNextPosUpdate = false;
			ResetVirtTouchPos();
		}

		// Gamepad movement and touch drags draw the path; a plain tap does not.
		if ( is_gamepad || !is_tap ) {
			s_DrawPath = true;
		} else {
			s_DrawPath = false;
		}

		if ( is_gamepad ) {
			s_VirtualPos += screen_pos;
			s_VirtualPos = CorrectPosOnScreenBorder( s_VirtualPos );
			MoveCameraWithCursorGamepad( s_VirtualPos, screen_pos );
			screen_pos = s_VirtualPos;
		} else {
			// The direction is the inverse of the finger's motion. Dragging left toward the left
			// border gives dir (1,0), which matches the border push (5,0), so the camera scrolls.
			// Dragging right away from the border gives a dot product of -1, so nothing moves.
			MoveCameraWithCursorTouch( screen_pos, -( screen_pos - s_LastScreenPos ).normalized );
			s_LastScreenPos = screen_pos;
		}

		bool best_is_roof;
		RaycastHit hitInfo = GetClosestObjectInRay( screen_pos, out best_is_roof );

		float hitEnvelopeDist = 0.4f;
		if ( is_tap ) {
			// on tap, this check is more tolerant
			hitEnvelopeDist = 0.75f;
		}
		CCoverEnvSilhouette.EvaluateNearCoverEnvelopes( hitInfo.point, 0.75f, hitEnvelopeDist, out s_NearCoverEnvelope, out s_NearCoverEnvelopPos );
		// On a tap with an envelope nearby, the spot snaps to the envelope and returns before any
		// other check, provided the previous cost fits the active character's AP.
		if ( is_tap && s_NearCoverEnvelope && s_CurrentSpotWalkAPCost <= CCharacterManager.GetActiveCharAP() ) {
			s_CurrentSpot = s_NearCoverEnvelopPos;
			s_CurrentSpotValidity = ESpotValidity.VALID_ENVELOPE;
			CCoverEnvSilhouette.RefreshEnvHilite( s_NearCoverEnvelope );
			return;
		}
		CCoverEnvSilhouette.RefreshEnvHilite( s_NearCoverEnvelope );

		// A hit within 0.3 of any character collider marks the spot as CLOSE_TO_OTHER_CHAR and
		// skips the navmesh checks.
		bool closeToChar = IsNearChar( hitInfo.point, 0.3f );

		// The previous zone is kept so that the enter and leave callbacks fire only on
		// transitions, not on every update.
		IsNearTiggerZone( hitInfo.point, 0f, out s_InsideTriggetZone );
		if ( s_InsideTriggetZone && s_PrevInsideTriggerZone != s_InsideTriggetZone ) {
			s_InsideTriggetZone.GhostDestEnteredZone();
		} else if ( s_PrevInsideTriggerZone && !s_InsideTriggetZone ) {
			s_PrevInsideTriggerZone.GhostDestLeftZone();
		}
		s_PrevInsideTriggerZone = s_InsideTriggetZone;


		if ( closeToChar ) {
			current_spot_validity = ESpotValidity.CLOSE_TO_OTHER_CHAR;
			destination_invalid = true;
		} else {
			Vector3 closestPointInNavMesh = Vector3.zero;
			closestPointInNavMesh = CTools.GetClosestNavMeshPoint( hitInfo.point, 0.2f );
			// A zero vector from GetClosestNavMeshPoint is read as no navmesh point within 0.2 of
			// the hit.
			bool tooFarFromNavmesh = closestPointInNavMesh == Vector3.zero;
			bool reachablePath = false;

			if ( tooFarFromNavmesh ) {
				current_spot_validity = ESpotValidity.TOO_FAR_FROM_NAVMESH;
				s_CurrentSpotPathDist = 0f;
				destination_invalid = true;
			} else {
				reachablePath = CTools.CanGetToPos( CCharacterManager.GetActiveChar().GetMovementComponent().GetNavmeshAgent(), closestPointInNavMesh );
				if ( !reachablePath ) {
					current_spot_validity = ESpotValidity.INACESSIBLE_NAVMESH_AREA;
					destination_invalid = true;
				}
			}
		}

		// The stored spot is the raw hit point even when the navmesh point differs; DrawPath and
		// MoveToCurrDest use the envelope position instead when one is set.
		s_CurrentSpot = hitInfo.point;

		// An affordable envelope turns the spot valid even after the proximity or navmesh checks
		// failed. An unaffordable one is dropped, so MoveToCurrDest will not target it.
		if ( s_NearCoverEnvelope ) {
			int apAtPos = CCharacterManager.GetActiveCharMoveComp().GetWalkAPCost( s_NearCoverEnvelopPos );
			if ( apAtPos <= CCharacterManager.GetActiveCharAP() ) {
				current_spot_validity = ESpotValidity.VALID_ENVELOPE;
				CCoverEnvSilhouette.RefreshEnvHilite( s_NearCoverEnvelope );
				destination_invalid = false;
			} else {
				s_NearCoverEnvelope = null;
			}
		}

		// move only inside area check
		if ( CLevelInit.GetMoveOnlyInsideArea() ) {
			float distFromCenter = Vector3.Distance( s_CurrentSpot, CLevelInit.GetMoveAreaCenter() );
			if ( distFromCenter > CLevelInit.GetMoveAreaMaxDistFromCenter() ) {
				current_spot_validity = ESpotValidity.INVALID_AREA;
				destination_invalid = true;
			}
		}

		// unclickable area check
		if ( CUnclickableArea.IsInArea( s_CurrentSpot ) ) {
			current_spot_validity = ESpotValidity.INACESSIBLE_AREA;
			destination_invalid = true;
		}

		s_CurrentSpotValidity = current_spot_validity;

		// An override destination applies only to a valid spot inside a zone that provides one,
		// and it is cleared on every update.
		s_ActiveOverridePosObject = null;
		if ( s_CurrentSpotValidity == ESpotValidity.VALID || s_CurrentSpotValidity == ESpotValidity.VALID_ENVELOPE ) {
			if ( s_InsideTriggetZone && s_InsideTriggetZone.HasOverridePosObject() ) {
				s_ActiveOverridePosObject = s_InsideTriggetZone.GetOverridePosObject();
			}
		}

		if ( destination_invalid ) {
			CCharPath.HidePath();
		} else {
			s_Instance.DrawPath();
		}

		// When the path is hidden, this compares the previous cost. For example, 2 AP against a
		// cost of 3 gives NOT_ENOUGH_AP and a red marker.
		if ( s_CurrentSpotWalkAPCost > CCharacterManager.GetActiveCharAP() ) {
			s_CurrentSpotValidity = ESpotValidity.NOT_ENOUGH_AP;
		} 

		// Evaluates on every fifth frame and stamps that frame, which also delays the
		// more-than-6-frames check in Update.
		if ( Time.frameCount % 5 == 0 ) {
			s_InteractionLastCheckedFrame = Time.frameCount;
			CCharToCharInteraction.EvaluateNearCharsInteractions( s_CurrentSpot, CCharacterManager.GetActiveChar(), false, false );
		}
	}
	
	/// <summary>
	/// The success flag is discarded, so when nothing qualifies the caller gets a default hit whose
	/// point is the zero vector.
	/// </summary>
	private static RaycastHit GetClosestObjectInRay( Vector2 screen_pos, out bool best_is_roof ) {
		best_is_roof = false;
		RaycastHit hitInfo = new RaycastHit();
		GetClosestValidGOToCamera( out hitInfo, screen_pos, out best_is_roof );
		return hitInfo;
	}


	/// <summary>
	/// Roof hits (collider names containing "roof") beat any non-roof hit whatever the distance.
	/// Once a roof is best, only a closer roof replaces it. Character colliders are never selected.
	/// For example, ground at 10 and a roof at 15 from the camera yields the roof.
	/// </summary>
	static public bool GetClosestValidGOToCamera( out RaycastHit hit, Vector2 screen_touch_pos, out bool best_is_roof ) {
		float bestDist		= float.PositiveInfinity;
		int bestHit			= -1;
		uint layer_mask 	= uint.MaxValue;
		best_is_roof		= false;

		hit = new RaycastHit();

		Vector3 cam_pos = CCameraManager.GetStrategyCamera().GetCameraComponent().transform.position;
		RaycastHit[] hits = CLevelTapSolver.GetTappedLevelObjects( screen_touch_pos, layer_mask, false );

		for ( int i = 0; i < hits.Length; ++i ) {
			bool isRoof 	= hits[ i ].collider.name.Contains( "roof" );
			bool isChar		= hits[ i ].collider.GetComponent<CCharacter>() != null;
			float dist 		= Vector3.Distance( hits[ i ].point, cam_pos );
			
			// Grenade-obstacle and transparent-building layers are skipped, as are hits without an
			// enabled renderer.
			CPhysicalLayers physLayers = hits[i].collider.gameObject.GetComponent<CPhysicalLayers>();
			if ( physLayers != null ) {
				if ( physLayers.TestLayers( CPhysicalLayers.LayerToUInt( CPhysicalLayers.EPhysicalLayers.PL_GRENADE_OBSTACLE ) )
					|| physLayers.TestLayers( CPhysicalLayers.LayerToUInt( CPhysicalLayers.EPhysicalLayers.PL_TRANSPARENT_BUILDING ) ) ) {
					continue;
				}
			}

			if ( ! hits[i].collider.gameObject.renderer || ! hits[i].collider.gameObject.renderer.enabled ) {
				continue;
			}

			if ( ( !best_is_roof && ( dist < bestDist || isRoof ) ) || ( best_is_roof && dist < bestDist && isRoof ) ) {
				if ( !isChar ) {
					if( isRoof ) {
						best_is_roof = true;
					}
					else {
						best_is_roof = false;
					}
					
					bestDist = dist;
					
					bestHit = i;
				}
			}
		}
		
		if ( bestHit != -1 ) {
			hit = hits[ bestHit ];
			return true;
		}

		return false;
	}
	
	private static bool IsNearChar( Vector3 origin, float radius ) {
		Collider[] colliders = Physics.OverlapSphere( origin, radius );
		foreach ( Collider collider in colliders ) {
			if ( collider.GetComponent<CCharacter>() ) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Takes the CCoverEnvelope from the hit collider's parent object and reports that envelope's
	/// position for occupy index 0.
	/// </summary>
	private static bool IsValidEnvelope( RaycastHit rhit, out CCoverEnvelope cover_envelope, out Vector3 envelope_pos ) {
		cover_envelope = null;
		envelope_pos = Vector3.zero;

		GameObject corner = rhit.collider.transform.parent.gameObject;
		if ( corner ) {
			cover_envelope = corner.GetComponent<CCoverEnvelope>();
			if ( cover_envelope ) {
				envelope_pos = cover_envelope.GetPositionByOccupyIndex( 0 );
				return true;
			}
		}
		return false;
	}

	public static void ResetVirtTouchOnNextPosUpdate() {
		s_ResetVirtTouchOnNextPosUpdate = true;
	}

	/// <summary>
	/// Drops the depth from the projection and keeps only the screen x and y.
	/// </summary>
	private static void ResetVirtTouchPos() {
		Vector3 currPos = CCameraManager.GetStrategyCamera().GetCameraComponent().WorldToScreenPoint( s_ValidWalkPosSignTransform.position );
		s_VirtualPos = new Vector2( currPos.x, currPos.y );
	}

	/// <summary>
	/// The target is chosen by priority: the near envelope, then the zone's override object, then
	/// the raw spot. The override object is consumed, and the AP cost is computed for the chosen
	/// target.
	/// </summary>
	public static void MoveToCurrDest() {
		TCharAction act = new TCharAction();
		
		if ( s_NearCoverEnvelope ) {
			act.Destination = s_NearCoverEnvelopPos;
			act.DestCoverEnv = s_NearCoverEnvelope;
		} else if ( s_ActiveOverridePosObject ) {
			act.Destination = s_ActiveOverridePosObject.transform.position;
			s_ActiveOverridePosObject = null;
		} else {
			act.Destination = s_CurrentSpot;
		}

		act.Action = ECharActions.MOVE;
		act.FocusCameraFirst = true;

		act.APCost = CCharacterManager.GetActiveCharMoveComp().GetWalkAPCost( act.Destination );

		CCharacterManager.GetActiveCharActionManagerComp().InitAction( act );
	}

	/// <summary>
	/// The border band is 5% of the screen width on every side. Speed rises linearly from 0 at the
	/// band's inner edge to baseSpeed at the screen edge, and the y test overwrites the x speed
	/// when both apply. Since CorrectPosOnScreenBorder keeps the cursor at least 2.5% of the width
	/// from each edge, speed peaks at half of baseSpeed: width 1920 gives a band of 96 and x = 48
	/// gives speed 1.
	/// </summary>
	public static void MoveCameraWithCursorGamepad( Vector2 virtualPos, Vector2 dir ) {
		float borderDist = Screen.width * 0.05f;
		float baseSpeed = 2.0f;

		Vector2 deltaDir = Vector2.zero;
		float currSpeed = 0.0f;

		Vector2 edgeDir = Vector2.zero;

		if ( virtualPos.x < borderDist ) {
			currSpeed = baseSpeed * ( 1.0f - ( virtualPos.x / borderDist ) );
			edgeDir += Vector2.right;
		} else if ( virtualPos.x > Screen.width - borderDist ) {
			currSpeed = baseSpeed * ( 1.0f - ( ( Screen.width - virtualPos.x ) / borderDist ) );
			edgeDir -= Vector2.right;
		}

		if ( virtualPos.y < borderDist ) {
			currSpeed = baseSpeed * ( 1.0f - ( virtualPos.y / borderDist ) );
			edgeDir += Vector2.up;
		} else if ( virtualPos.y > Screen.height - borderDist ) {
			currSpeed = baseSpeed * ( 1.0f - ( ( Screen.height - virtualPos.y ) / borderDist ) );
			edgeDir -= Vector2.up;
		}

		if ( currSpeed > baseSpeed ) {
			currSpeed = baseSpeed;
		}

		if ( virtualPos.x < borderDist || virtualPos.x > Screen.width - borderDist || virtualPos.y < borderDist || virtualPos.y > Screen.height - borderDist ) {
			// The delta scales with both the edge speed and the stick delta, so a stick at rest
			// gives no movement.
			deltaDir = -currSpeed * dir;
		}

		Vector2 deltaNorm = deltaDir.normalized;
		// Cancels movement whose direction lines up too little with the pushed edges; dot products
		// below 0.0872 give no camera move.
		if ( Vector2.Dot( edgeDir.normalized, deltaNorm ) < 0.0872f ) {
			deltaDir = Vector3.zero;
		}

		if ( deltaDir != Vector2.zero ) {
			CCameraManager.GetStrategyCamera().Move( deltaDir );
		}
	}

	/// <summary>
	/// Unlike the gamepad version, both axes add their own contribution of up to 5; for example, a
	/// touch at x = 0 with y in the middle gives (5,0).
	/// </summary>
	public static void MoveCameraWithCursorTouch( Vector2 screenPos, Vector2 dir ) {
		float borderDist = Screen.width * 0.05f;
		Vector2 baseSpeed = new Vector2( 5f, 0f );
		Vector2 baseSpeedY = new Vector2( 0f, 5f );
		Vector2 totalDir = Vector2.zero;

		if ( screenPos.x < borderDist ) {
			totalDir += baseSpeed * ( 1.0f - ( screenPos.x / borderDist ) );
		} else if ( screenPos.x > Screen.width - borderDist ) {
			totalDir -= baseSpeed * ( 1.0f - ( ( Screen.width - screenPos.x ) / borderDist ) );
		}

		if ( screenPos.y < borderDist ) {
			totalDir += baseSpeedY * ( 1.0f - ( screenPos.y / borderDist ) );
		} else if ( screenPos.y > Screen.height - borderDist ) {
			totalDir -= baseSpeedY * ( 1.0f - ( ( Screen.height - screenPos.y ) / borderDist ) );
		}

		Vector2 moveDir = totalDir.normalized;

		// A zero dir, as when the finger has not moved since the last update, normalises to zero
		// and fails this test.
		if ( Vector2.Dot( dir, moveDir ) < 0.0872f ) {
			totalDir = Vector3.zero;
		}

		if ( totalDir != Vector2.zero ) {
			CCameraManager.GetStrategyCamera().Move( totalDir );
		}
	}

	/// <summary>
	/// Clamps to a margin of 2.5% of the width on all four sides; at 1920x1080, x stays within
	/// 48..1872 and y within 48..1032.
	/// </summary>
	private static Vector2 CorrectPosOnScreenBorder( Vector2 screenPos ) {
		float borderDist = Screen.width * 0.025f;

		if ( screenPos.x < borderDist ) {
			screenPos.x = borderDist;
		}

		if ( screenPos.x > Screen.width - borderDist ) {
			screenPos.x = Screen.width - borderDist;
		}

		if ( screenPos.y < borderDist ) {
			screenPos.y = borderDist;
		}

		if ( screenPos.y > Screen.height - borderDist ) {
			screenPos.y = Screen.height - borderDist;
		}

		return screenPos;
	}

}
