/*
 * Spawns the monks. Awake computes a spawn rectangle centred on the origin from GameMgr's size.
 * OnEnable creates one player-controlled infiltrator and monksCount minus one other monks of
 * random colors, each with a suspicion marker child. OnDisable destroys all children, so the next
 * enable starts a fresh crowd.
 */
using UnityEngine;

public class Temple : MonoBehaviour
{
    public int monksCount = 66;
    public float monksScale = 0.6f;
    public GameObject[] monkPrefabs;
    public GameObject suspicionPrefab;
    private float maxX = 0;
    private float minX = 0;
    private float maxY = 0;
    private float minY = 0;


    // Use this for initialization
    void Awake()
    {
        maxX = GameMgr.instance.maxWidth / 2f;
        minX = -GameMgr.instance.maxWidth / 2f;
        maxY = GameMgr.instance.maxHeight / 2f;
        minY = -GameMgr.instance.maxHeight / 2f;

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnEnable()
    {
        // Colors index monkPrefabs, so there must be at least as many prefabs as GameMgr colors.
        int num_colors = GameMgr.instance.colArray.Length;
        GameObject player = InstantiateMonk("Infiltrator", Random.Range(0, num_colors), true);
        player.GetComponent<NPC>().enabled = false;
        player.GetComponent<PC>().enabled = true;
        for (int i = 1; i < monksCount; i++)
        {
            InstantiateMonk("Monk #" + i, Random.Range(0, num_colors));
        }

    }

    GameObject InstantiateMonk(string monkName, int color, bool player = false)
    {
        GameObject monk = Instantiate(monkPrefabs[color]);
        float x = Random.Range(minX, maxX);
        float y = Random.Range(minY, maxY);
        // Depth follows height: a y of 2.0 gives a z of 0.2.
        float z = y / 10f;
        monk.transform.position = new Vector3(x, y, z);
        monk.transform.parent = gameObject.transform;
        // This sets the scale to exactly monksScale, whatever scale the prefab had.
        monk.transform.localScale = Vector3.one;
        monk.transform.localScale *= monksScale;
        monk.name = monkName;
        if (!player)
        {
            // Only the player keeps its Rigidbody2D.
            Destroy(monk.GetComponent<Rigidbody2D>());
        }
        monk.GetComponent<Monk>().color = color;
        monk.SetActive(true);
        GameObject susp = Instantiate(suspicionPrefab);
        susp.transform.parent = monk.transform;
        susp.transform.localPosition = Vector3.zero;
        susp.name = "Suspicion on " + monkName;

        return monk;
    }

    private void OnDisable()
    {
        foreach (Transform child in transform)
        {
            Destroy(child.gameObject);
        }
    }
}
