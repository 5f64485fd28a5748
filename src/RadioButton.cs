/*
 * Cooldown for the radio button block. A press disables every radio and prayer button. After ten
 * seconds, every radio button except the pressed one becomes usable again. Prayer buttons come
 * back once CanClickIcons is true, polled every 0.1 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//to be attached to radio buttons block
public class RadioButton : MonoBehaviour {

    Button[] radioButtons;
    Button[] prayerButtons;

    // Use this for initialization
    void Start () {
        radioButtons = GetComponentsInChildren<Button>();
        // Needs an object named "NormalButton" to exist when Start runs.
        prayerButtons = GameObject.Find("NormalButton").GetComponentsInChildren<Button>();
        enabled = false;
    }

    public void radioButtonLogic(Button sender)
    {
        sender.interactable = false;
        for (int i=0; i< radioButtons.Length; i++)
        {
            if(radioButtons[i] != sender)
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
        yield return new WaitForSeconds(10);
        for (int i = 0; i < radioButtons.Length; i++)
        {
            // The pressed button stays locked until a later press of another radio button
            // re-enables it.
            if (radioButtons[i] != sender)
                radioButtons[i].interactable = true;
        }

        while (!GameMgr.instance.CanClickIcons())
        {
            yield return new WaitForSeconds(0.1f);
        }

        for (int i = 0; i < prayerButtons.Length; i++)
        {
            prayerButtons[i].interactable = true;
        }
    }
}
