/*
 * Moves a character model across the map's tiles and plays its appear, move and disappear clips.
 * Awake builds the model from a prefab under the first child and hooks the position tween's finish
 * to Arrive. SetTilesTran must then load the tile list before SetDirectMoveTile or Move index into
 * it. Move and Remove_Ninja each store a callback, which runs once and is cleared when the
 * matching finish handler fires.
 */
using UnityEngine;
using System.Collections.Generic;

public class NinjaController : MonoBehaviour {

    TweenPosition moveTP;
    TweenPosition jumpTP;
    public List<Transform> listTilesTran = new List<Transform>();
    int nowTileIndex; //현재 닌자 위치 타일
    Transform tran;
    Transform modelTran;
    Transform ninTran;
    Animator anim;
    CompleteSubNotification CompleteRemove;
    CompleteSubNotification CompleteMove;
    /// <summary>
    /// Scale applied to tile world positions before they are used as this object's local position;
    /// read from GameGUIManager in Awake.
    /// </summary>
    float ratio = 1f;

    // Use this for initialization
    void Awake () {
        var _NinjaGO = ObjectLoader.Instance.MakeGO("UI/Crew_Skill_Horse");
        _NinjaGO.transform.parent = this.gameObject.transform.GetChild(0);
        _NinjaGO.transform.localPosition = Vector3.zero;
        _NinjaGO.transform.localScale = Vector3.one;
        anim = _NinjaGO.transform.GetChild(0).GetComponent<Animator>();

        tran = transform;
        modelTran = tran.GetChild(0);
        ninTran = Util.FindChildRecursive(_NinjaGO, "Crew_Horse_Skill").transform;
        moveTP = GetComponent<TweenPosition>();
        var dele = new EventDelegate(this, "Arrive");
        moveTP.onFinished.Add(dele);

        jumpTP = tran.GetChild(0).GetComponent<TweenPosition>();
        ratio = GameGUIManager.Instance.ratio;
    }

    //닌자의 타일 좌표 리스트를 받아옴
    public void SetTilesTran( float _offset, int _tileindex ) {
        // Clearing moving first stops the Arrive triggered by the snap below from replaying the
        // move clip.
        anim.SetBool("moving", false);
        listTilesTran.Clear();
        Transform _mapTran = GameGUIManager.Instance.map.transform;
        Transform _tileParentTran = Util.FindChildRecursive(_mapTran, "Tile");
        var _cnt = _tileParentTran.childCount;
        for (var i = 0; i < _cnt; i++)
        {
            listTilesTran.Add(_tileParentTran.GetChild(i));
        }
        SetDirectMoveTile(_tileindex);
    }

    //닌자를 해당 타일로 이동시킴 
    public void SetDirectMoveTile(int _tile) {
        tran.localScale = Vector3.one;
        nowTileIndex = _tile;
        // From and to are equal, so the tween finishes in place. Its finish still runs Arrive,
        // which plays the move sound and fires any pending move callback. _tile must lie within
        // the tile list.
        moveTP.from = listTilesTran[_tile].position * ratio;
        moveTP.to = listTilesTran[_tile].position * ratio;
        tran.localPosition = moveTP.to;
        moveTP.ResetToBeginning();
        jumpTP.ResetToBeginning();
        moveTP.PlayForward();
        jumpTP.PlayForward();
    }

    public void Show_Ninja() {
        anim.Play("skill_2035_appear", 0, 0f);
    }

    public void Remove_Ninja(CompleteSubNotification _dele) {
        CompleteRemove = _dele;
        anim.Play("skill_2035_disappear", 0, 0f);
    }

    void OnRemoveNinjaEnd() {
        GameGUIManager.Instance.ShowCaptainMe();
        GameGUIManager.Instance.ShowCaptainYou();
        if (CompleteRemove != null)
        {
            CompleteRemove();
            CompleteRemove = null;
        }
    }

    //닌자를 해당 타일로 이동시킴
    public void Move(int _tile, CompleteSubNotification _dele) {
        CompleteMove = _dele;
        moveTP.ResetToBeginning();
        jumpTP.ResetToBeginning();
        moveTP.from = listTilesTran[nowTileIndex].position * ratio;
        moveTP.to = listTilesTran[_tile].position * ratio;
        moveTP.PlayForward();
        jumpTP.PlayForward();
        // Updated when the move starts, so a second Move issued before arrival starts from the new
        // target tile, not from the model's current position.
        nowTileIndex = _tile;
        anim.SetBool("moving", true);
    }

    //닌자 이동완료
	void Arrive()
	{
        // A target with z of exactly zero faces the model forward; any other z turns it 180
        // degrees around Y.
        if (moveTP.to.z == 0)
        {
            ninTran.localRotation = Quaternion.Euler(new Vector3(0,0,0));
        }
        else {
            ninTran.localRotation = Quaternion.Euler(new Vector3(0, -180, 0));
        }
        if ( anim.GetBool("moving") == true )
            anim.Play("skill_2035_move", 0, 0f);

        SoundManager.Instance.PlayEffect_Move();
        if (CompleteMove != null)
        {
            CompleteMove();
            CompleteMove = null;
        }
	}
}
