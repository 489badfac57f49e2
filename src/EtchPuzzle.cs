/*
 * Holds the scene references for an etching puzzle, and on request calls Refresh on each assigned
 * EtchMaterial in array order.
 */
using UnityEngine;

public class EtchPuzzle : MonoBehaviour
{
    public EtchMaterial[] etchMaterials;
    public GameObject start;
    public GameObject end;
    private Vector3[] positions = new Vector3[2];
    public float accuracy = 0.06f;
    public GameObject positionToStand;
    public GameObject focus;

    /// <summary>
    /// Returns the two-element array itself rather than a copy, so a caller's writes change this
    /// puzzle's positions.
    /// </summary>
    public Vector3[] Positions()
    {
        return positions;
    }

    public void RefreshMaterials()
    {
        for (int i = 0; i < etchMaterials.Length; i++)
        {
            etchMaterials[i].Refresh();
        }
    }

}
