/*
 * Moves one coloured chipmunk across a grid board and runs every move that a swipe sets off.
 * TryToMove scans outward until it meets a wall, an occupied cell, a foreign barrier or an object
 * to land on; SetDestination and MoveToPosition then slide the chipmunk there while Update steps
 * the transform. On arrival, the action that RecognizeDestinationObject chose (arrow turn, recoil
 * bounce, teleport, lever, barrier clearing) usually calls TryToMove again. Board state lives in
 * BoardManager's static arrays and lists, which all chipmunks share and which are indexed by board
 * coordinate minus one. When a chain ends, input returns, chipmunks parked on arrows are retried,
 * and a win starts the closing sequence.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The chipmunk's tag is its colour. Object dircol values, house colours and the arrayChipmunks
/// entries are all compared against it.
/// </summary>
public class SwipeManagerMouse : MonoBehaviour
{

    private Vector2 firstPressPos;
    private Vector2 secondPressPos;
    private Vector2 currentSwipe;
    private bool mouseTrigger;

    /// <summary>
    /// Holds the position when the current slide began and is written in SetDestination. The motion
    /// itself is driven by targetPosition.
    /// </summary>
    public Vector3 startPosition;
    /// <summary>
    /// World point the slide heads for. Update moves toward it while isMoving is true, and
    /// MoveToPosition waits until the transform reaches it.
    /// </summary>
    public Vector3 targetPosition;
    /// <summary>
    /// Units per second passed to MoveTowards. At 7, a three-cell slide takes about 0.43 seconds.
    /// </summary>
    private float moveSpeed = 7f;
    private float _timeStartedLerping;
    public float timeTakenDuringLerp = 0.2f;

    /// <summary>
    /// True only between the start of a slide and its arrival in MoveToPosition. It also keeps the
    /// idle fidget animation from starting.
    /// </summary>
    public bool isMoving;
    /// <summary>
    /// When true, the next SetDestination plays the swipe sound and clears the flag, so chained
    /// moves set off by objects stay silent. A move that ends in place also clears it.
    /// </summary>
    public bool isSwipe;
    /// <summary>
    /// Set when the pending action comes from an arrow, so ActionAfterMove plays the arrow sound
    /// once before the redirected move.
    /// </summary>
    private bool isArrow;

    /// <summary>
    /// Number of cells to slide. TryToMove computes it and hands it to SetDestination.
    /// </summary>
    private int path;
    /// <summary>
    /// Command run on arrival: a go-direction, recoil, teleport, switch_lever or cleanway. Null
    /// means the move chain ends when the slide arrives.
    /// </summary>
    private string actionAfterMove;
    /// <summary>
    /// Direction of the current move. Continuation after portals, levers and barriers reuses it,
    /// and recoil reverses it. It is cleared when the chain ends.
    /// </summary>
    private string lastDirection;
    public Animator animator;
    /// <summary>
    /// True while ChipmunkToTeleport runs. The portal scan in ActionAfterMove skips every cell
    /// while it is set.
    /// </summary>
    private bool teleported;
    /// <summary>
    /// True while this chipmunk sits on an arrow with its way blocked and is listed in
    /// BoardManager's two waiting lists.
    /// </summary>
    public bool isWaiting;

    // ------------------------------------

    void Start()
    {
        // Replaces any Animator assigned in the Inspector with the one on this object. TryToMove
        // and every coroutine here drive it.
        animator = GetComponent<Animator>();
        // Started by name, so StopCoroutine with the same string can end it. It plays the random
        // idle fidget.
        StartCoroutine("ChipmunkWaiting");

    }

    // ------------------------------------

    void OnMouseDown()
    {
    }

    // ------------------------------------

    public void TryToMove(string direction)
    {
        // Each case scans cells outward from the neighbour in one direction. Board coordinates
        // start at 1 and array indices at 0, so every index is the coordinate minus one. The first
        // cell that is a landing object or an obstacle ends the scan with break.
        switch (direction)
        {
            case "right":

                // Scans columns x+1 up to BoardManager.columns. If the scan passes the last column
                // without meeting a stopping cell, the method does nothing.
                for (int i = (int)transform.position.x + 1; i <= BoardManager.columns; i++)
                {

                    // Only open cells (arrayBlock 0) can hold an object the chipmunk lands on.
                    // Walls and occupied cells skip straight to the obstacle test below.
                    if (BoardManager.arrayBlock[i - 1, (int)transform.position.y - 1] == 0)
                    {
                        if (BoardManager.arrayObjects[i - 1, (int)transform.position.y - 1] != null)
                        {
                            // Because && binds tighter than ||, the colour test applies only to
                            // barriers. Arrows, portals, recoils and levers of any colour are
                            // landing points, while a barrier is one only when its dircol equals
                            // this chipmunk's tag.
                            if (BoardManager.arrayObjects[i - 1, (int)transform.position.y - 1].type == "arrow" ||
                                BoardManager.arrayObjects[i - 1, (int)transform.position.y - 1].type == "portal" ||
                                BoardManager.arrayObjects[i - 1, (int)transform.position.y - 1].type == "recoil" ||
                                BoardManager.arrayObjects[i - 1, (int)transform.position.y - 1].type == "lever" ||
                                BoardManager.arrayObjects[i - 1, (int)transform.position.y - 1].type == "barrier" &&
                                BoardManager.arrayObjects[i - 1, (int)transform.position.y - 1].dircol == gameObject.tag)
                            {

                                // The chipmunk lands on the object itself. Example: at x 2 with an
                                // arrow at column 5, path is 5 minus 2, three cells.
                                path = i - (int)transform.position.x;
                                if (path > 0)
                                {
                                    // A chipmunk leaving the arrow it waited on must drop out of
                                    // both lists at the same index. The two lists are paired by
                                    // position, so removing from only one would shift every later
                                    // direction onto the wrong chipmunk.
                                    if (isWaiting)
                                    {
                                        isWaiting = false;
                                        int index =
                                            BoardManager.arrayWaitingChipmunksList.IndexOf(gameObject);
                                        BoardManager.arrayWaitingChipmunksListDirection.RemoveAt(index);
                                        BoardManager.arrayWaitingChipmunksList.RemoveAt(index);
                                    }
                                    // Set before RecognizeDestinationObject, which reads it for
                                    // portals and levers of another colour.
                                    lastDirection = "right";
                                    RecognizeDestinationObject(i - 1, (int)transform.position.y - 1, path, "right");
                                }
                                else
                                {
                                    // The chipmunk cannot move at all. If it stands on an arrow,
                                    // it parks there and joins the waiting lists with the blocked
                                    // direction so CheckWaitingChipmunks can retry it later. Swipe
                                    // is re-enabled so the player can clear the way.
                                    if (!isWaiting &&
                                        BoardManager.arrayObjects[(int)transform.position.x - 1, (int)transform.position.y - 1] != null &&
                                        BoardManager.arrayObjects[(int)transform.position.x - 1, (int)transform.position.y - 1].type == "arrow")
                                    {
                                        BoardManager.swipeEnable = true;
                                        isWaiting = true;
                                        BoardManager.arrayWaitingChipmunksList.Add(gameObject);
                                        BoardManager.arrayWaitingChipmunksListDirection.Add("right");
                                        animator.Play("goright");
                                        CheckWaitingChipmunks();
                                    }
                                    else
                                        if (!isWaiting)
                                        {
                                            // A move that ends in place closes the chain: input
                                            // comes back, waiting chipmunks are retried and the
                                            // board is checked for a win. A chipmunk that is
                                            // already waiting does nothing here and stays listed.
                                            BoardManager.swipeEnable = true;
                                            CheckWaitingChipmunks();
                                            CheckLevelFinished();
                                            animator.Play("idle");
                                            isSwipe = false;
                                        }
                                }

                                // Leaves the for loop. The break after the loop ends the switch
                                // case.
                                break;
                            }
                        }
                    }
                    // Obstacle test: a wall or occupied cell (arrayBlock 1, which MoveToPosition
                    // also sets under each chipmunk that arrives) or a barrier of another colour.
                    // Any other cell content lets the scan go on.
                    if (BoardManager.arrayBlock[i - 1, (int)transform.position.y - 1] == 1 ||
                        BoardManager.arrayObjects[i - 1, (int)transform.position.y - 1] != null &&
                        BoardManager.arrayObjects[i - 1, (int)transform.position.y - 1].type == "barrier" &&
                        BoardManager.arrayObjects[i - 1, (int)transform.position.y - 1].dircol != gameObject.tag)
                    {

                        // The chipmunk stops one cell short of the obstacle. Example: at x 2 with
                        // a wall at column 5, path is 5 minus 1 minus 2, two cells, ending at
                        // column 4. A wall at column 3 gives 0.
                        path = i - 1 - (int)transform.position.x;
                        if (path > 0)
                        {
                            if (isWaiting)
                            {
                                isWaiting = false;
                                int index =
                                    BoardManager.arrayWaitingChipmunksList.IndexOf(gameObject);
                                BoardManager.arrayWaitingChipmunksListDirection.RemoveAt(index);
                                BoardManager.arrayWaitingChipmunksList.RemoveAt(index);
                            }
                            lastDirection = "right";
                            // No object lies at the end, so the slide starts without choosing an
                            // action here.
                            SetDestination(path, "right");
                        }
                        else
                        {
                            if (!isWaiting &&
                                BoardManager.arrayObjects[(int)transform.position.x - 1, (int)transform.position.y - 1] != null &&
                                BoardManager.arrayObjects[(int)transform.position.x - 1, (int)transform.position.y - 1].type == "arrow")
                            {
                                BoardManager.swipeEnable = true;
                                isWaiting = true;
                                BoardManager.arrayWaitingChipmunksList.Add(gameObject);
                                BoardManager.arrayWaitingChipmunksListDirection.Add("right");
                                animator.Play("goright");
                                CheckWaitingChipmunks();
                            }
                            else
                                if (!isWaiting)
                                {
                                    BoardManager.swipeEnable = true;
                                    CheckWaitingChipmunks();
                                    CheckLevelFinished();
                                    animator.Play("idle");
                                    isSwipe = false;
                                }
                        }

                        break;

                    }
                }

                break;

            case "left":
                // Scans columns x-1 down to 1, mirroring the right case with distances measured
                // the other way.
                for (int i = (int)transform.position.x - 1; i >= 1; i--)
                {
                    if (BoardManager.arrayBlock[i - 1, (int)transform.position.y - 1] == 0)
                    {
                        if (BoardManager.arrayObjects[i - 1, (int)transform.position.y - 1] != null)
                        {
                            if (BoardManager.arrayObjects[i - 1, (int)transform.position.y - 1].type == "arrow" ||
                                BoardManager.arrayObjects[i - 1, (int)transform.position.y - 1].type == "portal" ||
                                BoardManager.arrayObjects[i - 1, (int)transform.position.y - 1].type == "recoil" ||
                                BoardManager.arrayObjects[i - 1, (int)transform.position.y - 1].type == "lever" ||
                                BoardManager.arrayObjects[i - 1, (int)transform.position.y - 1].type == "barrier" &&
                                BoardManager.arrayObjects[i - 1, (int)transform.position.y - 1].dircol == gameObject.tag)
                            {


                                // Example: at x 6 with a portal at column 2, path is 4, landing on
                                // the portal.
                                path = (int)transform.position.x - i;
                                if (path > 0)
                                {
                                    if (isWaiting)
                                    {
                                        isWaiting = false;
                                        int index =
                                            BoardManager.arrayWaitingChipmunksList.IndexOf(gameObject);
                                        BoardManager.arrayWaitingChipmunksListDirection.RemoveAt(index);
                                        BoardManager.arrayWaitingChipmunksList.RemoveAt(index);
                                    }
                                    lastDirection = "left";
                                    RecognizeDestinationObject(i - 1, (int)transform.position.y - 1, path, "left");
                                }
                                else
                                {
                                    if (!isWaiting &&
                                        BoardManager.arrayObjects[(int)transform.position.x - 1, (int)transform.position.y - 1] != null &&
                                        BoardManager.arrayObjects[(int)transform.position.x - 1, (int)transform.position.y - 1].type == "arrow")
                                    {
                                        BoardManager.swipeEnable = true;
                                        isWaiting = true;
                                        BoardManager.arrayWaitingChipmunksList.Add(gameObject);
                                        // This stored direction is the one CheckWaitingChipmunks
                                        // passes back to TryToMove on each retry.
                                        BoardManager.arrayWaitingChipmunksListDirection.Add("left");
                                        animator.Play("goleft");
                                        CheckWaitingChipmunks();
                                    }
                                    else
                                        if (!isWaiting)
                                        {
                                            BoardManager.swipeEnable = true;
                                            CheckWaitingChipmunks();
                                            CheckLevelFinished();
                                            animator.Play("idle");
                                            isSwipe = false;
                                        }
                                }

                                break;
                            }
                        }
                    }
                    if (BoardManager.arrayBlock[i - 1, (int)transform.position.y - 1] == 1 ||
                        BoardManager.arrayObjects[i - 1, (int)transform.position.y - 1] != null &&
                        BoardManager.arrayObjects[i - 1, (int)transform.position.y - 1].type == "barrier" &&
                        BoardManager.arrayObjects[i - 1, (int)transform.position.y - 1].dircol != gameObject.tag)
                    {
                        // Example: at x 6 with a wall at column 2, path is 6 minus 2 minus 1,
                        // three cells, stopping at column 3.
                        path = (int)transform.position.x - i - 1;
                        if (path > 0)
                        {
                            if (isWaiting)
                            {
                                isWaiting = false;
                                int index =
                                    BoardManager.arrayWaitingChipmunksList.IndexOf(gameObject);
                                BoardManager.arrayWaitingChipmunksListDirection.RemoveAt(index);
                                BoardManager.arrayWaitingChipmunksList.RemoveAt(index);
                            }
                            lastDirection = "left";
                            SetDestination(path, "left");
                        }
                        else
                        {
                            if (!isWaiting &&
                                BoardManager.arrayObjects[(int)transform.position.x - 1, (int)transform.position.y - 1] != null &&
                                BoardManager.arrayObjects[(int)transform.position.x - 1, (int)transform.position.y - 1].type == "arrow")
                            {
                                BoardManager.swipeEnable = true;
                                isWaiting = true;
                                BoardManager.arrayWaitingChipmunksList.Add(gameObject);
                                BoardManager.arrayWaitingChipmunksListDirection.Add("left");
                                animator.Play("goleft");
                                CheckWaitingChipmunks();
                            }
                            else
                                if (!isWaiting)
                                {
                                    BoardManager.swipeEnable = true;
                                    CheckWaitingChipmunks();
                                    CheckLevelFinished();
                                    animator.Play("idle");
                                    isSwipe = false;
                                }
                        }

                        break;
                    }
                }

                break;

            case "down":
                // Scans rows y-1 down to 1. Only the second array index changes, and the column
                // stays x-1.
                for (int i = (int)transform.position.y - 1; i >= 1; i--)
                {
                    if (BoardManager.arrayBlock[(int)transform.position.x - 1, i - 1] == 0)
                    {
                        if (BoardManager.arrayObjects[(int)transform.position.x - 1, i - 1] != null)
                        {
                            if (BoardManager.arrayObjects[(int)transform.position.x - 1, i - 1].type == "arrow" ||
                                BoardManager.arrayObjects[(int)transform.position.x - 1, i - 1].type == "portal" ||
                                BoardManager.arrayObjects[(int)transform.position.x - 1, i - 1].type == "recoil" ||
                                BoardManager.arrayObjects[(int)transform.position.x - 1, i - 1].type == "lever" ||
                                BoardManager.arrayObjects[(int)transform.position.x - 1, i - 1].type == "barrier" &&
                                BoardManager.arrayObjects[(int)transform.position.x - 1, i - 1].dircol == gameObject.tag)
                            {


                                // Example: at y 5 with a lever at row 1, path is 4.
                                path = (int)transform.position.y - i;
                                if (path > 0)
                                {
                                    if (isWaiting)
                                    {
                                        isWaiting = false;
                                        int index =
                                            BoardManager.arrayWaitingChipmunksList.IndexOf(gameObject);
                                        BoardManager.arrayWaitingChipmunksListDirection.RemoveAt(index);
                                        BoardManager.arrayWaitingChipmunksList.RemoveAt(index);
                                    }
                                    lastDirection = "down";
                                    RecognizeDestinationObject((int)transform.position.x - 1, i - 1, path, "down");
                                }
                                else
                                {
                                    if (!isWaiting &&
                                        BoardManager.arrayObjects[(int)transform.position.x - 1, (int)transform.position.y - 1] != null &&
                                        BoardManager.arrayObjects[(int)transform.position.x - 1, (int)transform.position.y - 1].type == "arrow")
                                    {
                                        BoardManager.swipeEnable = true;
                                        isWaiting = true;
                                        BoardManager.arrayWaitingChipmunksList.Add(gameObject);
                                        BoardManager.arrayWaitingChipmunksListDirection.Add("down");
                                        animator.Play("godown");
                                        CheckWaitingChipmunks();
                                    }
                                    else
                                        if (!isWaiting)
                                        {
                                            BoardManager.swipeEnable = true;
                                            CheckWaitingChipmunks();
                                            CheckLevelFinished();
                                            animator.Play("idle");
                                            isSwipe = false;
                                        }
                                }

                                break;
                            }
                        }
                    }
                    if (BoardManager.arrayBlock[(int)transform.position.x - 1, i - 1] == 1 ||
                        BoardManager.arrayObjects[(int)transform.position.x - 1, i - 1] != null &&
                        BoardManager.arrayObjects[(int)transform.position.x - 1, i - 1].type == "barrier" &&
                        BoardManager.arrayObjects[(int)transform.position.x - 1, i - 1].dircol != gameObject.tag)
                    {

                        // Example: at y 5 with a chipmunk at row 3, path is 5 minus 3 minus 1, one
                        // cell, stopping at row 4.
                        path = (int)transform.position.y - i - 1;
                        if (path > 0)
                        {
                            if (isWaiting)
                            {
                                isWaiting = false;
                                int index =
                                    BoardManager.arrayWaitingChipmunksList.IndexOf(gameObject);
                                BoardManager.arrayWaitingChipmunksListDirection.RemoveAt(index);
                                BoardManager.arrayWaitingChipmunksList.RemoveAt(index);
                            }
                            lastDirection = "down";
                            SetDestination(path, "down");
                        }
                        else
                        {
                            if (!isWaiting &&
                                BoardManager.arrayObjects[(int)transform.position.x - 1, (int)transform.position.y - 1] != null &&
                                BoardManager.arrayObjects[(int)transform.position.x - 1, (int)transform.position.y - 1].type == "arrow")
                            {
                                BoardManager.swipeEnable = true;
                                isWaiting = true;
                                BoardManager.arrayWaitingChipmunksList.Add(gameObject);
                                BoardManager.arrayWaitingChipmunksListDirection.Add("down");
                                animator.Play("godown");
                                CheckWaitingChipmunks();
                            }
                            else
                                if (!isWaiting)
                                {
                                    BoardManager.swipeEnable = true;
                                    CheckWaitingChipmunks();
                                    CheckLevelFinished();
                                    animator.Play("idle");
                                    isSwipe = false;
                                }
                        }

                        break;

                    }
                }

                break;

            case "up":
                // Scans rows y+1 up to BoardManager.rows.
                for (int i = (int)transform.position.y + 1; i <= BoardManager.rows; i++)
                {
                    if (BoardManager.arrayBlock[(int)transform.position.x - 1, i - 1] == 0)
                    {
                        if (BoardManager.arrayObjects[(int)transform.position.x - 1, i - 1] != null)
                        {
                            if (BoardManager.arrayObjects[(int)transform.position.x - 1, i - 1].type == "arrow" ||
                                BoardManager.arrayObjects[(int)transform.position.x - 1, i - 1].type == "portal" ||
                                BoardManager.arrayObjects[(int)transform.position.x - 1, i - 1].type == "recoil" ||
                                BoardManager.arrayObjects[(int)transform.position.x - 1, i - 1].type == "lever" ||
                                BoardManager.arrayObjects[(int)transform.position.x - 1, i - 1].type == "barrier" &&
                                BoardManager.arrayObjects[(int)transform.position.x - 1, i - 1].dircol == gameObject.tag)
                            {


                                // Example: at y 1 with a recoil at row 4, path is 3.
                                path = i - (int)transform.position.y;
                                if (path > 0)
                                {
                                    if (isWaiting)
                                    {
                                        isWaiting = false;
                                        int index =
                                            BoardManager.arrayWaitingChipmunksList.IndexOf(gameObject);
                                        BoardManager.arrayWaitingChipmunksListDirection.RemoveAt(index);
                                        BoardManager.arrayWaitingChipmunksList.RemoveAt(index);
                                    }
                                    lastDirection = "up";
                                    RecognizeDestinationObject((int)transform.position.x - 1, i - 1, path, "up");
                                }
                                else
                                {
                                    if (!isWaiting &&
                                        BoardManager.arrayObjects[(int)transform.position.x - 1, (int)transform.position.y - 1] != null &&
                                        BoardManager.arrayObjects[(int)transform.position.x - 1, (int)transform.position.y - 1].type == "arrow")
                                    {
                                        BoardManager.swipeEnable = true;
                                        isWaiting = true;
                                        BoardManager.arrayWaitingChipmunksList.Add(gameObject);
                                        BoardManager.arrayWaitingChipmunksListDirection.Add("up");
                                        animator.Play("goup");
                                        CheckWaitingChipmunks();
                                    }
                                    else
                                        if (!isWaiting)
                                        {
                                            BoardManager.swipeEnable = true;
                                            CheckWaitingChipmunks();
                                            CheckLevelFinished();
                                            animator.Play("idle");
                                            isSwipe = false;
                                        }
                                }

                                break;
                            }
                        }
                    }
                    if (BoardManager.arrayBlock[(int)transform.position.x - 1, i - 1] == 1 ||
                        BoardManager.arrayObjects[(int)transform.position.x - 1, i - 1] != null &&
                        BoardManager.arrayObjects[(int)transform.position.x - 1, i - 1].type == "barrier" &&
                        BoardManager.arrayObjects[(int)transform.position.x - 1, i - 1].dircol != gameObject.tag)
                    {

                        // Example: at y 1 with a wall at row 3, path is 3 minus 1 minus 1, one
                        // cell, ending at row 2.
                        path = i - 1 - (int)transform.position.y;
                        if (path > 0)
                        {
                            if (isWaiting)
                            {
                                isWaiting = false;
                                int index =
                                    BoardManager.arrayWaitingChipmunksList.IndexOf(gameObject);
                                BoardManager.arrayWaitingChipmunksListDirection.RemoveAt(index);
                                BoardManager.arrayWaitingChipmunksList.RemoveAt(index);
                            }
                            lastDirection = "up";
                            SetDestination(path, "up");
                        }
                        else
                        {
                            if (!isWaiting &&
                                BoardManager.arrayObjects[(int)transform.position.x - 1, (int)transform.position.y - 1] != null &&
                                BoardManager.arrayObjects[(int)transform.position.x - 1, (int)transform.position.y - 1].type == "arrow")
                            {
                                BoardManager.swipeEnable = true;
                                isWaiting = true;
                                BoardManager.arrayWaitingChipmunksList.Add(gameObject);
                                BoardManager.arrayWaitingChipmunksListDirection.Add("up");
                                animator.Play("goup");
                                CheckWaitingChipmunks();
                            }
                            else
                                if (!isWaiting)
                                {
                                    BoardManager.swipeEnable = true;
                                    CheckWaitingChipmunks();
                                    CheckLevelFinished();
                                    animator.Play("idle");
                                    isSwipe = false;
                                }
                        }

                        break;
                    }
                }

                break;
        }
    }

    // ------------------------------------


    void Update()
    {
        if (isMoving)
        {
            // MoveTowards never overshoots, so the transform lands exactly on targetPosition,
            // which the equality loop in MoveToPosition waits for. smoothDeltaTime evens out
            // frame-time spikes.
            transform.position = Vector3.MoveTowards(transform.position, targetPosition, moveSpeed * Time.smoothDeltaTime);
        }
    }

    // ------------------------------------

    private void SetDestination(int path, string direction)
    {
        // Input stays off for the whole chain. The ending paths in TryToMove and MoveToPosition
        // turn it back on.
        BoardManager.swipeEnable = false;
        if (isSwipe)
        {
            GameManager.soundManager.GetComponent<SoundManager>().PlaySwipe();
            isSwipe = false;
        }
        // The target is built from the current transform, so path is a relative distance and z is
        // forced to 0.
        startPosition = new Vector3(transform.position.x, transform.position.y, 0f);

        switch (direction)
        {
            case "right":
                targetPosition = new Vector3(transform.position.x + path, transform.position.y, 0f);
                break;

            case "left":
                targetPosition = new Vector3(transform.position.x - path, transform.position.y, 0f);
                break;

            case "down":
                targetPosition = new Vector3(transform.position.x, transform.position.y - path, 0f);
                break;

            case "up":
                targetPosition = new Vector3(transform.position.x, transform.position.y + path, 0f);
                break;
        }

        // The starting cell is freed before the slide, so other chipmunks' scans see it as open
        // while this one travels. The destination is marked only on arrival.
        BoardManager.arrayBlock[(int)transform.position.x - 1, (int)transform.position.y - 1] = 0;
        BoardManager.arrayChipmunks[(int)transform.position.x - 1, (int)transform.position.y - 1] = null;

        // The coroutine plays the move animation, waits for arrival and then runs any pending
        // action.
        StartCoroutine(MoveToPosition(targetPosition));


    }

    // ------------------------------------

    private void RecognizeDestinationObject(int x, int y, int path, string direction)
    {

        // x and y are the array indices of the object cell. Each branch stores what to do on
        // arrival, then starts the same slide. A type outside these five starts no move.
        if (BoardManager.arrayObjects[x, y].type == "arrow")
        {
            isArrow = true;
            // The arrow's dircol names the new direction. The redirected move runs through
            // TryToMove after arrival.
            switch (BoardManager.arrayObjects[x, y].dircol)
            {
                case "left":
                    actionAfterMove = "goleft";
                    break;
                case "right":
                    actionAfterMove = "goright";
                    break;
                case "down":
                    actionAfterMove = "godown";
                    break;
                case "up":
                    actionAfterMove = "goup";
                    break;
            }

            SetDestination(path, direction);
        }
        else
            if (BoardManager.arrayObjects[x, y].type == "recoil")
        {
            actionAfterMove = "recoil";
            SetDestination(path, direction);
        }
        else
                if (BoardManager.arrayObjects[x, y].type == "barrier")
        {
            // TryToMove only sends barriers of this chipmunk's colour here. Barriers of other
            // colours stop the scan instead.
            actionAfterMove = "cleanway";
            SetDestination(path, direction);
        }
        else
                    if (BoardManager.arrayObjects[x, y].type == "portal")
        {
            // A portal of another colour is passed over: the action repeats the current direction,
            // so the chipmunk keeps sliding from the portal cell.
            if (BoardManager.arrayObjects[x, y].dircol == gameObject.tag)
            {
                actionAfterMove = "teleport";
            }
            else
            {
                actionAfterMove = "go" + lastDirection;
            }
            SetDestination(path, direction);
        }
        else
                if (BoardManager.arrayObjects[x, y].type == "lever")
        {
            // Same rule as for portals: only a lever of this chipmunk's colour is switched.
            if (BoardManager.arrayObjects[x, y].dircol == gameObject.tag)
            {
                actionAfterMove = "switch_lever";
            }
            else
            {
                actionAfterMove = "go" + lastDirection;
            }
            SetDestination(path, direction);
        }
    }

    // ------------------------------------

    private void ActionAfterMove()
    {
        // Runs once per arrival that has a pending action. Each case clears actionAfterMove before
        // the call that starts the next move, because that call may store a new action that must
        // not be wiped afterwards.
        switch (actionAfterMove)
        {
            case "goleft":
                // The arrow sound plays only when the redirect came from an arrow, not from a
                // portal or lever of another colour.
                if (isArrow)
                {
                    isArrow = false;
                    GameManager.soundManager.GetComponent<SoundManager>().PlayArrow();
                }
                actionAfterMove = null;
                TryToMove("left");
                break;

            case "goright":
                if (isArrow)
                {
                    isArrow = false;
                    GameManager.soundManager.GetComponent<SoundManager>().PlayArrow();
                }
                actionAfterMove = null;
                TryToMove("right");
                break;

            case "godown":
                actionAfterMove = null;
                if (isArrow)
                {
                    isArrow = false;
                    GameManager.soundManager.GetComponent<SoundManager>().PlayArrow();
                }
                TryToMove("down");
                break;

            case "goup":
                if (isArrow)
                {
                    isArrow = false;
                    GameManager.soundManager.GetComponent<SoundManager>().PlayArrow();
                }
                actionAfterMove = null;
                TryToMove("up");
                break;

            case "recoil":
                GameManager.soundManager.GetComponent<SoundManager>().PlayRecoil();
                // arrayRecoils is read at the chipmunk's own cell, which is the recoil it just
                // landed on.
                BoardManager.arrayRecoils[(int)transform.position.x - 1, (int)transform.position.y - 1].GetComponent<Animator>().Play("activate");

                // Bounces straight back: left becomes right, down becomes up, and so on.
                switch (lastDirection)
                {
                    case "left":
                        actionAfterMove = null;
                        TryToMove("right");
                        break;

                    case "right":
                        actionAfterMove = null;
                        TryToMove("left");
                        break;

                    case "down":
                        actionAfterMove = null;
                        TryToMove("up");
                        break;

                    case "up":
                        actionAfterMove = null;
                        TryToMove("down");
                        break;
                }


                break;

            case "teleport":
                actionAfterMove = null;
                // Scans rows from the top down and columns left to right for another portal of
                // this chipmunk's colour. The first such cell becomes the exit, so with three
                // portals of one colour the scan order decides which one.
                for (int i = BoardManager.rows; i > 0; i--)
                {
                    for (int j = 1; j < BoardManager.columns + 1; j++)
                    {
                        if (!teleported && BoardManager.arrayObjects[j - 1, i - 1] != null)
                        {
                            if (BoardManager.arrayObjects[j - 1, i - 1].type == "portal")
                            {
                                if (BoardManager.arrayObjects[j - 1, i - 1].dircol == gameObject.tag)
                                {
                                    // Skips the entry portal, which is the chipmunk's own cell.
                                    if (j != (int)transform.position.x || i != (int)transform.position.y)
                                    {
                                        // An exit covered by a chipmunk or a wall cannot be used.
                                        // The chipmunk then slides on from the entry portal in its
                                        // current direction.
                                        if (BoardManager.arrayBlock[j - 1, i - 1] != 1)
                                        {

                                            // The coroutine sets teleported before its first
                                            // yield, and the return stops the scan at once.
                                            StartCoroutine(ChipmunkToTeleport(j, i));

                                            return;

                                        }
                                        else
                                        {
                                            TryToMove(lastDirection);
                                            return;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                break;

            case "switch_lever":
                actionAfterMove = null;
                // Started by name. The coroutine animates the lever, activates the matching houses
                // and continues the move.
                StartCoroutine("SwitchLever");
                break;

            case "cleanway":
                actionAfterMove = null;
                StartCoroutine("CleanWay");
                break;
        }
    }

    // ------------------------------------

    IEnumerator MoveToPosition(Vector3 target)
    {
        // Plays the walking animation for the current direction, for example goleft.
        animator.Play("go" + lastDirection);
        isMoving = true;
        // Polls once per frame. Update does the actual motion while isMoving is true.
        while (transform.position != target)
        {
            yield return null;
        }

        // The tutorial hook runs after every slide, including each step of a chain.
        if (GameManager.tutorial)
        {
            GameManager.TutorialAction();
        }

        isMoving = false;
        // The arrival cell becomes blocked and records this chipmunk's tag, which
        // CheckLevelFinished compares with the house colours.
        BoardManager.arrayBlock[(int)transform.position.x - 1, (int)transform.position.y - 1] = 1;
        BoardManager.arrayChipmunks[(int)transform.position.x - 1, (int)transform.position.y - 1] = gameObject.tag;

        // A pending action continues the chain. Without one, the chain ends here.
        if (actionAfterMove != null)
        {
            ActionAfterMove();
        }
        else
        {

            animator.Play("idle");
            isSwipe = false;
            BoardManager.swipeEnable = true;
            actionAfterMove = null;
            lastDirection = null;
            // Waiting chipmunks are retried before the win check, since the cell this move freed
            // may open a way for one of them.
            CheckWaitingChipmunks();
            CheckLevelFinished();
        }
    }

    // ------------------------------------

    IEnumerator ChipmunkToTeleport(int x_column, int y_row)
    {
        // x_column and y_row are board coordinates starting at 1. The entry cell is freed at once,
        // before any animation.
        teleported = true;
        BoardManager.arrayBlock[(int)transform.position.x - 1, (int)transform.position.y - 1] = 0;
        BoardManager.arrayChipmunks[(int)transform.position.x - 1, (int)transform.position.y - 1] = null;

        // The entry portal sprite is hidden while the chipmunk enters. For levels numbered below
        // BoardManager.firstSandLevel, both portals also play disappear animations.
        BoardManager.arrayPortals[(int)transform.position.x - 1, (int)transform.position.y - 1].GetComponent<SpriteRenderer>().enabled = false;
        if (int.Parse(GameManager.levelNumber) < BoardManager.firstSandLevel)
        {
            BoardManager.arrayPortals[x_column - 1, y_row - 1].GetComponent<Animator>().Play("disappear");
            BoardManager.arrayPortals[(int)transform.position.x - 1, (int)transform.position.y - 1].GetComponent<Animator>().Play("quickdisappear");
        }

        animator.Play("portalin");
        GameManager.soundManager.GetComponent<SoundManager>().PlayPortalIn();
        // Play takes effect on the next animator update, so the state info still shows the old
        // state at first. The loop waits for portalin before reading the length, so the wait
        // matches that clip.
        do
        {
            yield return null;
        } while (!animator.GetCurrentAnimatorStateInfo(0).IsName("portalin"));

        yield return new WaitForSeconds(animator.GetCurrentAnimatorStateInfo(0).length);
        BoardManager.arrayPortals[(int)transform.position.x - 1, (int)transform.position.y - 1].GetComponent<SpriteRenderer>().enabled = true;
        if (int.Parse(GameManager.levelNumber) < BoardManager.firstSandLevel)
        {
            BoardManager.arrayPortals[(int)transform.position.x - 1, (int)transform.position.y - 1].GetComponent<Animator>().Play("appear");
        }
        // Board coordinates are used directly as the local position, so cell 3,2 becomes (3, 2,
        // 0).
        transform.localPosition = new Vector3(x_column, y_row, 0f);
        // The exit cell is claimed before the exit animation, so other scans treat it as occupied
        // during it.
        BoardManager.arrayBlock[x_column - 1, y_row - 1] = 1;
        BoardManager.arrayChipmunks[x_column - 1, y_row - 1] = gameObject.tag;
        BoardManager.arrayPortals[x_column - 1, y_row - 1].GetComponent<SpriteRenderer>().enabled = false;

        GameManager.soundManager.GetComponent<SoundManager>().PlayPortalOut();
        animator.Play("portalout");
        do
        {
            yield return null;
        } while (!animator.GetCurrentAnimatorStateInfo(0).IsName("portalout"));

        yield return new WaitForSeconds(animator.GetCurrentAnimatorStateInfo(0).length);
        if (int.Parse(GameManager.levelNumber) < BoardManager.firstSandLevel)
        {
            BoardManager.arrayPortals[x_column - 1, y_row - 1].GetComponent<Animator>().Play("quickappear");
        }
        BoardManager.arrayPortals[x_column - 1, y_row - 1].GetComponent<SpriteRenderer>().enabled = true;
        teleported = false;
        // The move continues from the exit in the same direction. The scan starts at the cell next
        // to the exit portal.
        TryToMove(lastDirection);
    }
    // ------------------------------------

    IEnumerator SwitchLever()
    {
        // Reads the lever at the chipmunk's cell, which is where it landed.
        BoardManager.arrayLevers[(int)transform.position.x - 1, (int)transform.position.y - 1].GetComponent<SpriteRenderer>().enabled = false;
        BoardManager.arrayLevers[(int)transform.position.x - 1, (int)transform.position.y - 1].GetComponent<Animator>().Play("inactive");

        GameManager.soundManager.GetComponent<SoundManager>().PlayLever();
        animator.Play("switch");
        do
        {
            yield return null;
        } while (!animator.GetCurrentAnimatorStateInfo(0).IsName("switch"));
        yield return new WaitForSeconds(animator.GetCurrentAnimatorStateInfo(0).length);
        BoardManager.arrayLevers[(int)transform.position.x - 1, (int)transform.position.y - 1].GetComponent<SpriteRenderer>().enabled = true;
        // Every house of this chipmunk's colour is activated. Its colour is copied into
        // arrayHousesString, which CheckLevelFinished needs to match the chipmunk tag on that
        // cell.
        for (int i = BoardManager.rows; i > 0; i--)
        {
            for (int j = 1; j < BoardManager.columns + 1; j++)
            {
                if (BoardManager.arrayHousesBoardObjects[j - 1, i - 1] != null)
                {
                    if (BoardManager.arrayHousesBoardObjects[j - 1, i - 1].type == "house")
                    {
                        if (BoardManager.arrayHousesBoardObjects[j - 1, i - 1].dircol ==
                            gameObject.tag)
                        {
                            BoardManager.arrayHousesString[j - 1, i - 1] =
                                BoardManager.arrayHousesBoardObjects[j - 1, i - 1].dircol;
                            BoardManager.arrayHouses[j - 1, i - 1].GetComponent<Animator>().Play("active");
                        }
                    }
                }
            }
        }

        // Removing the lever from arrayObjects stops later scans from treating the cell as a
        // landing point, so the lever works once.
        BoardManager.arrayObjects[(int)transform.position.x - 1, (int)transform.position.y - 1] = null;
        TryToMove(lastDirection);
    }
    
    // ------------------------------------

    IEnumerator CleanWay()
    {
        // Follows the same animation pattern as SwitchLever, applied to the barrier under the
        // chipmunk.
        BoardManager.arrayBarriers[(int)transform.position.x - 1, (int)transform.position.y - 1].GetComponent<SpriteRenderer>().enabled = false;
        BoardManager.arrayBarriers[(int)transform.position.x - 1, (int)transform.position.y - 1].GetComponent<Animator>().Play("inactive");

        GameManager.soundManager.GetComponent<SoundManager>().PlayBarrier();
        animator.Play("clean");
        do
        {
            yield return null;
        } while (!animator.GetCurrentAnimatorStateInfo(0).IsName("clean"));
        yield return new WaitForSeconds(animator.GetCurrentAnimatorStateInfo(0).length);
        BoardManager.arrayBarriers[(int)transform.position.x - 1, (int)transform.position.y - 1].GetComponent<SpriteRenderer>().enabled = true;
        // Once the entry is gone, chipmunks of other colours no longer stop before this cell,
        // because the obstacle test in TryToMove looks for a barrier in arrayObjects.
        BoardManager.arrayObjects[(int)transform.position.x - 1, (int)transform.position.y - 1] = null;
        TryToMove(lastDirection);
    }

    // ------------------------------------

    private void CheckWaitingChipmunks()
    {
        // Two or more chipmunks parked on arrows at once reports the achievement as complete.
        if (BoardManager.arrayWaitingChipmunksList.Count >= 2)
        {
            AchievementManager.reportProgress("ACHIEVEMENT_ID_FLOCK_OF_CHIPMUNKS", 100.0f);
        }

        // Each waiting chipmunk retries its stored direction in list order. One that still cannot
        // move stays listed and does nothing.
        for (int i = 0; i < BoardManager.arrayWaitingChipmunksList.Count; i++)
        {
            int waiting = BoardManager.arrayWaitingChipmunksList.Count;
            BoardManager.arrayWaitingChipmunksList[i].GetComponent<SwipeManagerMouse>()
                .TryToMove(BoardManager.arrayWaitingChipmunksListDirection[i]);
            // A chipmunk that moves leaves the lists, and the next one takes its index.
            if (BoardManager.arrayWaitingChipmunksList.Count < waiting)
            {
                // Example: with A and B listed, A moves and the count drops from 2 to 1. i goes
                // back to -1 and then to 0, so B is tried next.
                i--;
            }
        }
    }

    // ------------------------------------

    private void CheckLevelFinished()
    {
        // Starts true and is cleared by the first mismatching cell. The outer break then skips the
        // remaining columns.
        bool checker = true;

        // The grid is checked as BoardManager.columns by rows cells, so the board arrays must be at
        // least that size. A cell matches only when both arrays hold the same value: every house
        // needs its own colour's chipmunk, and every chipmunk must stand on such a house.
        for (int i = 0; i < BoardManager.columns; i++)
        {
            if (!checker)
            {
                break;
            }
            for (int j = 0; j < BoardManager.rows; j++)
            {
                if (BoardManager.arrayChipmunks[i, j] != BoardManager.arrayHousesString[i, j])
                {
                    checker = false;
                    break;
                }
            }
        }

        // A win starts the closing sequence. Otherwise nothing happens.
        if (checker)
        {
            StartCoroutine("LevelIsComplete");
        }
    }

    // ------------------------------------

    IEnumerator LevelIsComplete()
    {
        
        // Stored in PlayerPrefs and set to 1 on every completion.
        PlayerPrefs.SetInt("timeFactor", 1);

        // Reports the share of the level time left as a whole percent. With levelCommonTime 120
        // and myTimer 30, (120 minus 30) times 100 divided by 120 gives 75. Integer division
        // truncates, and a timer above the common time gives a negative value.
        AnalyticsManager.LevelComplete(GameManager.levelNumber, ((BoardManager.levelCommonTime - (int)GameManager.myTimer)*100) / BoardManager.levelCommonTime);

        // The first completion creates the counter at 0. Each later one adds 2.
        if (PlayerPrefs.HasKey("adcounter"))
        {
            PlayerPrefs.SetInt("adcounter", PlayerPrefs.GetInt("adcounter") + 2);
        }
        else PlayerPrefs.SetInt("adcounter", 0);

        // Pausing stops the idle fidget, and with swipe off, input is blocked during the closing
        // animation.
        GameManager.gameIsPaused = true;
        BoardManager.swipeEnable = false;

        if (int.Parse(GameManager.levelNumber) == 1)
        {
            Debug.Log("Achievemnt 1 unlocked!");
            AchievementManager.reportProgress("ACHIEVEMENT_ID_FIRST_LEVEL", 100.0f);
        }
        // levelNumber is held as a string, so it is parsed, incremented and turned back into text
        // before saving. Level 7 becomes 8.
        GameManager.levelNumber = (int.Parse(GameManager.levelNumber) + 1).ToString();
        Debug.Log(GameManager.levelNumber);
        GameManager.SavePlayerLevel();

        // i counts down from the starting number of chipmunks, so the loop runs once per chipmunk
        // while a random one is removed from the list each time.
        int i = BoardManager.arrayChipmunksList.Count;
        while (i > 0)
        {
            // Integer Random.Range excludes the upper bound, so any index from 0 to Count minus 1
            // can be picked.
            int chipmunkNumber = UnityEngine.Random.Range(0, BoardManager.arrayChipmunksList.Count);
            GameObject chipmunk = BoardManager.arrayChipmunksList[chipmunkNumber];
            
            // The house under the chipmunk is hidden while the gohome animation plays over it,
            // then shown again.
            BoardManager.arrayHouses[(int)chipmunk.transform.position.x - 1, (int)chipmunk.transform.position.y - 1].GetComponent<SpriteRenderer>().enabled = false;
            GameManager.soundManager.GetComponent<SoundManager>().PlayHome();
            chipmunk.GetComponent<Animator>().Play("gohome");
            // Waits until the animator has left idle, meaning gohome has begun, before reading the
            // clip length.
            do
            {
                yield return null;
            } while (chipmunk.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("idle"));

            yield return new WaitForSeconds(chipmunk.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
            BoardManager.arrayHouses[(int) chipmunk.transform.position.x - 1, (int) chipmunk.transform.position.y - 1]
                .GetComponent<SpriteRenderer>().enabled = true;
            // The chipmunk stays in the scene but is hidden.
            chipmunk.GetComponent<SpriteRenderer>().enabled = false;
            BoardManager.arrayChipmunksList.RemoveAt(chipmunkNumber);

            i--;
        }

        // Music is lowered before the completion menu appears and its sound plays.
        GameManager.gameIsPaused = true;
        GameManager.soundManager.GetComponent<SoundManager>().MusicQuiet();
        CompleteMenu.ShowMenu();
        GameManager.soundManager.GetComponent<SoundManager>().PlayLevelComplete();
    }

    // ------------------------------------

    IEnumerator ChipmunkWaiting()
    {
        // checker is never changed inside the loop, so the coroutine runs until the object is
        // destroyed or the coroutine is stopped.
        int checker = 0;
        while (checker == 0)
        {
            // Integer Random.Range excludes the maximum, so the wait is 1 to 4 whole seconds.
            int waitTime = UnityEngine.Random.Range(1, 5);
            yield return new WaitForSeconds(waitTime);
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("idle"))
            {
                // Yields values 0 to 3, so the fidget plays on about one check in four, and only
                // while the chipmunk is idle, not moving and the game is not paused.
                int time = UnityEngine.Random.Range(0, 4);
                if (!GameManager.gameIsPaused && !isMoving && time == 0)
                {
                    animator.Play("wait");
                }
            }
        }
    }

    // ------------------------------------
}
