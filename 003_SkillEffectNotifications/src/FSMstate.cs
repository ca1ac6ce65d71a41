using System.Collections.Generic;

/// <summary>
/// One state of an FSMclass and the states its inputs lead to.
/// </summary>
public class FSMstate
{
    int id;
    Dictionary<int, int> transitions;

    public FSMstate(int _id, int _transitionCount)
    {
        id = _id;
        transitions = new Dictionary<int, int>(_transitionCount);
    }

    public int GetID()
    {
        return id;
    }

    public void AddTransition(int _outputState, int _input)
    {
        transitions[_input] = _outputState;
    }

    /// <summary>
    /// The state _input leads to, or _none when this state has no transition for it.
    /// </summary>
    public int GetOutput(int _input, int _none)
    {
        int output;
        return transitions.TryGetValue(_input, out output) ? output : _none;
    }
}
