using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays each game-room notice as an actor: a GameObject named after the notice with the component
/// Actor_ + that name. lsActiveActor keeps the actors still playing.
/// </summary>
public class ActorManager : MonoBehaviour
{
    static ActorManager _instance;

    public static ActorManager Instance
    {
        get
        {
            if (!_instance)
            {
                _instance = FindObjectOfType(typeof(ActorManager)) as ActorManager;

                if (!_instance)
                {
                    GameObject obj = new GameObject();
                    obj.name = "ActorManager";
                    _instance = obj.AddComponent(typeof(ActorManager)) as ActorManager;
                }
            }

            return _instance;
        }
    }

    public List<GameObject> lsActiveActor = new List<GameObject>();

    public void PlayActor<T>(string _name, T _notice)
    {
        GameObject go = new GameObject(_name);
        go.transform.parent = transform;
        lsActiveActor.Add(go);

        Actor actor = go.AddComponent(System.Type.GetType("Actor_" + _name)) as Actor;
        actor.SetNotice<T>(_notice);
    }

    public bool IsActiveActor(string _name)
    {
        return lsActiveActor.Exists(p => p.name.Equals(_name));
    }

    /// <summary>
    /// Calls the named method on every playing actor that has it, e.g. UsingSkill_Warp on a
    /// waiting WarpAsk.
    /// </summary>
    public void SendMessageActor(string _message)
    {
        foreach (GameObject go in lsActiveActor.ToArray())
        {
            go.SendMessage(_message, SendMessageOptions.DontRequireReceiver);
        }
    }

    public void CompleteActor(GameObject _actor)
    {
        lsActiveActor.Remove(_actor);
        Destroy(_actor);
    }
}
