/*
 * Drives a Spine skeleton with a looping or one-shot base animation on track 0 and short
 * animations on track 1, and can also play states on a child Animator. Awake caches the child
 * components. Start or InitAnim then set the base animation. The Complete handler that Start
 * subscribes puts the base animation back on track 0 whenever a non-zero track finishes, and fires
 * a one-shot callback. An optional coroutine plays "select" at random intervals.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;
using Spine;
using System;

public class AnimController : MonoBehaviour {
    [SpineAnimation]
    public string baseAnim;

    public bool baseLoop;

    public int sortOrder;

    private Animator animator;

    public SkeletonAnimation skeletonAnim;
    
    private MeshRenderer spine_renderer;

    private TrackEntry current_entry;

    public bool isRandomPlayer = false;

    /// <summary>
    /// Callback stored by the callback overload of PlayAnimation; it is cleared after it fires once
    /// in OnComplete.
    /// </summary>
    DeleGenericNoParam deleComplete = null;

    void Awake()
    {
        animator = GetComponentInChildren<Animator>();
        skeletonAnim = GetComponentInChildren<SkeletonAnimation>();
        spine_renderer = skeletonAnim.gameObject.GetComponent<MeshRenderer>();
    }

    void Start()
    {
        // A null or empty base animation leaves the skeleton untouched and the Complete handler
        // unsubscribed.
        if (baseAnim == null)
            return;

        if (baseAnim.Equals(""))
            return;

        current_entry = skeletonAnim.state.SetAnimation(0, baseAnim, baseLoop);
        skeletonAnim.state.Complete += OnComplete;

        if (isRandomPlayer)
        {
            // Stopping first keeps only one random loop running when InitAnim has already started
            // one.
            StopAllCoroutines();
            StartCoroutine("RandomPlayTest");
        }

        deleComplete = null;
    }

    void OnEnable()
    {
        // The renderer is cached in Awake, which Unity runs before OnEnable, so the stored order
        // can be applied here.
        spine_renderer.sortingOrder = sortOrder;
    }

    public void InitAnim(string _baseAnim, bool _baseLoop, int _sortOrder, bool _isRandomPlayer = false)
    {
        // Lets InitAnim run on an object whose Awake has not yet cached the components.
        if (null == skeletonAnim)
        {
            Awake();
        }

        baseAnim = _baseAnim;
        baseLoop = _baseLoop;
        sortOrder = _sortOrder;
        isRandomPlayer = _isRandomPlayer;
        current_entry = skeletonAnim.state.SetAnimation(0, baseAnim, baseLoop);
        spine_renderer.sortingOrder = sortOrder;

        if (isRandomPlayer)
        {
            StopAllCoroutines();
            StartCoroutine("RandomPlayTest");
        }
    }

    public void PlayAnimation(string _name, bool _isLoop = false)
    {
        if (null == skeletonAnim)
        {
            return;
        }

        // A name missing from the skeleton data is ignored rather than passed to SetAnimation.
        if (null == skeletonAnim.state.Data.SkeletonData.FindAnimation(_name))
        {
            return;
        }

        // Rewinds the entry being replaced before track 1 gets the new animation.
        current_entry.time = 0.0f;
        current_entry = skeletonAnim.state.SetAnimation(1, _name, _isLoop);
    }

    public void PlayAnimation(string _name, DeleGenericNoParam _deleComplete, bool _isLoop = false)
    {
        if (null == skeletonAnim)
        {
            return;
        }

        if (null == skeletonAnim.state.Data.SkeletonData.FindAnimation(_name))
        {
            return;
        }

        deleComplete = _deleComplete;
        current_entry = skeletonAnim.state.SetAnimation(1, _name, _isLoop);
    }

    /// <summary>
    /// Plays a state of the Animator in the children, whose state behaviours report to the page.
    /// </summary>
    public void Play(string _stateName, int _layer, float _normalizedTime)
    {
        animator.Play(_stateName, _layer, _normalizedTime);
    }

    void OnEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
    }
    void OnComplete(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        // Any non-zero track finishing restores the base animation on track 0 from its start.
        if(0 != trackIndex)
        {
            current_entry = skeletonAnim.state.SetAnimation(0, baseAnim, baseLoop);
            current_entry.time = 0.0f;
        }

        // The callback fires once per PlayAnimation call and is then cleared, so a later
        // completion does not repeat it.
        if(null != deleComplete && 0 != trackIndex)
        {
            deleComplete();
            deleComplete = null;
        }
    }
    void OnEnd(Spine.AnimationState state, int trackIndex)
    {
    }

    IEnumerator RandomPlayTest()
    {
        while (true)
        {
            // Waits 8 to 16 seconds (for example 11.3) before each "select" play, and loops until
            // the coroutine is stopped.
            float wait_time = UnityEngine.Random.Range(8.0f, 16.0f);
            yield return new WaitForSeconds(wait_time);
            PlayAnimation("select", false);
        }
    }
}
