/*
 * Turns mouse clicks on monks into accusations or suspicion marks. Each frame it reads the two
 * configured keys, casts a ray at the cursor's world position and acts only when the hit collider
 * is tagged "Monk". An accusation needs the bar to be over the accusation threshold, except for
 * the very first one. Accusing the monk whose PC is enabled freezes it, hides every other monk and
 * ends the game with "player2Win"; any other monk is removed and a penalty is applied. Suspicion
 * enables the monk's SuspicionMarker and notifies the bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class Accusation : MonoBehaviour {
    public string monkInnocent;
    public KeyCode accusationInput = KeyCode.Mouse0;
    public KeyCode suspicionInput = KeyCode.Mouse1;
    /// <summary>
    /// Lets the first accusation skip the CanAccuse threshold check; it is cleared as soon as any
    /// accusation goes through.
    /// </summary>
    bool firstAccusation = true;


	private void Update()
	{
        bool clickAccusation = Input.GetKeyDown(accusationInput);
        bool clickSuspicion = Input.GetKeyDown(suspicionInput);
        if (clickAccusation || clickSuspicion) {

			// A zero direction makes the 2D raycast a point test at the cursor's position.
			RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition),Vector2.zero);
			if (hit.collider != null && hit.collider.tag == "Monk") {
                if (clickAccusation)
                {
                    if(GameMgr.instance.CanAccuse() || firstAccusation)
                    {
                        firstAccusation = false;
                        PC pc = hit.collider.gameObject.GetComponent<PC>();
                        // Collects the Monk components under the object named "Temple", so every
                        // monk but the culprit can be hidden.
                        Monk[] all = GameObject.Find("Temple").GetComponentsInChildren<Monk>();
                        // An enabled PC marks the player-controlled monk, so a hit on it is a
                        // correct accusation.
                        if (pc.enabled == true)
                        {
                            for (int i = 0; i < all.Length; i++)
                            {
                                if (all[i].gameObject != pc.gameObject)
                                {
                                    // Every other monk is deactivated, which leaves only the
                                    // culprit on screen.
                                    all[i].gameObject.SetActive(false);
                                }
                                else
                                {

                                    // Stops the culprit's walking, then disables its Monk, the
                                    // four listed rituals and its PC, so nothing moves it
                                    // afterwards.
                                    all[i].Stop();
                                    all[i].enabled = false;
                                    all[i].gameObject.GetComponent<WhirlingRitual>().enabled = false;
                                    all[i].gameObject.GetComponent<MarchingRitual>().enabled = false;
                                    all[i].gameObject.GetComponent<GenuflexionRitual>().enabled = false;
                                    all[i].gameObject.GetComponent<SortingRitual>().enabled = false;
                                    pc.enabled = false;
                                }
                            }

                            GameMgr.instance.toWin("player2Win");
                        }
                        else
                        {
                            // Stops any older message coroutine started here, so an earlier
                            // three-second timer cannot hide the new message early.
                            StopAllCoroutines();
                            StartCoroutine(GameMgr.instance.setTemporaryMessage(monkInnocent));
                            SoundManager.PlaySfx(SoundManager.Sfx.sfx_error);
                            GameMgr.instance.WrongAccusation();
                            // The wrongly accused monk is taken out of play.
                            hit.collider.gameObject.SetActive(false);
                        }
                        // Returns only when the accusation went through. If the threshold blocked
                        // it, control falls through and a held suspicion key still marks the monk.
                        return;
                    }
                }

                if (clickSuspicion)
                {
                    // The true argument also finds a marker whose object is inactive.
                    SuspicionMarker marker = hit.collider.gameObject.GetComponentInChildren<SuspicionMarker>(true);
                    marker.enabled = true;
                    GameMgr.instance.Suspect();
                }
			}
		}

	}

}
