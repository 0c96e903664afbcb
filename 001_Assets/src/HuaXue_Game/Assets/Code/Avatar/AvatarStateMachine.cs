using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Runs the actions (IAction) of an avatar as the states of a machine. The subclasses register the actions
/// (InitActions) and the event transitions between them (InitEventMatrix); every frame the first satisfied
/// event of the current state picks the next state, then the current action is updated.
/// </summary>
public abstract class AvatarStateMachine : MonoBehaviour
{
    [HideInInspector]
    public Avatar avatar;

    // actions by state, and the states in the order they were registered (the first one is the starting state)
    private Dictionary<ActionCode, IAction> actions = new Dictionary<ActionCode, IAction>();
    private List<ActionCode> actionOrder = new List<ActionCode>();

    // event transitions of each state, in the order they were added
    private Dictionary<ActionCode, List<KeyValuePair<IEvent, ActionCode>>> transitions = new Dictionary<ActionCode, List<KeyValuePair<IEvent, ActionCode>>>();

    // event transitions taken from any state but the excepted ones
    private List<KeyValuePair<IEvent, ActionCode>> globalTransitions = new List<KeyValuePair<IEvent, ActionCode>>();
    private List<ActionCode[]> globalExceptions = new List<ActionCode[]>();

    private IAction currentAction = null;
    private ActionCode currentState;
    private ActionCode prevState;
    private ActionCode nextState;
    private float currentActionTime = 0f;

    protected abstract void InitActions();
    protected abstract void InitEventMatrix();

    #region Init
    public void InitStateMachine()
    {
        if (avatar == null)
        {
            avatar = GetComponent<Avatar>();
        }

        actions.Clear();
        actionOrder.Clear();
        transitions.Clear();
        globalTransitions.Clear();
        globalExceptions.Clear();
        currentAction = null;
        currentActionTime = 0f;

        InitActions();
        InitEventMatrix();

        if (actionOrder.Count > 0)
        {
            currentState = prevState = nextState = actionOrder[0];
            SwitchTo(actionOrder[0]);
        }
    }

    protected void AddAction(IAction action)
    {
        ActionCode code = action.GetState();
        if (actions.ContainsKey(code))
        {
            Debug.LogError(GetType().Name + ": two actions for the state " + code + ", " + action.GetType().Name + " ignored");
            return;
        }

        actions.Add(code, action);
        actionOrder.Add(code);
    }

    protected void AddEventTransition(ActionCode from, ActionCode to, IEvent evn)
    {
        evn.SetStateMachineRef(this);

        List<KeyValuePair<IEvent, ActionCode>> list;
        if (!transitions.TryGetValue(from, out list))
        {
            list = new List<KeyValuePair<IEvent, ActionCode>>();
            transitions.Add(from, list);
        }
        list.Add(new KeyValuePair<IEvent, ActionCode>(evn, to));
    }

    protected void AddEventTransitionFromAllStates(ActionCode to, IEvent evn, ActionCode[] exceptions)
    {
        evn.SetStateMachineRef(this);

        globalTransitions.Add(new KeyValuePair<IEvent, ActionCode>(evn, to));
        globalExceptions.Add(exceptions != null ? exceptions : new ActionCode[0]);
    }

    /// <summary>
    /// From every living state, into the death states this machine has (each on the event that kills that way),
    /// and into VersusFinished when the avatar's race is over.
    /// </summary>
    protected void AddDeadTransitions()
    {
        List<ActionCode> deadStates = new List<ActionCode>();
        for (int i = 0; i < actionOrder.Count; i++)
        {
            if (actionOrder[i] >= ActionCode.DEAD_MIN)
            {
                deadStates.Add(actionOrder[i]);
            }
        }

        if (actions.ContainsKey(ActionCode.DeadByFall))
        {
            AddEventTransitionFromAllStates(ActionCode.DeadByFall, new EvnDeadFall(), deadStates.ToArray());
        }
        else if (actions.ContainsKey(ActionCode.Dead))
        {
            AddEventTransitionFromAllStates(ActionCode.Dead, new EvnDeadFall(), deadStates.ToArray());
        }

        if (actions.ContainsKey(ActionCode.PlayerDeadByLava))
        {
            AddEventTransitionFromAllStates(ActionCode.PlayerDeadByLava, new EvnTouchLava(), deadStates.ToArray());
        }

        if (actions.ContainsKey(ActionCode.DeadByAcid))
        {
            AddEventTransitionFromAllStates(ActionCode.DeadByAcid, new EvnTouchAcid(), deadStates.ToArray());
        }

        if (actions.ContainsKey(ActionCode.VersusFinished))
        {
            deadStates.Add(ActionCode.VersusFinished);
            AddEventTransitionFromAllStates(ActionCode.VersusFinished, new EvnVersusEnd(), deadStates.ToArray());
        }
    }
    #endregion

    #region Update
    public void UpdateStateMachine()
    {
        if (currentAction == null)
        {
            return;
        }

        float dt = Time.deltaTime;

        ActionCode to;
        if (FindTransition(out to))
        {
            SwitchTo(to);
        }

        currentActionTime += dt;
        currentAction.Update(dt);
    }

    // the first satisfied transition (those from all states first, then the current state's own, each in the order added)
    // whose target action exists, can be entered and is another state (a transition into the state the avatar is in,
    // as when two names of one state are used, is never taken)
    private bool FindTransition(out ActionCode to)
    {
        for (int i = 0; i < globalTransitions.Count; i++)
        {
            to = globalTransitions[i].Value;
            if (to == currentState || IsException(globalExceptions[i], currentState))
            {
                continue;
            }

            if (CanSwitchTo(to) && globalTransitions[i].Key.Check())
            {
                return true;
            }
        }

        List<KeyValuePair<IEvent, ActionCode>> list;
        if (transitions.TryGetValue(currentState, out list))
        {
            for (int i = 0; i < list.Count; i++)
            {
                to = list[i].Value;
                if (to != currentState && CanSwitchTo(to) && list[i].Key.Check())
                {
                    return true;
                }
            }
        }

        to = currentState;
        return false;
    }

    private static bool IsException(ActionCode[] exceptions, ActionCode state)
    {
        for (int i = 0; i < exceptions.Length; i++)
        {
            if (exceptions[i] == state)
            {
                return true;
            }
        }
        return false;
    }

    private bool CanSwitchTo(ActionCode state)
    {
        IAction action;
        return actions.TryGetValue(state, out action) && action.CanGetIn();
    }
    #endregion

    #region Switch
    /// <summary>
    /// Leaves the current action (GetOut) and enters the action of the state (GetIn). An instant action does its work
    /// in GetIn and is left at once, through its first satisfied event or else back to the state it was entered from.
    /// </summary>
    public void SwitchTo(ActionCode state)
    {
        if (!CanSwitchTo(state))
        {
            if (!actions.ContainsKey(state))
            {
                Debug.LogWarning(GetType().Name + ": no action for the state " + state);
            }
            return;
        }

        bool hadAction = currentAction != null;
        ActionCode origin = currentState;

        Enter(state);

        // at most one hop per registered action, so that a ring of instant actions can't hang the game
        for (int hops = 0; currentAction.IsInstantAction() && hops < actionOrder.Count; hops++)
        {
            ActionCode to;
            if (FindTransition(out to))
            {
                Enter(to);
            }
            else
            {
                if (hadAction && origin != currentState && CanSwitchTo(origin))
                {
                    Enter(origin);
                }
                break;
            }
        }
    }

    private void Enter(ActionCode state)
    {
        IAction action = actions[state];

        nextState = state;
        if (currentAction != null)
        {
            currentAction.GetOut();
            prevState = currentState;
        }
        else
        {
            prevState = state;
        }

        currentState = state;
        currentAction = action;
        currentActionTime = 0f;

        action.GetIn();
    }
    #endregion

    #region Queries
    public ActionCode GetCurrentState()
    {
        return currentState;
    }

    public float GetCurrentActionTime()
    {
        return currentActionTime;
    }

    // the state being entered (valid inside GetOut)
    public ActionCode GetNextActionState()
    {
        return nextState;
    }

    // the state that was left (valid inside GetIn)
    public ActionCode GetPrevActionState()
    {
        return prevState;
    }
    #endregion
}
