using UnityEngine;

public class StateMachine
{
    /// <summary>
    /// Starts with an empty state so the first SetState has something to exit.
    /// </summary>
    private State state = new State();

    public StateMachine() { }

    public void Update()
    {
        state.Update();
    }

    /// <summary>
    /// Only the old state's exit runs here; the new state's enter runs on its first Update.
    /// </summary>
    public void SetState(State value)
    {
        state.Exit(); // Deselecting state

        state = value; // State is now the new state
    }
}
