/*
 * Handles an item that can be stolen. It registers with GameMgr, and one second after something
 * enters its trigger it is recorded as stolen. If every registered item is now stolen, the game
 * ends; otherwise suspicion is shown on the monks nearest the thief. Either way the item then
 * deactivates itself.
 */
using UnityEngine;
public class StealableObject : MonoBehaviour
{
    public bool stolen;
    // Use this for initialization
    void Start()
    {
        GameMgr.instance.registerStealable(this);
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        StartCoroutine(Steal(other));
    }
    System.Collections.IEnumerator Steal(Collider2D other)
    {
        yield return new WaitForSeconds(1);
        GameMgr.instance.stealObject(this);
        // The Count check matters because TrueForAll returns true on an empty list.
        if (GameMgr.instance.stealables.Count != 0 && GameMgr.instance.stealables.TrueForAll((value) => value.stolen == true))
        {
            GameMgr.instance.toWin("player1Win");
        }
        else
        {
            Monk[] monks = GameObject.Find("Temple").GetComponentsInChildren<Monk>();
            // Read after the one-second wait, so this is where the intruder stands at that moment.
            Vector3 stealPos = other.transform.position;
            System.Array.Sort(monks, (monk1, monk2) =>
            {
                float cmp = Vector3.Magnitude(monk1.transform.position - stealPos) - Vector3.Magnitude(monk2.transform.position - stealPos);
                if (cmp == 0)
                {
                    return 0;
                }
                return cmp < 0 ? -1 : 1;
            });
            SoundManager.PlaySfx(SoundManager.Sfx.sfx_error);
            // After sorting nearest first, the first culpritsPerTheft monks get a marker and all
            // the others are cleared.
            for (int i = 0; i < GameMgr.instance.culpritsPerTheft; i++)
            {
                monks[i].GetComponentInChildren<SuspicionMarker>().DelayedMark(true);
            }
            for (int i = GameMgr.instance.culpritsPerTheft; i < monks.Length; i++)
            {
                monks[i].GetComponentInChildren<SuspicionMarker>().DelayedMark(false);
            }
        }
        gameObject.SetActive(false);
    }
}
