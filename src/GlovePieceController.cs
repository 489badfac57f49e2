/*
 * Each frame, enables glove mesh pieces according to which glove level value the shared static
 * variable table holds, checking level 3 first so the highest level present wins.
 */
using UnityEngine;

public class GlovePieceController : MonoBehaviour
{
    /// <summary>
    /// Both arrays are read at indices 0 and 1, so each needs at least two renderers.
    /// </summary>
    public SkinnedMeshRenderer[] m_pieceOne;
    public SkinnedMeshRenderer[] m_pieceTwo;
    public GameObject m_pieceThree;

    void Start()
    {
        
    }

    void Update()
    {
        // ContainsValue searches the table's values, not its keys; if no level value is present,
        // no branch runs and the pieces keep their last state.
        if (DPek.Raconteur.Static.Vars.ContainsValue("GloveLevel3"))
        {
            m_pieceOne[0].enabled = true;
            m_pieceOne[1].enabled = true;
            m_pieceTwo[0].enabled = true;
            m_pieceTwo[1].enabled = true;
            m_pieceThree.SetActive(true);
        }
        else if (DPek.Raconteur.Static.Vars.ContainsValue("GloveLevel2"))
        {
            m_pieceOne[0].enabled = true;
            m_pieceOne[1].enabled = true;
            m_pieceTwo[0].enabled = true;
            m_pieceTwo[1].enabled = true;
            m_pieceThree.SetActive(false);
        }
        else if (DPek.Raconteur.Static.Vars.ContainsValue("GloveLevel1"))
        {
            m_pieceOne[0].enabled = true;
            m_pieceOne[1].enabled = true;
            m_pieceTwo[0].enabled = false;
            m_pieceTwo[1].enabled = false;
            m_pieceThree.SetActive(false);
        }
    }
}
