/*
 * Describes a state machine read from XML: its ID, its first state and its list of states.
 * Initialize first indexes every state by ID, then resolves Extends chains, so a state's base is
 * resolved before the state copies the base's script into its own.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

[XmlRoot("StateScriptableObject")]
public class StateScriptableObjectDef
{
    [XmlAttribute("ID")]
    public string ID = "A";

    [XmlAttribute("FirstState")]
    public string FirstState = "0";

    [XmlIgnore]
    public Dictionary<string, StateScriptableObjectStateDef> ByID = new Dictionary<string, StateScriptableObjectStateDef>();

    public List<StateScriptableObjectStateDef> States { get; set; }

    public void Initialize()
    {
        foreach (StateScriptableObjectStateDef state in States)
            ByID[state.ID] = state;

        foreach (StateScriptableObjectStateDef state in States)
        {
            InheritState(state);
        }
    }

    private void InheritState(StateScriptableObjectStateDef state)
    {
        // Extended marks a state as already resolved, so a shared base is handled only once and
        // the recursion stops there.
        if (state.Extended)
            return;

        if (!string.IsNullOrEmpty(state.Extends))
        {
            // Throws KeyNotFoundException if Extends names a state that is not in this definition.
            StateScriptableObjectStateDef baseState = ByID[state.Extends];

            if (ByID != null)
            {
                InheritState(baseState);
                if (state.Script != null)
                {
                    state.Script.CopyFrom(baseState.Script);
                }
            }
        }
        state.Extended = true;
    }
}
