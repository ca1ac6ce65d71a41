/*
 * Routes board-game UI actions to the turn-state singletons that talk to the game server. Actions
 * only legal on the local player's turn go straight to the my-turn state. Combat dice rolls and
 * toll acknowledgements are sent to either the my-turn or the other-turn state, depending on whose
 * turn it is or who paid. Two cheat dice values, once both are set, replace the normal movement
 * roll.
 */
using UnityEngine;
using DLL_Common.Enums;

/// <summary>
/// Pairs a ship's sid with a seq value for a ship skill used at once through
/// Request_UsingShipSkillAtOnce.
/// </summary>
public class ShipTarget {
    public long sid;
    public int seq;
}

public class ModeWebSocket : MonoBehaviour {
    /// <summary>
    /// Both start at 0, so rolls stay normal until SetCheatDice1 and SetCheatDice2 have each stored
    /// a positive value.
    /// </summary>
    int cheatDice1;
    int cheatDice2;


    void OnClickRollDiceMy( int _gagebar ) {
        // Both values must be positive: with 4 and 0 the normal RollMovingDice path runs and the
        // gauge value alone is sent.
        if( cheatDice1 > 0 && cheatDice2 > 0 ) {
            WebSocketGameStateTurnMy.Instance.RollMovingDiceCheat( _gagebar, cheatDice1, cheatDice2 );
        }
        else {
            WebSocketGameStateTurnMy.Instance.RollMovingDice( _gagebar );
        }
    }

    void OnClickFreeMoveDestTile( int _destTile ) {
        WebSocketGameStateTurnMy.Instance.Reply_WarpAsk( _destTile );
    }

    void Reply_FortressBuildAsk( bool _buy ) {
        WebSocketGameStateTurnMy.Instance.Reply_FortressBuildAsk( _buy );
    }

    void Reply_RollCombatDiceForCaptainCombat( int _gagebar ) {
        // The same dice reply goes to a different state object on the opponent's turn, because
        // both players roll in a captain combat.
        if( MonoSingleton<WebSocketGameManager>.instance.IsMyTurn() ) {
            WebSocketGameStateTurnMy.Instance.Reply_RollCombatDiceForCaptainCombat( _gagebar );
        }
        else {
            WebSocketGameStateTurnOther.Instance.Reply_RollCombatDiceForCaptainCombat( _gagebar );
        }
    }

    void Reply_SiegeWarAsk( bool _battle ) {
        WebSocketGameStateTurnMy.Instance.Reply_SiegeWarAsk( _battle );
    }

    void Reply_RollCombatDiceForSiegeWar( int _gagebar ) {
        if( MonoSingleton<WebSocketGameManager>.instance.IsMyTurn() ) {
            WebSocketGameStateTurnMy.Instance.Reply_RollCombatDiceForSiegeWar( _gagebar );
        }
        else {
            WebSocketGameStateTurnOther.Instance.Reply_RollCombatDiceForSiegeWar( _gagebar );
        }
    }

    void OnCompletePayToll( DLL_Common.Protocol.GameRoom.Notice_ReplySiegeWarAsk_PayToll _notice ) {
        // The ack is routed by comparing the toll giver's uid with the signed-in account's uid
        // from MyUserData.srvData, not by whose turn it is.
        if( _notice.giver.uid == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid ) {
            WebSocketGameStateTurnMy.Instance.Ack_Notice_ReplySiegeWarAsk_PayToll( _notice );
        }
        else {
            WebSocketGameStateTurnOther.Instance.Ack_Notice_ReplySiegeWarAsk_PayToll( _notice );
        }
    }

    void Reply_RollCombatDiceForBossCombat( int _gagebar ) {
        // Unlike the captain and siege rolls, there is no other-turn branch, so this reply is
        // dropped when it is not the local player's turn.
        if( MonoSingleton<WebSocketGameManager>.instance.IsMyTurn() ) {
            WebSocketGameStateTurnMy.Instance.Reply_RollCombatDiceForBossCombat( _gagebar );
        }
    }

    void Request_UsingSkill_Captain( long _sid ) {
        // The captain, ship and crew handlers differ only in the RewardType passed with the same
        // card sid.
        WebSocketGameStateTurnMy.Instance.Request_UsingSkill( RewardType.CARD_CAPTAIN, _sid );
    }

    void Request_UsingSkill_Ship( long _sid ) {
        WebSocketGameStateTurnMy.Instance.Request_UsingSkill( RewardType.CARD_SHIP, _sid );
    }

    void Request_UsingSkill_ShipTraget( ShipTarget _target ) {
        // Ship skills with a target take the sid and seq from ShipTarget and use a separate
        // request.
        WebSocketGameStateTurnMy.Instance.Request_UsingShipSkillAtOnce( _target.sid, _target.seq );
    }

    void Request_UsingSkill_Crew( long _sid ) {
        WebSocketGameStateTurnMy.Instance.Request_UsingSkill( RewardType.CARD_CREW, _sid );
    }

    void SetCheatDice1( int _value ) {
        // The value is stored for the next roll and mirrored to the GUI so the chosen cheat is
        // visible.
        cheatDice1 = _value;
        GameGUIManager.Instance.DispalyCheat1( _value );
    }

    void SetCheatDice2( int _value ) {
        cheatDice2 = _value;
        GameGUIManager.Instance.DispalyCheat2( _value );
    }
}
