/*
 * Holds waypoints, hands them out as an endless back-and-forth sequence, and draws the path in the
 * editor.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PathMove : MonoBehaviour {
    public Transform[] Points;

    /// <summary>
    /// This yields forever, so callers pull points with MoveNext. With points A, B, C the order is
    /// A, B, C, B, A, B, and so on. A single point repeats, because the clamp keeps index at 0.
    /// </summary>
    public IEnumerator<Transform> GetPaths()
    {
        if(Points == null || Points.Length < 1)
        {
            yield break;
        }

        int direction = 1;
        int index = 0;
        while (true)
        {
            yield return Points[index];
            if(index <= 0)
            {
                direction = 1;
            }
            else if(index >= Points.Length - 1)
            {
                direction = -1;
            }
            index = Mathf.Clamp(index + direction, 0, Points.Length - 1);
        }
        
    }

    public void OnDrawGizmos()
    {
        if(Points == null || Points.Length <2)
        {
            return;
        }
        for(int i = 1; i< Points.Length; i ++)
        {
            Gizmos.DrawLine(Points[i - 1].position, Points[i].position);
        }
    }
}
