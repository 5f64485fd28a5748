/*
 * Shows or hides the marker's renderer. Enabling the object shows it at once, while DelayedMark
 * sets it after two seconds and hides a shown marker again fifteen seconds later.
 */
using UnityEngine;

public class SuspicionMarker : MonoBehaviour
{
    private System.Collections.IEnumerator WaitAndMark(bool enable)
    {
        yield return new WaitForSeconds(2f);
        GetComponent<Renderer>().enabled = enable;
        if (enable)
        {
            yield return new WaitForSeconds(15f);
            GetComponent<Renderer>().enabled = false;
        }
    }
    public void DelayedMark(bool enable)
    {
        StartCoroutine(WaitAndMark(enable));
    }
    // Use this for initialization
    void OnEnable()
    {
        GetComponent<Renderer>().enabled = true;
        Debug.Log(gameObject.name);
    }
}
