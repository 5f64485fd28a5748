/*
 * Drives the blood bar, a UI Image whose fillAmount runs from 0 to 1. Each action, suspicion or
 * wrong accusation adds a one-off increase to targetLevel and replaces the per-frame inertia,
 * which Update adds every frame. RefreshBar lets fillAmount climb toward the target by
 * barIncreaseSpeed per frame but drops straight to a lower target. A full bar calls GameMgr's win
 * with "complete". The threshold checks read fillAmount.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderManager : MonoBehaviour
{
    public float barIncreaseSpeed;
    public float startLevel;

    [Header("Sorting Ritual Parameters")]
    public float barIncreaseForSorting;
    public float barInertiaForSorting;
    [Header("Marching Ritual Parameters")]
    public float barIncreaseForMarching;
    public float barInertiaForMarching;
    [Header("Whirling Ritual Parameters")]
    public float barIncreaseForWhirling;
    public float barInertiaForWhirling;
    [Header("Genuflexion Ritual Parameters")]
    public float barIncreaseForGenuflexion;
    public float barInertiaForGenuflexion;
    [Header("Torch Ritual Parameters")]
    public float barIncreaseForTorch;
    public float barInertiaForTorch;
    [Header("Suspicion Parameters")]
    public float barIncreaseForSuspect;
    public float barInertiaForSuspect;
    [Header("Wrong Accusation Parameters")]
    public float barIncreaseForWrongAccusation;
    public float barInertiaForWrongAccusation;

    private Image bloodBar;
    private float targetLevel;   //between 0 and 100
    private float inertia;

    // Use this for initialization
    void Start()
    {
        targetLevel = startLevel;
        inertia = 0;
    }

    /// <summary>
    /// Finds the "Blood Bar" object lazily and retries on each call until it exists. On the first
    /// find, fillAmount is set to startLevel.
    /// </summary>
    private Image GetBloodBar()
    {
        if (bloodBar == null)
        {
            GameObject o = GameObject.Find("Blood Bar");
            if (o != null)
            {
                bloodBar = o.GetComponent<Image>();
                if (bloodBar != null)
                {
                    bloodBar.fillAmount = startLevel;
                }
            }
        }
        return bloodBar;
    }

    // Update is called once per frame
    void Update()
    {
        targetLevel += inertia;
        if (targetLevel < 0)
        {
            // Negative inertia can pull the target below zero; it is reset to 0.001 instead.
            targetLevel = 0.001f;
        }

        RefreshBar();
    }

    public void doActionOne()
    {
        Set(barIncreaseForSorting, barInertiaForSorting);
    }

    public void doActionTwo()
    {
        Set(barIncreaseForMarching, barInertiaForMarching);
    }

    public void doActionThree()
    {
        Set(barIncreaseForWhirling, barInertiaForWhirling);
    }

    public void doActionFour()
    {
        Set(barIncreaseForGenuflexion, barInertiaForGenuflexion);
    }

    public void doActionFive()
    {
        Set(barIncreaseForTorch, barInertiaForTorch);
    }

    public void Suspect()
    {
        Set(barIncreaseForSuspect, barInertiaForSuspect);
    }

    public void AccuseInnocent()
    {
        Set(barIncreaseForWrongAccusation, barInertiaForWrongAccusation);
    }

    private void Set(float increase, float inertia)
    {
        // Inertia is replaced, not added. Example: inertia 0.001 followed by Suspect with -0.0005
        // leaves -0.0005 per frame.
        this.inertia = inertia;
        targetLevel += increase;
    }

    void RefreshBar()
    {
        if (GetBloodBar() != null)
        {
            // Rising moves one fixed step per frame and can overshoot. Example: target 0.5, fill
            // 0.48 and speed 0.05 give 0.53, and the next frame sets it back to 0.5.
            if (targetLevel > bloodBar.fillAmount)
            {
                GetBloodBar().fillAmount += barIncreaseSpeed;
            }
            else
            {
                GetBloodBar().fillAmount = targetLevel;
            }

            // A full bar ends the game with the "complete" ending.
            if (GetBloodBar().fillAmount >= 1.0f)
            {
                GameMgr.instance.toWin("complete");
            }
        }
    }

    internal bool IsOverMinThreshold()
    {
        // Icons become clickable once the bar is above 5 percent.
        if (GetBloodBar() != null)
            return GetBloodBar().fillAmount > 0.05f;

        return false;
    }

    internal bool IsOverAccusationThreshold()
    {
        // The accusation threshold equals the size of the wrong-accusation change. With
        // barIncreaseForWrongAccusation at -0.2, accusing needs a fill above 0.2.
        if (GetBloodBar() != null)
            return GetBloodBar().fillAmount > System.Math.Abs(barIncreaseForWrongAccusation);

        return false;
    }
}
