/*
 * Moves a monk by speed units per frame in its current direction, inside a maxWidth by maxHeight
 * rectangle centred on the origin, and drives its Animator triggers. Move, Stop and Pray are how
 * rituals and the player change its state. The idle flag gates movement and keeps the same trigger
 * from being re-sent.
 */
using UnityEngine;

public class Monk : MonoBehaviour
{
    public int color;
    public float speed;

    private Transform t;

    private float maxX;
    private float minX;
    private float maxY;
    private float minY;

    public enum Direction { Up, Down, Left, Right, None };
    private Direction dir = Direction.None;
    private bool idle = true;

    // Use this for initialization
    void Start()
    {
        t = transform;
        // Bounds are read from GameMgr in Start, so the instance must already exist; GameMgr sets
        // it in Awake.
        maxX = GameMgr.instance.maxWidth / 2f;
        minX = -GameMgr.instance.maxWidth / 2f;
        maxY = GameMgr.instance.maxHeight / 2f;
        minY = -GameMgr.instance.maxHeight / 2f;
        GetComponent<Animator>().SetTrigger("idle");
    }

    // Update is called once per frame
    void Update()
    {
        if (!idle)
        {
            Vector3 newPosition = t.position;
            switch (dir)
            {
                case Direction.Up:
                    newPosition.y += speed;
                    // For vertical moves z follows y; sideways moves keep z. Example: y = 2 gives
                    // z = 0.2.
                    newPosition.z = newPosition.y / 10f;
                    break;

                case Direction.Down:
                    newPosition.y -= speed;
                    newPosition.z = newPosition.y / 10f;
                    break;

                case Direction.Left:
                    newPosition.x -= speed;
                    break;

                case Direction.Right:
                    newPosition.x += speed;
                    break;
            }

            // A step that would leave the bounds is not taken. The monk stops instead and waits
            // for the next Move.
            if (IsValidPosition(newPosition))
            {
                t.position = newPosition;
            }
            else
            {
                Stop();
            }
        }
    }

    bool IsValidPosition(Vector3 position)
    {
        return (position.x >= minX && position.x <= maxX)
            && (position.y >= minY && position.y <= maxY);
    }

    public void Move(Direction dir)
    {
        // Triggers fire only when starting from idle or changing direction, so calling Move every
        // frame with the same direction does not restart the walk animation. Passing None clears
        // idle without a trigger, and Update then moves nothing.
        if (idle || dir != this.dir)
        {
            if (dir == Direction.Down)
            {
                GetComponent<Animator>().SetTrigger("downWalking");
            }
            if (dir == Direction.Up)
            {
                GetComponent<Animator>().SetTrigger("upWalking");
            }
            if (dir == Direction.Left)
            {
                GetComponent<Animator>().SetTrigger("leftWalking");
            }
            if (dir == Direction.Right)
            {
                GetComponent<Animator>().SetTrigger("rightWalking");
            }
            this.dir = dir;
            idle = false;
        }
    }

    public void Stop()
    {
        if (!idle)
        {
            // Does nothing if already idle, so repeated calls send no extra trigger.
            GetComponent<Animator>().SetTrigger("idle");
            idle = true;
        }
    }

    public void Pray(int prayer)
    {
        // Stop ends walking, and idle is set true afterwards so Update stops moving. Prayer 0
        // plays "genuflection", 1 plays "searching", and any other value only stops the monk.
        Stop();
        if (prayer == 1)
        {
            GetComponent<Animator>().SetTrigger("searching");
        }
        if (prayer==0)
        {
            GetComponent<Animator>().SetTrigger("genuflection");
        }
        idle = true;
    }
}
