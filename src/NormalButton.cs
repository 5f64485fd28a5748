/*
 * Cooldown for the prayer buttons. A press disables both the radio block's buttons and the prayer
 * buttons and re-enables the radio buttons after two seconds. It then polls every 0.1 seconds
 * until GameMgr.CanClickIcons is true before re-enabling the prayer buttons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//to be attached to normal buttons
public class NormalButton : MonoBehaviour {

    Button[] radioButtons;
    Button[] prayerButtons;

    // Use this for initialization
    void Start () {
        prayerButtons = GetComponentsInChildren<Button>();
        // Needs an object named "RadioButton" to exist when Start runs.
        radioButtons = GameObject.Find("RadioButton").GetComponentsInChildren<Button>();
        enabled = false;
    }

    public void radioButtonLogic(Button sender)
    {
        for (int i = 0; i < radioButtons.Length; i++)
        {
            radioButtons[i].interactable = false;
        }
        for (int i = 0; i < prayerButtons.Length; i++)
        {
            prayerButtons[i].interactable = false;
        }
        StartCoroutine(ReactivateButtons(sender));
    }

    IEnumerator ReactivateButtons(Button sender)
    {
        yield return new WaitForSeconds(2);
        for (int i = 0; i < radioButtons.Length; i++)
        {
            radioButtons[i].interactable = true;
        }

        // Polls instead of waiting once, because the bar can stay below the minimum threshold for
        // an unknown time.
        while(!GameMgr.instance.CanClickIcons())
        {
            yield return new WaitForSeconds(0.1f);
        }

        for (int i = 0; i < prayerButtons.Length; i++)
        {
            prayerButtons[i].interactable = true;
        }
    }
}
