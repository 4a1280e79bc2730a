/*
 * Moves a gate between two configured positions and reports whether troops stand right beside it.
 * The gold handlers call MoveGate to toggle it and call AreaClear before spawning a troop at the
 * gate.
 */
using UnityEngine;


public class GateHandler : MonoBehaviour
{
    public Vector3 position1;
    public Vector3 position2;
    public int currentPosition;

    public bool AreaClear()
    {
        Vector2 origin = transform.position;
        // Both rays reach 0.5 units and hit only the Troop layer, so a troop within half a unit on
        // either side blocks spawning.
        RaycastHit2D left = Physics2D.Raycast(origin, new Vector2(-1, 0), 0.5f, LayerMask.GetMask("Troop"));
        RaycastHit2D right = Physics2D.Raycast(origin, new Vector2(1, 0), 0.5f, LayerMask.GetMask("Troop"));
        
        if (left.collider == null && right.collider == null)
        {
            Debug.Log("No obstruction detected");
            return true;
        }
        Debug.Log("Obstruction detected");
        return false;
    }

    public void MoveGate()
    {
        // Only values 1 and 2 move the gate, so currentPosition must start at 1 or 2; any other
        // value leaves the gate where it is.
        if (currentPosition == 1)
        {
            transform.position = position2;
            currentPosition = 2;
        }
        else if (currentPosition == 2)
        {
            transform.position = position1;
            currentPosition = 1;
        }
    }
}
