/*
 * Switches a computer-controlled monk between its Ritual components. Each doAction method, reached
 * through GameMgr's broadcasts, enables the ritual whose type name matches and disables all the
 * others. The T and G keys trigger actions four and five directly.
 */
using UnityEngine;

public class NPC : MonoBehaviour
{

    private Ritual[] rituals;

    void Awake()
    {
        // Ritual components are gathered once in Awake, so components added later are left out.
        rituals = GetComponents<Ritual>();
    }

    void Update()
    {
        if(Input.GetKey(KeyCode.T))
        {
            doActionFour();
        }
        if (Input.GetKey(KeyCode.G))
        {
            doActionFive();
        }
    }

    void ActivateRitual(string ritualName)
    {
        // A disabled NPC ignores every action.
        if(enabled == true)
        {
            foreach (Ritual ritual in rituals)
            {
                // Compares exact type names, so a name with no matching component disables every
                // ritual.
                if (ritual.GetType().ToString() == ritualName)
                {
                    ritual.enabled = true;
                }
                else
                {
                    ritual.enabled = false;
                }
            }
        }

    }

    public void doActionOne()
    {
        ActivateRitual("SortingRitual");
    }

    public void doActionTwo()
    {
        ActivateRitual("MarchingRitual");
    }

    public void doActionThree()
    {
        ActivateRitual("WhirlingRitual");
    }

    public void doActionFour()
    {
       ActivateRitual("TorchRitual");
    }

    public void doActionFive()
    {
        ActivateRitual("GenuflexionRitual");
    }
}
