using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class BasicPlayerMove : MonoBehaviour
{
    public Player Player;
    public float Speed = .1f;

    public MoveDirection CurrentDirection;

    public MoveDirection JoytickDirection;
    public bool IsMoving;
    public float CellSize = 0.36f;
    public float CurrentMoveSpeed;
    private List<Vector3> _directAngles = new List<Vector3>
    {
        new Vector3(0,0,0),
        new Vector3(0,0,180),
        new Vector3(0,0,-90),
        new Vector3(0,0,90)
    };
    public List<DrawRaycast> Raycasts;
    public bool moving;
    /// <summary>
    /// moving is the tween lock: true means idle and a new step may begin.
    /// </summary>
    public BasicPlayerMove()
    {
        moving = true;
    }
    // Use this for initialization
    public virtual void Start()
    {
        GenDrawRaycast();
        Player = GetComponent<Player>();
    }

    // Update is called once per frame
    public virtual void Update()
    {
        foreach (DrawRaycast raycast in Raycasts)
        {
            raycast.CheckCollition();
        }
    }

    /// <summary>
    /// Returns whether the path is clear, even when a step is already running and no new move
    /// starts. The facing still updates either way.
    /// </summary>
    public virtual bool Move(MoveDirection direction)
    {
        IsMoving = true;
        CurrentDirection = direction;
        foreach (DrawRaycast raycast in Raycasts)
        {
            raycast.CheckCollition();
        }
        bool canMoveNextPos = true;

        // is Can Move
        if (Raycasts != null)
        {
            // Exactly two probes face each direction in GenDrawRaycast, so an array of 2 is
            // enough.
            DrawRaycast[] bodyRaycasts = new DrawRaycast[2];
            int count = 0;
            bool isBodyCheck = false;
            foreach (DrawRaycast raycast in Raycasts)
            {
                if (raycast.Direction == direction)
                {
                    bodyRaycasts[count] = raycast;
                    count++;
                    isBodyCheck = true;
                }
            }
            if (isBodyCheck)
            {
                // Either probe on the leading edge being hit blocks the move.
                if (bodyRaycasts[0].Hit || bodyRaycasts[1].Hit)
                {
                    IsMoving = false;
                } else if (bodyRaycasts[0].Hit || (bodyRaycasts[1] == null))
                {
                    IsMoving = false;
                }

            }

        }

        if (IsMoving && moving)
        {
            moving = false;
            // The step is 0.12 units over 0.1 s. This is a third of the default CellSize of 0.36,
            // so it takes three steps to cross a cell.
            transform.DOMove(transform.position + GetDirectionVector(direction) * 0.12f, 0.1f).SetEase(Ease.Linear).OnComplete(()=> 
            {
                moving = true;
            });
        }
        CurrentDirection = direction;
        if (CurrentDirection == MoveDirection.Left)
        {
            // Facing angles around z: up 0, down 180, right -90, left 90.
            Player._ani.transform.eulerAngles = _directAngles[3];
        } else if (CurrentDirection == MoveDirection.Right)
        {
            Player._ani.transform.eulerAngles = _directAngles[2];
        }
        else if (CurrentDirection == MoveDirection.Up)
        {
            Player._ani.transform.eulerAngles = _directAngles[0];
        }
        else if (CurrentDirection == MoveDirection.Down)
        {
            Player._ani.transform.eulerAngles = _directAngles[1];
        }
        
        return IsMoving;
    }

    private Vector3 GetDirectionVector(MoveDirection direction)
    {
        switch (direction)
        {
            case MoveDirection.Up:
                return Vector2.up;
            case MoveDirection.Down:
                return Vector2.down;
            case MoveDirection.Left:
                return Vector2.left;
            case MoveDirection.Right:
                return Vector2.right;
            default:
                return Vector2.zero;
        }
    }

    /// <summary>
    /// Eight edge probes, two per side, each sitting a quarter cell from the centre of its side.
    /// For a cell of 0.36, the top probes are at x ±0.09 and y 0.18, and each box is 0.18 along the
    /// edge by 0.001 thick.
    /// </summary>
    private void GenDrawRaycast()
    {
        Vector2 size = new Vector2(CellSize, CellSize) / 2;
        GenDrawRaycast(new Vector2(size.x / 2, size.y), MoveDirection.Up, MoveDirection.Right, new Vector2(CellSize / 2, 0.001f));
        GenDrawRaycast(new Vector2(size.x, size.y / 2), MoveDirection.Right, MoveDirection.Up, new Vector2(0.001f, CellSize / 2));
        GenDrawRaycast(new Vector2(-size.x / 2, size.y), MoveDirection.Up, MoveDirection.Left, new Vector2(CellSize / 2, 0.001f));
        GenDrawRaycast(new Vector2(-size.x, size.y / 2), MoveDirection.Left, MoveDirection.Up, new Vector2(0.001f, CellSize / 2));

        GenDrawRaycast(new Vector2(size.x / 2, -size.y), MoveDirection.Down, MoveDirection.Right, new Vector2(CellSize / 2, 0.001f));
        GenDrawRaycast(new Vector2(size.x, -size.y / 2), MoveDirection.Right, MoveDirection.Down, new Vector2(0.001f, CellSize / 2));
        GenDrawRaycast(new Vector2(-size.x / 2, -size.y), MoveDirection.Down, MoveDirection.Left, new Vector2(CellSize / 2, 0.001f));
        GenDrawRaycast(new Vector2(-size.x, -size.y / 2), MoveDirection.Left, MoveDirection.Down, new Vector2(0.001f, CellSize / 2));


    }

    /// <summary>
    /// Raycasts must already be an initialised list, since probes are appended to it. Probes become
    /// children of the mover and report to it through Actor.
    /// </summary>
    private void GenDrawRaycast(Vector2 position, MoveDirection direction, MoveDirection directionPredict, Vector2 box)
    {
        DrawRaycast rayBody = new GameObject(string.Format("Raycast{0}{1}", direction, directionPredict))
            .AddComponent<DrawRaycast>();
        rayBody.transform.SetParent(transform);
        rayBody.transform.localPosition = position*1.000001f;
        rayBody.Direction = direction;
        rayBody.DirectionPredict = directionPredict;
        rayBody.Actor = this;
        Raycasts.Add(rayBody);
        rayBody.BoxSize = box;
    }
}
