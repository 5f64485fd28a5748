/*
 * Central game controller, reached through the static instance. A five-state machine shows one
 * menu at a time (main, credits, game, win, tutorial) and sets the music phase, while the to...
 * methods switch states and show or hide the temple. The send... methods play a sound and
 * broadcast an action name, first to the bar manager and, after actionDelay seconds, to the
 * temple's objects. The quadrant helpers map the four colours onto four quadrant centres through
 * colArray, which action one reshuffles. Threshold checks and penalties are forwarded to the
 * SliderManager on barManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameMgr : MonoBehaviour
{
    #region attributes

    public GameObject mainMenu;
    public GameObject creditMenu;
    public GameObject inGameMenu;
    public GameObject temple;
    public GameObject barManager;
    public GameObject winMenu;
    public GameObject messageText;
    public GameObject background;
    public GameObject tutorialMenu;

    [Header("Game Parameters")]
    public float actionDelay;
    public Color[] colors;

    private FiniteStateMachine<GameMgr> m_Fsm;
    private Dictionary<string, FSMState<GameMgr>> m_States;
    public List<StealableObject> stealables = new List<StealableObject>();
    public int culpritsPerTheft = 7;

    [HideInInspector]
    public int[] colArray = { 0, 1, 2, 3 };

    [HideInInspector]
    public Vector3[] quadrantsCenters = new Vector3[4];

    public float maxHeight;
    public float maxWidth;

    public static GameMgr instance = null;
    #endregion

    void Awake()
    {
        // Only the first GameMgr sets instance. A later one still builds its own state machine but
        // cannot be reached through instance.
        if (instance == null)
        {
            instance = this;
        }
        //standard init for FSM
        m_States = new Dictionary<string, FSMState<GameMgr>>()
        {
            { "main", new IdleState() },
            { "credits", new CreditsState() },
            { "game", new GameState() },
            { "win", new WinState() },
            {"tuto", new TutorialState() }
        };

        m_Fsm = new FiniteStateMachine<GameMgr>();
        // configure enters the "main" state at once, so the main menu and the intro phase are set
        // during Awake.
        m_Fsm.configure(this, m_States["main"]);

        init();
    }

    private void init()
    {
        //center positions
        float centerX = maxWidth / 4f;
        // Example: maxWidth 16 and maxHeight 8 give centres at (±4, ±2), the middle of each
        // quarter of a -8..8 by -4..4 area.
        float centerY = maxHeight / 4f;
        // Index 0 is top-right, 1 top-left, 2 bottom-right and 3 bottom-left.
        quadrantsCenters[0] = new Vector3(centerX, centerY, 0);
        quadrantsCenters[1] = new Vector3(-centerX, centerY, 0);
        quadrantsCenters[2] = new Vector3(centerX, -centerY, 0);
        quadrantsCenters[3] = new Vector3(-centerX, -centerY, 0);
    }

    public void toCredit()
    {
        m_Fsm.changeState(m_States["credits"]);
        temple.SetActive(false);
    }


    public void toMainMenu()
    {
        m_Fsm.changeState(m_States["main"]);
        temple.SetActive(false);
    }

    public void toGame()
    {
        m_Fsm.changeState(m_States["game"]);
        temple.SetActive(true);
    }

    public void toWin(string message)
    {
        // The message selects both the ending sounds here and the winMenu child shown below. An
        // unknown string still enters the win state but activates no child.
        if (message == "player2Win")
        {
            SoundManager.PlaySfx(SoundManager.Sfx.sfx_accusa_officiante);
            SoundManager.ChangePhase(SoundManager.Phase.EndingSectWins);
        }
        else if (message == "complete")
        {
            SoundManager.PlaySfx(SoundManager.Sfx.sfx_compimento_rito);
            SoundManager.PlaySfx(SoundManager.Sfx.sfx_demone);
            SoundManager.ChangePhase(SoundManager.Phase.EndingSectWins);
        }
        else if (message == "player1Win")
        {
            SoundManager.PlaySfx(SoundManager.Sfx.sfx_accusa_officiante);
            SoundManager.ChangePhase(SoundManager.Phase.EndingInfiltratorWins);
        }



        // Entering the win state activates winMenu itself; the child activated next decides which
        // ending appears.
        m_Fsm.changeState(m_States["win"]);
        if (message.Equals("complete"))
        {
            // For "complete", the first child of this GameMgr's own object is also activated.
            gameObject.transform.GetChild(0).gameObject.SetActive(true);
            winMenu.transform.GetChild(0).gameObject.SetActive(true);
        }
        if (message.Equals("player2Win"))
        {
            winMenu.transform.GetChild(1).gameObject.SetActive(true);
        }
        if (message.Equals("player1Win"))
        {
            winMenu.transform.GetChild(2).gameObject.SetActive(true);
        }
    }

    public void toTuto()
    {
        m_Fsm.changeState(m_States["tuto"]);
    }

    public void sendActionOne()
    {
        // Colours are reshuffled before the broadcast, so quadrant lookups made after it use the
        // new layout.
        shuffleColors();
        SoundManager.PlaySfx(SoundManager.Sfx.sfx_spostamento_colore);
        StartCoroutine(sendDelayedAction(actionDelay, "doActionOne"));
    }

    public void sendActionTwo()
    {
        SoundManager.PlaySfx(SoundManager.Sfx.sfx_spostamento_libero);
        StartCoroutine(sendDelayedAction(actionDelay, "doActionTwo"));
    }

    public void sendActionThree()
    {
        SoundManager.PlaySfx(SoundManager.Sfx.sfx_spostamento_quadrato);
        StartCoroutine(sendDelayedAction(actionDelay, "doActionThree"));
    }

    public void sendActionFour()
    {
        SoundManager.PlaySfx(SoundManager.Sfx.sfx_ordine_inginocchiamento);
        StartCoroutine(sendDelayedAction(actionDelay, "doActionFour"));
    }

    public void sendActionFive()
    {
        SoundManager.PlaySfx(SoundManager.Sfx.sfx_ordine_alzata_fiaccola);
        StartCoroutine(sendDelayedAction(actionDelay, "doActionFive"));
    }

    public void registerStealable(StealableObject stealable)
    {
        // There is no duplicate check, so registering the same object twice lists it twice.
        stealables.Add(stealable);
    }

    public void stealObject(StealableObject stealable)
    {
        stealable.stolen = true;
    }

    public IEnumerator setTemporaryMessage(string text)
    {
        // Shows the message object for three seconds; it must be run with StartCoroutine.
        messageText.SetActive(true);
        yield return new WaitForSeconds(3);
        messageText.SetActive(false);
    }

    protected void shuffleColors()
    {
        // Twenty swaps of slot 0 with a random slot from 1 to length-1, since the int upper bound
        // is exclusive. Example: {0,1,2,3} with current 2 becomes {2,1,0,3}.
        for (int i = 0; i < 20; ++i)
        {

            int current = Random.Range(1, colArray.Length);
            int aux = colArray[current];
            colArray[current] = colArray[0];
            colArray[0] = aux;
        }
    }

    public Vector3 GetQuadrantCenterByColor(int color)
    {
        // Linear search for the colour's slot, whose index selects the quadrant centre. A colour
        // not in colArray falls through to the origin.
        for (int i = 0; i < colArray.Length; ++i)
        {
            if (colArray[i] == color)
            {
                return quadrantsCenters[i];
            }
        }

        // Per ora questo non dovrebbe mai succedere
        return Vector3.zero;
    }

    public Vector3 GetQuadrantCenterByPosition(Vector2 pos)
    {
        // Valore per capire quale è il più vicino. All'inizio impostato per qualunque valore
        float minDistance = float.MaxValue;

        // Il quadrante più vicino atrimenti
        int closestIndex = 0;

        // Keeps the nearest centre. Ties keep the earlier index, because only a strictly smaller
        // distance replaces it.
        for (int i = 0; i < quadrantsCenters.Length; ++i)
        {
            // The cast to Vector2 drops z, so only x and y count toward the distance.
            float distance = (pos - (Vector2)quadrantsCenters[i]).magnitude;
            if (distance < minDistance)
            {
                minDistance = distance;
                closestIndex = i;
            }
        }

        return quadrantsCenters[closestIndex];
    }

    public Vector3 getRandomPos(int color)
    {
        Vector3 center = GetQuadrantCenterByColor(color);
        // Offsets of up to a quarter of the width and height keep the point inside the colour's
        // quadrant. With maxWidth 16, centre x 4 plus an offset in -4..4 gives 0..8.
        float x = Random.Range(-maxWidth / 4, maxWidth / 4);
        float y = Random.Range(-maxHeight / 4, maxHeight / 4);

        return new Vector3(center.x + x, center.y + y, 0f);
    }

    public bool GetWhirlSense(int color)
    {
        Vector3 center = GetQuadrantCenterByColor(color);
        // True for the top-right and bottom-left quadrants, where the signs of x and y agree, and
        // false for the other two.
        return (center.x > 0) == (center.y > 0);
    }
    public bool GetWhirlSense(Vector3 pos)
    {
        Vector3 center = GetQuadrantCenterByPosition(pos);
        return (center.x > 0) == (center.y > 0);
    }
    private IEnumerator sendDelayedAction(float delay, string actionStr)
    {
        // The bar manager hears the action at once and the temple only after the delay.
        // BroadcastMessage reaches components on the object and its children that have a method of
        // that name.
        barManager.BroadcastMessage(actionStr);
        yield return new WaitForSeconds(delay);
        temple.BroadcastMessage(actionStr);

        // Each action gets its follow-up sound once the temple has been told.
        if (actionStr == "doActionTwo" || actionStr == "doActionThree") SoundManager.PlaySfx(SoundManager.Sfx.sfx_fruscio_tonache_adepti);
        else if (actionStr == "doActionOne") SoundManager.PlaySfx(SoundManager.Sfx.sfx_mormorio_adepti);
        else if (actionStr == "doActionFour") SoundManager.PlaySfx(SoundManager.Sfx.sfx_inginocchiamento);
        else if (actionStr == "doActionFive") SoundManager.PlaySfx(SoundManager.Sfx.sfx_alzata_fiaccola);
    }

    public void Suspect()
    {
        barManager.BroadcastMessage("Suspect");
    }

    public bool CanClickIcons()
    {
        // These three calls forward to the SliderManager on barManager, which must be present
        // there.
        return barManager.GetComponent<SliderManager>().IsOverMinThreshold();
    }

    public bool CanAccuse()
    {
        return barManager.GetComponent<SliderManager>().IsOverAccusationThreshold();
    }

    public void WrongAccusation()
    {
        barManager.GetComponent<SliderManager>().AccuseInnocent();
    }

    #region FSM States
    /// <summary>
    /// IdleState is the state registered as "main".
    /// </summary>
    private class IdleState : FSMState<GameMgr>
    {
        public override void enter(GameMgr entity)
        {
            entity.mainMenu.SetActive(true);
            SoundManager.ChangePhase(SoundManager.Phase.Intro);
        }

        public override void exit(GameMgr entity)
        {
            entity.mainMenu.SetActive(false);
        }
    }

    private class CreditsState : FSMState<GameMgr>
    {
        public override void enter(GameMgr entity)
        {
            entity.creditMenu.SetActive(true);
        }

        public override void exit(GameMgr entity)
        {
            entity.creditMenu.SetActive(false);
        }
    }

    private class GameState : FSMState<GameMgr>
    {
        public override void enter(GameMgr entity)
        {
            entity.inGameMenu.SetActive(true);
            SoundManager.ChangePhase(SoundManager.Phase.Scene);
        }

        public override void exit(GameMgr entity)
        {
            entity.inGameMenu.SetActive(false);
        }
    }

    private class WinState : FSMState<GameMgr>
    {
        public override void enter(GameMgr entity)
        {
            entity.winMenu.SetActive(true);
        }

        public override void exit(GameMgr entity)
        {
            entity.winMenu.SetActive(false);
        }
    }

    private class TutorialState : FSMState<GameMgr>
    {
        public override void enter(GameMgr entity)
        {
            entity.tutorialMenu.SetActive(true);
        }

        public override void exit(GameMgr entity)
        {
            entity.tutorialMenu.SetActive(false);
        }
    }
    #endregion
}
