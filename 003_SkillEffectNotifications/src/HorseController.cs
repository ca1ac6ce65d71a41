/*
 * Drives one player piece on the board by tweening it between positions taken from tile
 * transforms, playing Animator states for hits, emotions, warps and finishes, and running stored
 * completion callbacks once a tween or animation sequence ends. SetTilesTran must run before any
 * movement, since every move looks tiles up by index in listTilesTran. Each finish of moveTP calls
 * Arrive, which either dequeues the next tile from moveQueue and starts another leg, or, when the
 * queue is empty, clears pending gold effects, fires and clears every pending move callback and
 * returns the state to normal. Kick, smash and warp sequences keep their callback in a field until
 * a closing method such as OnGround, OnSmashLeftEnd or CompleteWarpArrive_Horse invokes it once
 * and sets it to null.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DLL_Common;
using DLL_Common.Protocol.GameRoom;
using DLL_Common.Protocol.GameRoom.SkillEffectNotifications;

public class HorseController : MonoBehaviour
{
	#region get set delegate variable

	/// <summary>
	/// Held from WarpStart and WarpArrive until the matching CompleteWarp..._Horse method invokes
	/// each one once and clears it.
	/// </summary>
	private DeleGenericNoParam deleWarpStart                 = null;
	private DeleGenericNoParam deleWarpArrive                = null;
	/// <summary>
	/// When set, Arrive passes noticeDice to this callback after the final leg of a move, then
	/// clears it.
	/// </summary>
	private DeleGenericOneParam<Notice_RollMovingDice> deleDice;
	private Notice_RollMovingDice	noticeDice;

	public int currentTileIndex								= 0;
	/// <summary>
	/// Tile the piece stands on or is heading to; Move and Jump use it as the start of the next
	/// leg, and Arrive passes it to TileBound.
	/// </summary>
	public int nowTileIndex 								= 0;


	protected Animator				anim					= null;
	protected Transform				tran					= null;
	public Transform				modelTran				= null;
	protected Transform				capTran					= null;
	protected Transform				finishTran				= null;
	protected TweenPosition			moveTP					= null;
	protected TweenPosition			jumpTP					= null;
	public int						cap						= 0;
	public bool						red						= false;
	public bool						moveNext				= false;
	protected HorseStateController	state					= null;

	protected string	atlasName							= string.Empty;
	protected string	captainName							= string.Empty;

	protected List<Vector3>	listTilesPos					= new List<Vector3>();
	/// <summary>
	/// Board tiles in child order, followed by the bonus-path points; MoveBoss and MoveEnter treat
	/// indices from TileManager.Instance.GetTileCount() upward as that bonus path.
	/// </summary>
	public List<Transform>  listTilesTran					= new List<Transform>();

	/// <summary>
	/// Scales every tile world position before it becomes a tween target; copied from
	/// GameGUIManager in SetTilesTran.
	/// </summary>
	protected float		ratio								= 1.0f;

	/// <summary>
	/// Added to most tile targets; SetTilesTran sets it back to zero, so targets come out as
	/// position * ratio.
	/// </summary>
	protected Vector3	offset								= Vector3.zero;

	/// <summary>
	/// Tile indices still to visit in a multi-leg move; Arrive dequeues one per finished tween.
	/// </summary>
	protected Queue<int> moveQueue							= new Queue<int>();

	/// <summary>
	/// A gold change to display when the piece lands on tileIndex.
	/// </summary>
	public class PosGold
	{
		public int		tileIndex	= 0;
		public int		getGold		= 0;
		public int		curGold		= 0;
	}
	/// <summary>
	/// Only the front entry is compared on each arrival, and the queue is emptied when the last leg
	/// ends, so an entry whose tile is never reached in order is dropped.
	/// </summary>
	protected Queue<PosGold> posGoldQueue					= new Queue<PosGold>();

	protected UILabel					lbHealthUp			= null;
	protected UILabel					lbHealthDown		= null;
	protected GameObject				goMe				= null;

	#endregion get set delegate variable

	#region MonoBehaviour functions
	/// <summary>
	/// The prefab is attached under the first child before the recursive lookups, so names inside
	/// it can be found; anim is read from the prefab's first child.
	/// </summary>
	protected virtual void Awake( ) 
	{
		state		= GetComponentInChildren<HorseStateController>();

		var prefab	= ObjectLoader.Instance.MakeGO("UI/Horse");
		prefab.transform.parent = gameObject.transform.GetChild(0);
		prefab.transform.localPosition	= Vector3.zero;
		prefab.transform.localScale		= Vector3.one;

		tran		= transform;
		modelTran	= tran.GetChild(0);
		capTran		= Util.FindChildRecursive(modelTran, "Captain").GetChild(0);
		finishTran	= Util.FindChildRecursive(gameObject, "GameEnd").transform;

		moveTP	= GetComponent<TweenPosition>( );
		orgDuration		= moveTP.duration;
		// NGUI binds by method name, so renaming Arrive would stop moves from chaining and
		// callbacks from firing.
		EventDelegate dg	= new EventDelegate( this, "Arrive" );
		moveTP.onFinished.Add( dg );

		jumpTP	= tran.GetChild(0).GetComponent<TweenPosition>( );
		// Original duration and jump peak are saved so Jump can scale them and ReSetOrg can
		// restore them.
		orgJump	= new Vector3( jumpTP.to.x, jumpTP.to.y, jumpTP.to.z );

		offset	= Vector3.zero;
		
		anim	= prefab.transform.GetChild(0).GetComponent<Animator>( );

		lbHealthUp				= Util.FindChildRecursive(gameObject, "LabelDef_up").GetComponent<UILabel>();
		lbHealthDown			= Util.FindChildRecursive(gameObject, "LabelDef_down").GetComponent<UILabel>();
		goMe					= Util.FindChildRecursive(gameObject, "Me");
	}

	protected virtual void Start()
	{
		SetNormal();
		StartCoroutine(RandomIdlePlayer());
	}
	#endregion MonoBehaviour functions

	/// <summary>
	/// Pins both tween ends to tile 0, so listTilesTran must already be filled; StopAllCoroutines
	/// also ends the RandomIdlePlayer loop started in Start.
	/// </summary>
	public void InitInRunningGame()
	{
		Debug.Log("InitInRunningGame");
		SetNormal();
		tran.position = Vector3.zero;
		moveTP.from= listTilesTran[0].position * ratio + offset;
		moveTP.to= listTilesTran[0].position * ratio + offset;
		StopAllCoroutines();
		
	}

	public bool SetNormal()
	{
		return state.StateNormal();
	}

	public bool IsNormal()
	{
		return (state.IsNormal() );	
	}

	// Tile Transform
	public void SetTilesTran( float _offset )
	{
		// _offset only feeds this value, which is overwritten with zero a few lines below.
		offset	= new Vector3( 1.0f * _offset, 0.0f * _offset, 0.0f );
		ratio	= GameGUIManager.Instance.ratio;

		// 보너스 타일 관련 값 재세팅
		offset	=	Vector3.zero;


		listTilesTran.Clear();
		var tiles = Util.FindChildRecursive(GameGUIManager.Instance.map.transform, "Tile");
		for( var i = 0; i < tiles.childCount; i++ )
		{
			// A tile with a "Horse" child uses that child's second child's first child as its
			// anchor; other tiles use their own transform.
			var horse = Util.FindChildRecursive(tiles.GetChild(i), "Horse");
			if( horse != null )
			{
				listTilesTran.Add(horse.GetChild(1).GetChild(0));
			}
			else
			{
				listTilesTran.Add(tiles.GetChild(i));
			}
		}
		// 보너스 타일 추가
		var bonus = TileManager.Instance.GetTileController(TileManager.Instance.GetMiddleSeq()).transform;
		var posDummy = Util.FindChildRecursive(bonus, "Pos_Dummy");
		for( var i = 0; i < posDummy.childCount; i++ )
		{
			listTilesTran.Add(posDummy.GetChild(i));
		}

		// Current Tile
		currentTileIndex	= 0;
		nowTileIndex		= 0;
		moveNext			= false;
	}

	// 타일의 트랜스폼 리턴
	public Vector3 GetTilePos(int _tile)
	{
		// Indices outside listTilesTran throw ArgumentOutOfRangeException.
		return listTilesTran[_tile].position * ratio + offset;
	}

	/// <summary>
	/// Both tween ends equal the tile target, so the piece snaps there; the zero-length tween still
	/// finishes and calls Arrive, which returns the state to normal.
	/// </summary>
	public void SetDirectMoveTile_Reconnect(int _tile)
	{
		tran.localScale	= Vector3.one;
		nowTileIndex		= _tile;
		moveTP.from		= listTilesTran[_tile].position * ratio + offset;
		moveTP.to		= listTilesTran[_tile].position * ratio + offset;
		tran.localPosition	= moveTP.to;
		moveNext			= false;

		moveTP.ResetToBeginning();
		jumpTP.ResetToBeginning();
		moveTP.PlayForward();
		jumpTP.PlayForward();

		state.StateMove();
	}

	public void SetDirectMoveTile(int _tile)
	{
		tran.localScale	= Vector3.one;
		nowTileIndex		= _tile;
		// The tween starts from the current position, but localPosition is set to the target right
		// away, so the piece shows at the destination while the tween replays.
		moveTP.from		= tran.localPosition;
		moveTP.to		= listTilesTran[_tile].position * ratio + offset;
		tran.localPosition	= moveTP.to;
		moveNext			= false;

		moveTP.ResetToBeginning();
		jumpTP.ResetToBeginning();
		moveTP.PlayForward();
		jumpTP.PlayForward();

		state.StateMove();
	}
	public void SetDirectMovePos(int _tile, Vector3 _pos)
	{
		// Places the piece at an arbitrary position while recording _tile as its tile; the tween
		// has no travel and only triggers Arrive.
		nowTileIndex		= _tile;
		moveTP.from		= _pos;
		moveTP.to		= _pos;
		tran.localPosition	= moveTP.to;
		moveNext			= false;

		moveTP.ResetToBeginning();
		jumpTP.ResetToBeginning();
		moveTP.PlayForward();
		jumpTP.PlayForward();

		state.StateMove();
	}

	public void SetTurn(bool _isMe)
	{
		var goArrow = Util.FindChildRecursive(gameObject, "Turn_arrow");
		goArrow.SetActive(_isMe);
	}

	/// <summary>
	/// Builds asset names from cap and side: cap 3 with _red true gives atlas "Horse3_red", main
	/// sprite "captain_3_red", back sprite "captain_3_red_b", white sprite "captain_3_w" and glow
	/// "captain_3_glow".
	/// </summary>
	public void SetIcon(bool _my, int _cap, bool _red)
	{
		red			= _red;
		cap			= _cap;

		var rgb	= "_blue";
		if( _red == true )
			rgb	= "_red";

		atlasName	= "Horse" + _cap.ToString() + rgb;
		captainName	= "captain_" + _cap.ToString() + rgb;

		var go		= ObjectLoader.Instance.Load("horse", atlasName) as GameObject;
		var atlas	= go.GetComponent<UIAtlas>();
		{
			var horse	= Util.FindChildRecursive(gameObject, "captain_main").GetComponent<UISprite>();
			horse.atlas	= atlas;
			horse.spriteName	= captainName;
		}
		{
			Util.FindChildRecursive(gameObject, "Sprite_Me").GetComponent<UISprite>().atlas = atlas;
			Util.FindChildRecursive(gameObject, "Label_ME").GetComponent<UISprite>().atlas = atlas;
			var strME = "Icon_me_Eng";
			// Chooses the localized "me" label sprite; English_USA and any language not listed
			// fall back to the English sprite.
			switch (MonoSingleton<MyUserData>.instance.language)
			{
			case DLL_Common.Enums.SystemLanguage.Korean:				strME = "Icon_me_Kor" ; break;
			case DLL_Common.Enums.SystemLanguage.English:				strME = "Icon_me_Eng" ; break;
			case DLL_Common.Enums.SystemLanguage.Portuguese:			strME = "Icon_me_Por" ; break;
			case DLL_Common.Enums.SystemLanguage.Spanish:				strME = "Icon_me_Spa" ; break;
			case DLL_Common.Enums.SystemLanguage.German:				strME = "Icon_me_Ger" ; break;
			case DLL_Common.Enums.SystemLanguage.French:				strME = "Icon_me_Fra" ; break;
			case DLL_Common.Enums.SystemLanguage.Russian:				strME = "Icon_me_Rus" ; break;
			case DLL_Common.Enums.SystemLanguage.ChineseSimplified:	strME = "Icon_me_ChaCN";break;
			case DLL_Common.Enums.SystemLanguage.ChineseTraditional:	strME = "Icon_me_ChaTW";break;
			case DLL_Common.Enums.SystemLanguage.Indonesian:			strME = "Icon_me_Ind" ; break;
			case DLL_Common.Enums.SystemLanguage.Vietnamese:			strME = "Icon_me_Vie" ; break;
			case DLL_Common.Enums.SystemLanguage.Thai:					strME = "Icon_me_Tha" ; break;
			case DLL_Common.Enums.SystemLanguage.Japanese:				strME = "Icon_me_Jpn" ; break;
			case DLL_Common.Enums.SystemLanguage.English_USA:			strME = "Icon_me_Eng" ; break;
			default:									strME = "Icon_me_Eng" ; break;
			}

			Util.FindChildRecursive(gameObject, "Label_ME").GetComponent<UISprite>().spriteName = strME;
		}
		{
			var horse	= Util.FindChildRecursive(gameObject, "Sprite_Horse_captain_main").GetComponent<UISprite>();
			horse.atlas	= atlas;
			horse.spriteName	= captainName + "_b";
		}
		

		var captain	= Util.FindChildRecursive(gameObject, "captain_W").GetComponent<UISprite>();
		captain.atlas	= atlas;
		captain.spriteName	= "captain_" + _cap.ToString() + "_w";

		// Only the player's own piece gets a glow, tinted red or blue by side; for other pieces
		// the glow object is deactivated.
		if( _my == true )	// for ME
		{
			var glow	= Util.FindChildRecursive(gameObject, "captain_glow").GetComponent<UISprite>();
			glow.atlas	= atlas;
			glow.spriteName	= "captain_" + _cap.ToString() + "_glow";
			glow.color	= Color.blue;
			if( _red == true )
				glow.color	= Color.red;
		}
		else
		{
			Util.FindChildRecursive(gameObject, "captain_glow").SetActive( false );
		}


		// The "Me" title stays hidden until ShowMeTitle is called.
		goMe.SetActive( false );

		var arrow = Util.FindChildRecursive(transform, "Turn_arrow");
		// Arrow child 0 is shown for the red side and child 1 for blue.
		arrow.GetChild(0).gameObject.SetActive(red);
		arrow.GetChild(1).gameObject.SetActive(!red);
	}

	/// <summary>
	/// Uses the same naming rules as SetIcon with a string name, but updates only the main, glow
	/// and arrow sprites; it leaves cap, red and glow visibility unchanged.
	/// </summary>
	public void ChangeIcon(string _horseName, bool _red)
	{
		var rgb	= "_blue";
		if( _red == true )
			rgb	= "_red";

		atlasName	= "Horse" + _horseName + rgb;
		captainName	= "captain_" + _horseName + rgb;

		var horse	= Util.FindChildRecursive(gameObject, "captain_main").GetComponent<UISprite>();
		var go		= ObjectLoader.Instance.Load("horse", atlasName) as GameObject;
		var atlas	= go.GetComponent<UIAtlas>();
		horse.atlas	= atlas;
		horse.spriteName	= captainName;

		var glow	= Util.FindChildRecursive(gameObject, "captain_glow").GetComponent<UISprite>();
		glow.atlas	= atlas;
		glow.spriteName	= "captain_" + _horseName + "_glow";
		glow.color	= Color.blue;
		if( _red == true )
			glow.color	= Color.red;

		var arrow = Util.FindChildRecursive(transform, "Turn_arrow");
		arrow.GetChild(0).gameObject.SetActive(_red);
		arrow.GetChild(1).gameObject.SetActive(!_red);
	}

	public void Hide()
	{
		// Zero scale hides the piece while keeping the object active, so tweens and coroutines
		// keep running.
		tran.localScale	= Vector3.zero;
	}

	public void Show()
	{
		tran.localScale  = Vector3.one;
	}

	/// <summary>
	/// 캡틴 & 도로시가 날라가는 연출
	/// 주의: 날라가기 전에 우선 end tile로 세팅 후 날라가는 것을 보여주어야 함
	/// </summary>
	public void Kicked(int _from, int _to, DeleGenericNoParam _dele)
	{
		// The piece is not moved here: OnBlizzardEnd moves it to _to after the rise animation, and
		// OnGround fires this callback.
		deleCompleteKicked	= _dele;
		nowTileIndex		= _to;
		anim.Play( "Horse_action_hit_up", 0, 0.0f );
		state.StateMove();
	}

	/// <summary>
	/// Start 캡틴 & 도로시가 날라가는 연출
	/// </summary>
	private void OnBlizzardEnd()
	{
		// Returns early unless a kick is pending, so the teleport only happens inside a Kicked
		// sequence.
		if( deleCompleteKicked == null )
			return;
		
		tran.localPosition	= listTilesTran[nowTileIndex].position * ratio + offset;
		anim.Play( "Horse_action_hit_down", 0, 0.0f );
	}

	/// <summary>
	/// End 캡틴 & 도로시가 날라가는 연출
	/// 하단 방해물인 경우 상단 Animator에서 넘어옴
	/// </summary>
	private void OnGround()
	{
		if( deleCompleteKicked != null )
		{
			deleCompleteKicked();
			deleCompleteKicked	= null;
		}

		// The state returns to normal even when no callback was pending.
		state.StateNormal();
	}

	public void Smash(int _from, int _to, DeleGenericNoParam _dele)
	{
		// Same pattern as Kicked: hit_right ends in OnSmashRightEnd, which moves the piece, then
		// hit_left ends in OnSmashLeftEnd, which fires the callback.
		deleCompleteSmash	= _dele;
		nowTileIndex		= _to;
		anim.Play("Horse_action_hit_right", 0, 0.0f);
		state.StateMove();

	}

	void OnSmashRightEnd()
	{
		if (deleCompleteSmash == null)
			return;
		tran.localPosition = listTilesTran[nowTileIndex].position * ratio + offset;
		anim.Play("Horse_action_hit_left", 0, 0.0f);
	}

	void OnSmashLeftEnd()
	{
		if (deleCompleteSmash != null)
		{
			deleCompleteSmash();
			deleCompleteSmash = null;
		}

		state.StateNormal();
	}

	// 2차 코스 Warp (anim에서 Message 옴) Start
	public void WarpStart(DeleGenericNoParam _dele)
	{
		moved = true;
		// Clearing the queue keeps any unfinished multi-leg move from continuing after the warp.
		moveQueue.Clear();
		
		state.StateMove();

		anim.Play("Horse_emotion_idle", 1, 0);

		// Layers 1 to 5 are muted and both tweens disabled so that only the layer 0 warp clip
		// drives the piece; CompleteWarpArrive_Horse restores them.
		anim.SetLayerWeight(1, 0.0f);
		anim.SetLayerWeight(2, 0.0f);
		anim.SetLayerWeight(3, 0.0f);
		anim.SetLayerWeight(4, 0.0f);
		anim.SetLayerWeight(5, 0.0f);
		moveTP.enabled		= false;
		jumpTP.enabled		= false;

		anim.Play("Horse_shipskill_start", 0, 0);
		deleWarpStart		= _dele;
	}

	public void CompleteWarpStart_Horse()
	{
		if( deleWarpStart != null )
		{
			deleWarpStart();
			deleWarpStart = null;
		}
	}
	
	// 2차 코스 Warp (애니메이션 끝에서 Message 옴)
	public void WarpArrive(int _to, DeleGenericNoParam _dele)
	{
		nowTileIndex		= _to;
		tran.localPosition	= listTilesTran[nowTileIndex].position * ratio + offset;
		// A target with local z of 0 keeps the cap unrotated; any other z turns it -180 degrees
		// about Y, matching the rule in Arrive.
		if (listTilesTran[nowTileIndex].localPosition.z == 0)
		{
			capTran.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
		}
		else
		{
			capTran.localRotation = Quaternion.Euler(new Vector3(0, -180, 0));
		}

		deleWarpArrive		= _dele;
		anim.Play( "Horse_shipskill_arrival", 0, 0 );
	}

	public void CompleteWarpArrive_Horse()
	{
		// Both tween ends are pinned to the current position before the tweens are re-enabled, so
		// the piece is not pulled back to an old target.
		moveTP.from		= tran.localPosition;
		moveTP.to		= tran.localPosition;
		moveTP.enabled		= true;
		jumpTP.enabled		= true;
		
		state.StateNormal();

		anim.SetLayerWeight(1, 1.0f);
		anim.SetLayerWeight(2, 1.0f);
		anim.SetLayerWeight(3, 1.0f);
		anim.SetLayerWeight(4, 1.0f);
		anim.SetLayerWeight(5, 1.0f);

		if( deleWarpArrive != null )
		{
			deleWarpArrive();
			deleWarpArrive = null;
		}
	}

	/// <summary>
	/// 캡틴 vs 캡틴 대결 시 상대를 피해 이동하는 연출 (내가 빨간색인 경우 ETC : Pos_pre, 나머지 ETC : Pos_position)
	/// </summary>
	/// <param name="_dele">Delegate</param>
	/// <param name="_isMe">나의 캡틴인 경우 true</param>
	public void MoveCaptainFight(DeleGenericNoParam _dele, bool _isMe)
	{
		Vector3 pos = new Vector3();
		if (_isMe)
		{
			// The slot comes from the first child of the tile's grandparent: child 1 with z = 1
			// for the player's own piece, child 0 with z = 0 for the other. Arrive later reads
			// this z to set the facing.
			pos = listTilesTran[nowTileIndex].parent.parent.GetChild(0).GetChild(1).position * ratio;
			pos.z = 1;
		}
		else
		{
			pos = listTilesTran[nowTileIndex].parent.parent.GetChild(0).GetChild(0).position * ratio;
			pos.z = 0;
		}

		// If the piece is already headed to that slot, the callback runs at once and no tween
		// starts.
		if (moveTP.to == pos)
		{
			if (_dele != null)
				_dele();
			return;
		}

		deleCompleteMoveCaptainFight	= _dele;

		moveQueue.Clear();
		moveTP.ResetToBeginning();
		jumpTP.ResetToBeginning();
		moveTP.from		= moveTP.to;
		moveTP.to		= pos;
		moveTP.PlayForward();
		jumpTP.PlayForward();
		
		state.StateMove();
	}

	/// <summary>
	/// 보스타일 게임종료 시 보스타일 통과 연출
	/// </summary>
	public void MoveBoss(DeleGenericNoParam _dele)
	{
		deleCompleteMoveBoss	= _dele;

		// The queue holds the current tile and then each bonus index in ascending order. With a
		// tile count of 30, 34 entries and the piece on 29, the first leg is 29→30 and Arrive
		// plays 30→31, 31→32 and 32→33. With no bonus entries the second Dequeue throws
		// InvalidOperationException.
		moveQueue.Clear();
		moveQueue.Enqueue(nowTileIndex);
		for (int i = TileManager.Instance.GetTileCount(); i < listTilesTran.Count; i++)
		{
			moveQueue.Enqueue(i);
		}

		int from = moveQueue.Dequeue();
		int to = moveQueue.Dequeue();

		moveTP.ResetToBeginning();
		jumpTP.ResetToBeginning();
		moveTP.from		= listTilesTran[from].position * ratio;
		moveTP.to		= listTilesTran[to].position * ratio;
		moveTP.PlayForward();
		jumpTP.PlayForward();

		state.StateMove();
	}

	public void MoveEnter(DeleGenericNoParam _dele)
	{
		deleCompleteMoveEnter	= _dele;

		// Walks the bonus path backwards and then to the enter tile. With a tile count of 30, 34
		// entries and the piece on 29, the legs are 29→33→32→31→30→GetEnterSeq().
		moveQueue.Clear();
		moveQueue.Enqueue(nowTileIndex);
		for (int i = listTilesTran.Count - 1; i > TileManager.Instance.GetTileCount() - 1; i--)
		{
			moveQueue.Enqueue(i);
		}
		moveQueue.Enqueue(TileManager.Instance.GetEnterSeq());

		int from = moveQueue.Dequeue();
		int to = moveQueue.Dequeue();

		moveTP.ResetToBeginning();
		jumpTP.ResetToBeginning();
		moveTP.from		= listTilesTran[from].position * ratio + offset;
		moveTP.to		= listTilesTran[to].position * ratio + offset;
		moveTP.PlayForward();
		jumpTP.PlayForward();

		state.StateMove( );
	}


	/// <summary>
	/// Set by Move, Jump and WarpStart; only InitMoved clears it.
	/// </summary>
	protected bool						moved					= false;

	protected CompleteSubNotification	CompleteMove			= null;

	public void InitMoved()
	{
		moved	= false;
	}

	public bool IsMoved()
	{
		return moved;
	}

	/// <summary>
	///  주사위 만큼 이동
	/// </summary>
	/// <param name="_tile">타일 우에서 시작 ( 이전 화살표 안보임 )</param>
	public void Move(int _tile, CompleteSubNotification _dele)
	{
		// nowTileIndex is updated just after the tween starts, so Arrive already sees the
		// destination tile.
		moved	= true;
		CompleteMove	= _dele;

		moveTP.ResetToBeginning();
		jumpTP.ResetToBeginning();
		
		moveTP.from		= listTilesTran[nowTileIndex].position * ratio + offset;
		moveTP.to		= listTilesTran[_tile].position * ratio + offset;
		moveTP.PlayForward();
		jumpTP.PlayForward();

		nowTileIndex = _tile;

		state.StateMove();
	}

	public void Jump(int _tile, CompleteSubNotification _dele)
	{
		moved = true;
		CompleteMove = _dele;

		moveTP.ResetToBeginning();
		jumpTP.ResetToBeginning();

		// Scaled values stay in place until ReSetOrg runs. For example, an orgDuration of 0.4
		// gives a 1.0 second jump, with the peak height raised 6.8 times on Y.
		moveTP.duration = orgDuration * 2.5f;
		jumpTP.duration = orgDuration * 2.5f;

		var vOffJump = new Vector3(orgJump.x, orgJump.y * 6.8f, orgJump.z);
		jumpTP.to = vOffJump;

		moveTP.from = listTilesTran[nowTileIndex].position * ratio + offset;
		moveTP.to = listTilesTran[_tile].position * ratio + offset;
		moveTP.PlayForward();
		jumpTP.PlayForward();

		nowTileIndex = _tile;

		state.StateMove();
	}

	public void ReSetOrg()
	{
		moveTP.duration	= orgDuration;
		jumpTP.duration	= orgDuration;
		jumpTP.to = orgJump;
	}

	float						orgDuration				= 0.0f;
	Vector3						orgJump					= Vector3.zero;

	DeleGenericNoParam			deleCompleteKicked		= null;
	DeleGenericNoParam			deleCompleteSmash		= null;
	DeleGenericNoParam			deleCompleteMoveCaptainFight	= null;
	DeleGenericNoParam			deleCompleteMoveBoss	= null;
	DeleGenericNoParam			deleCompleteMoveEnter	= null;

	SNotice_SEN_Captain_HP_Damage_2							notice_damage2;
	DeleGenericOneParam<SNotice_SEN_Captain_HP_Damage_2>	CompleteHit2;

	/// <summary>
	/// 캡틴/도로시 이동하고 난 후 일어나는 효과 처리
	/// </summary>
	void Arrive()
	{
		// TileBound runs on every leg, not only on the last one.
		TileManager.Instance.TileBound(nowTileIndex);

		if (posGoldQueue.Count > 0)
		{
			// Only the front entry is checked; gold shows only when its tile matches the tile just
			// reached.
			PosGold pos = posGoldQueue.Peek();
			if (pos.tileIndex == nowTileIndex)
			{
				if (red)
				{
					InGameManager.Instance.SetGoldYouUp( pos.curGold, pos.getGold );
				}
				else
				{
					InGameManager.Instance.SetGoldMeUp( pos.curGold, pos.getGold );
				}
				posGoldQueue.Dequeue();
			}
		}

		// Facing follows the z of the finished target: 0 keeps the default rotation, any other
		// value turns the cap around.
		if (moveTP.to.z == 0)
		{
			capTran.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
		}
		else
		{
			capTran.localRotation = Quaternion.Euler(new Vector3(0, -180, 0));
		}

		SoundManager.Instance.PlayEffect_Move();
		var ps	= ObjectLoader.Instance.MakeGO("UI/Ingame/FX/FX_move_dust");
		Util.AttachTransform(ps, tran);
		// The dust effect is spawned at the piece and then detached, so it stays where it appeared
		// instead of following the piece.
		ps.transform.parent = null;

		if (moveQueue.Count < 1)
		{
			posGoldQueue.Clear( );	// Arrived Tile, Empty Posgold

			// With the queue empty, every pending callback fires in this order: dice, boss, enter,
			// captain fight, then the generic move callback. Each is cleared so it runs only once.
			if( deleDice != null  )
			{
				deleDice( noticeDice );
				deleDice	= null;
			}
			if (deleCompleteMoveBoss != null)
			{
				deleCompleteMoveBoss();
				deleCompleteMoveBoss = null;
			}
			if (deleCompleteMoveEnter != null)
			{
				deleCompleteMoveEnter();
				deleCompleteMoveEnter = null;
			}
			if (deleCompleteMoveCaptainFight != null)
			{
				deleCompleteMoveCaptainFight();
				deleCompleteMoveCaptainFight = null;
			}
			if (CompleteMove != null)
			{
				CompleteMove();
				CompleteMove = null;
			}

			state.StateNormal();

			return;
		}

		// The next leg starts from the previous target, so the legs chain without gaps.
		int to = moveQueue.Dequeue();
		nowTileIndex = to;
		moveTP.ResetToBeginning();
		jumpTP.ResetToBeginning();
		moveTP.from = moveTP.to;
		moveTP.to = listTilesTran[to].position * ratio + offset;
		moveTP.PlayForward();
		jumpTP.PlayForward();
	}

	/// <summary>
	/// 타일 도착하고
	/// </summary>
	public void AddPosArriveGoldEffect(int _tileIndex, int _getGold, int _curGold)
	{
		var posGold	= new PosGold();
		posGold.tileIndex	= _tileIndex;
		posGold.getGold		= _getGold;
		posGold.curGold		= _curGold;

		posGoldQueue.Enqueue(posGold);
	}

	/// <summary>
	/// 이펙트 : 돌블럭에 맞았을시 공격 애니메이션 재생(찡..), 감성주사위로 몬스터 칸에서 시작 시 효과음도 발생, 깊은 구덩이 몬스터 칸에서 시작시 효과음
	/// </summary>
	public void PlayHitFlat()
	{
		anim.Play("Horse_action_hit_flat", 0, 0);
	}

	public void PlayHit( )
	{
		anim.Play("hit", 0, 0);
	}

	/// <summary>
	/// playHit false shows the skill effect without restarting the hit animation.
	/// </summary>
	public void PlayHit(string _effectName, DeleGenericNoParam _dele, bool playHit = true)
	{
		if (playHit)
		{
			anim.Play("hit", 0, 0);
		}
		ShowEffect(_effectName, _dele);
	}

	public void PlayHit(string effectName, DeleGenericOneParam<SNotice_SEN_Captain_HP_Damage_2> _dele, SNotice_SEN_Captain_HP_Damage_2 _notice, bool playHit = true)
	{
		// The callback and notice are kept in fields, and OnComplete_Hit2 passes the notice on
		// once the effect ends; a second call before then replaces both.
		CompleteHit2		= _dele;
		notice_damage2		= _notice;

		if (playHit)
		{
			anim.Play("hit", 0, 0);
		}
		ShowEffect(effectName, OnComplete_Hit2);
	}

	void OnComplete_Hit2()
	{
		if( CompleteHit2 != null )
		{
			CompleteHit2( notice_damage2 );
			CompleteHit2	= null;
		}
	}

	public void PlayHeal( )
	{
		anim.Play("heal", 0, 0);
	}

	public void PlayGoldUp( )
	{
		anim.Play("gold_up", 0, 0);
	}

	public void PlayGoldDown( )
	{
		anim.Play("gold_down", 0, 0);
	}

	void ShowEffect(string _effectName, DeleGenericNoParam _dele = null)
	{
		// The effect is attached to the model transform, so it follows the piece's visual
		// position.
		Util.ShowSkillEffect(_effectName, modelTran, 60, _dele, false, false);
	}

	void OnComplete_Hit()
	{

	}

	void OnComplete_Heal()
	{

	}

	void OnComplete_GoldUp()
	{

	}

	void OnComplete_GoldDown()
	{

	}


	public void PlayLabel_Hit( int _value )
	{
		// Only one label shows a value at a time; both labels animate on Animator layer 3.
		lbHealthUp.text			= string.Empty;
		lbHealthDown.text		= _value.ToString();
		
		anim.Play("Horse_hp_label_down", 3, 0);
	}

	public void PlayLabel_Heal( int _value )
	{
		lbHealthUp.text			= _value.ToString();
		lbHealthDown.text		= string.Empty;
		
		anim.Play("Horse_hp_label_up", 3, 0);

	}

	public void Emotion_KoLose()
	{
		// The Emotion_ methods all play on layer 1 from the start.
		anim.Play( "Horse_emotion_ko_lose", 1, 0 );
	}

	public void Emotion_Joy()
	{
		anim.Play("Horse_emotion_joy", 1, 0);
	}

	public void Emotion_Fluster()
	{
		anim.Play("Horse_emotion_fluster", 1, 0);
	}

	public void Emotion_Sarcasm()
	{
		anim.Play("Horse_emotion_sarcasm", 1, 0);
	}

	public void Emotion_Disappointment()
	{
		anim.Play("Horse_emotion_disappointment", 1, 0);
	}

	public void Emotion_Win()
	{
		anim.Play("Horse_emotion_win", 1, 0);
	}

	public void Emotion_DecisionLose()
	{
		anim.Play("Horse_emotion_select", 1, 0);
	}

	public void Emotion_Select()
	{
		anim.Play("Horse_emotion_select", 1, 0);
	}
	public void Emotion_Select_Red()
	{
		anim.Play("Horse_emotion_select_idle_red", 1, 0);
	}
	public void Emotion_Idle()
	{
		anim.Play("Horse_emotion_idle", 1, 0);
	}

	public void StartTalk()
	{
		anim.Play("Horse_start_talk", 1, 0);
	}

	private IEnumerator RandomIdlePlayer()
	{
		// Every 2 to 3 seconds it checks whether the piece is idle. It fires idle1 or idle2 with
		// equal chance only when layers 0, 1, 2, 4 and 5 are all in their resting states. It then
		// waits another 3 to 7 seconds. When any of those layers is busy, continue skips the
		// longer wait and checks again sooner.
		while (true)
		{
			yield return Util.GetWaitForSeconds( Random.Range( 2f, 3f ) );

			if (state.IsNormal())
			{
				if ((anim.GetCurrentAnimatorStateInfo(0).IsName("idle") == true) &&
				   (anim.GetCurrentAnimatorStateInfo(1).IsName("Horse_emotion_idle") == true) &&
				   (anim.GetCurrentAnimatorStateInfo(2).IsName("skill_equip") == true) &&
				   (anim.GetCurrentAnimatorStateInfo(4).IsName("Horse_start_fall_idle") == true) &&
				   (anim.GetCurrentAnimatorStateInfo(5).IsName("Horse_finish_idle") == true))
				{
					if( Random.Range(0, 2) < 1 )
					{
						anim.SetTrigger("idle1");
					}
					else
					{
						anim.SetTrigger("idle2");
					}
				}
				else
				{
					continue;
				}
			}
			yield return Util.GetWaitForSeconds( Random.Range( 3f, 7f ) );
		}
	}


	public void Start_Idle()
	{
		// The Start_ methods drive the intro animations on layer 4.
		anim.Play("Horse_start_idle", 4, 0);
	}
	
	public void Start_Fall()
	{
		anim.Play("Horse_start_fall", 4, 0);
	}
	
	public void Start_Fall_Idle()
	{
		anim.Play("Horse_start_fall_idle", 4, 0);
	}
	
	public void Start_Scale()
	{
		anim.Play("Horse_start_scale", 4, 0);
	}

	public void WinnerHIde()
	{
		anim.Play("Horse_finish_disappaer", 0, 0);
	}

	public void WinnerHIde_Skip()
	{
		// A normalized time of 1 jumps straight to the end of the disappear clip.
		anim.Play("Horse_finish_disappaer", 0, 1);
	}

	public void FinshedBlow(int _cid)
	{
		// finishTran is mirrored when the piece sits left of the origin, so the finish animation
		// faces inward.
		if (tran.localPosition.x < 0 )
		{
			finishTran.localScale = new Vector3(-1, 1, 1);
		}
		else
		{
			finishTran.localScale = new Vector3(1, 1, 1);
		}


		// The clip name comes from _cid: 2 gives "Horse_finish_2_active" on layer 5.
		anim.Play(string.Format("Horse_finish_{0}_active", _cid), 5, 0 );

		SoundManager.Instance.PlayEffect_ID("EF_1088", false, false);
	}

	public void FinshedBlow_Skip(int _cid)
	{
		if (tran.localPosition.x < 0 )
		{
			finishTran.localScale = new Vector3(-1, 1, 1);
		}
		else
		{
			finishTran.localScale = new Vector3(1, 1, 1);
		}

		// Plays the resting end state of the same finish without the sound.
		anim.Play(string.Format("Horse_finish_{0}_active_idle", _cid), 5, 0 );
	}

	public void ShowMeTitle()
	{
		goMe.SetActive(true);
	}

	public void HideMeTitle()
	{
		goMe.SetActive(false);
	}
}
