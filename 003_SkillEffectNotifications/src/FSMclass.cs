using System.Collections.Generic;

/// <summary>
/// A small finite state machine: states by id, each with its own table of input to next state.
/// </summary>
public class FSMclass
{
    Dictionary<int, FSMstate> states = new Dictionary<int, FSMstate>();
    int currentState;

    public FSMclass(int _initialState)
    {
        currentState = _initialState;
    }

    public void AddState(FSMstate _state)
    {
        states[_state.GetID()] = _state;
    }

    public int GetCurrentState()
    {
        return currentState;
    }

    /// <summary>
    /// Follows the current state's transition for _input and returns the state reached. An input
    /// the current state has no transition for leaves it where it is.
    /// </summary>
    public int StateTransition(int _input)
    {
        FSMstate state;
        if (states.TryGetValue(currentState, out state))
        {
            currentState = state.GetOutput(_input, currentState);
        }

        return currentState;
    }
}
