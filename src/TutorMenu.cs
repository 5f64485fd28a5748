/*
 * Pages through a tutorial where every direct child is one page. Start hides all the pages but the
 * first, and nextPage hides the current page and shows the next one.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

public class TutorMenu : MonoBehaviour
{

    private List<GameObject> pages = new List<GameObject>();

    private int currPage;

    // Use this for initialization
    void Start()
    {
        foreach (Transform child in transform)
        {
            pages.Add(child.gameObject);
            child.gameObject.SetActive(false);
        }
        pages[currPage].SetActive(true);
    }

    public void nextPage()
    {
        pages[currPage].SetActive(false);
        currPage++;
        pages[currPage].SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
