using UnityEngine;

/// <summary>
/// Abstract subsection of the PauseMenu.
/// Holds a GameObject as target for the Cursor,
/// an array holding its adjacent PauseMenuStates
/// and the type of the state.
/// </summary>
public class PauseMenuState
{
    /// <summary>
    /// Target of the cursor within the pauseMenuState
    /// </summary>
    private GameObject target;

    /// <summary>
    /// Collapsed array of PauseMenuStates, that the current pausemenustate directly borders
    /// </summary>
    private PauseMenuState[] directionStates;

    private Statetype statetype;

    public enum Statetype
    {
        PAUSEMENU,
        INVENTORYVIEW,
        DIARYVIEW
    }

    /// <summary>
    /// The array is kept by reference, not copied, so later changes the caller makes to it show
    /// here.
    /// </summary>
    public PauseMenuState(GameObject targetObject, PauseMenuState[] directionStates, Statetype statetype)
    {
        this.directionStates = directionStates;
        this.target = targetObject;
        this.statetype = statetype;
    }

    public GameObject Target
    {
        get { return target; }
        set { target = value; }
    }

    public PauseMenuState[] DirectionStates
    {
        get { return directionStates; }
        set { directionStates = value; }
    }

    public override string ToString()
    {
        // Needs a target; a null target makes this throw.
        return target.name;
    }
}
