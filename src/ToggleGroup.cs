/*
 * Keeps SightToggles keyed by Id. When one activates, the group deactivates all the others,
 * records CurrentId and raises onToggledEvent. Toggles register themselves, and the one matching
 * DefaultToggleId is activated as it registers.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class ToggleGroup : MonoBehaviour
{
    public string CurrentId { get; private set; }

    public event Action<string> onToggledEvent = id => { };

    public string DefaultToggleId = string.Empty;

    private Dictionary<string, SightToggle> knownToggles = new Dictionary<string, SightToggle>();

    public void RegisterToggle(SightToggle st)
    {
        if (knownToggles.ContainsKey(st.Id))
        {
            Debug.LogError(
                "Every Toggle in ToggleGroup MUST have unique id! Ignoring duplicate id: " + st.Id);
        }
        else {
            knownToggles[st.Id] = st;
            // Subscribing before activating the default means that activation already reaches
            // onSwitchToggled, which deactivates the rest and raises the group event.
            st.onToggledEvent += onSwitchToggled;

            // An empty DefaultToggleId matches no toggle.
            if (!string.IsNullOrEmpty(DefaultToggleId) && string.Equals(st.Id, DefaultToggleId))
            {
                st.Active = true;
                CurrentId = st.Id;
            }
        }
    }

    public void SetDefault()
    {
        foreach (var kvp in knownToggles)
        {
            if (!string.IsNullOrEmpty(DefaultToggleId) && string.Equals(kvp.Key, DefaultToggleId))
            {
                kvp.Value.Active = true;
                CurrentId = kvp.Key;
            }
            else
            {
                kvp.Value.Active = false;
            }
        }
    }

    protected virtual void onSwitchToggled(string id)
    {
        // Re-activating the current toggle does nothing, and deactivating the others raises no
        // toggle event, since only activation does.
        if (CurrentId != id)
        {
            foreach (var key in knownToggles.Keys)
            {
                if (key != id)
                {
                    knownToggles[key].Active = false;
                }
            }

            CurrentId = id;
            onToggledEvent(CurrentId);
        }
    }

    void OnDestroy()
    {
        foreach (var key in knownToggles.Keys)
        {
            knownToggles[key].onToggledEvent -= onSwitchToggled;
        }
    }
}
