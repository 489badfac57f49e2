/*
 * Serialized asset array with a uniformly random pick; the int Random.Range excludes Length, and
 * an empty array throws.
 */
using UnityEngine;

public class AssetBank<T> : MonoBehaviour
{
   
    [SerializeField]
    private T[] m_items;

    public T GetRandom()
    {
        return m_items[Random.Range(0, m_items.Length)];
    }

}
