/*
 * Reads WASD each frame and steers the attached Monk, with horizontal input taking priority over
 * vertical and no key meaning stop. X and Z make the monk pray with prayers 0 and 1.
 */
using UnityEngine;

public class PC : MonoBehaviour
{
    private Monk monk;

    private KeyCode leftButton = KeyCode.A;
    private KeyCode rightButton = KeyCode.D;
    private KeyCode upButton = KeyCode.W;
    private KeyCode downButton = KeyCode.S;
    private KeyCode torch = KeyCode.X;
    private KeyCode pray = KeyCode.Z;

    // Use this for initialization
    void Start()
    {
        monk = GetComponent<Monk>();
    }

    // Update is called once per frame
    void Update()
    {
        float leftRight = GetLeftRight();
        if (leftRight != 0)
        {
            // Holding A and D together gives left, because GetLeftRight checks left first; in the
            // same way S beats W.
            monk.Move(leftRight < 0 ? Monk.Direction.Left : Monk.Direction.Right);
        }
        else
        {
            float upDown = GetUpDown();
            if (upDown != 0)
            {
                monk.Move(upDown < 0 ? Monk.Direction.Down : Monk.Direction.Up);
            }
            else
            {
                // Called every frame with no key held; Monk.Stop ignores repeated calls once idle.
                monk.Stop();
            }
        }

        // Praying is checked after movement, so it overrides a walk started in the same frame. On
        // the next frame, a held movement key starts walking again.
        if (Input.GetKey(torch))
        {
            monk.Stop();
            monk.Pray(0);
        }
        if (Input.GetKey(pray))
        {
            monk.Stop();
            monk.Pray(1);
        }

    }

    private float GetLeftRight()
    {
        if (Input.GetKey(leftButton))
        {
            return -1;
        }
        if(Input.GetKey(rightButton))
        {
            return 1;
        }
        return 0;
    }

    private float GetUpDown()
    {
        if (Input.GetKey(downButton))
        {
            return -1;
        }
        if (Input.GetKey(upButton))
        {
            return 1;
        }
        return 0;
    }
}
