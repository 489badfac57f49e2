/*
 * Checks the shared Static.Vars table each frame and fires an Animator trigger for every cue name
 * found among its values. After each trigger it sets the entry named by m_animationIndex to
 * "idle". Cue names are hashed once in Awake, so Update passes ints to SetTrigger.
 */
using UnityEngine;
using DPek.Raconteur;

public class AnimationController : MonoBehaviour
{
    Animator anim;
    public string m_animationIndex;
	public string[] m_animationCues;

	int[] m_animHash;

	void Awake() 
	{ 
		// Matches m_animationCues index for index, so Update can use one index into both arrays.
		m_animHash = new int[m_animationCues.Length];
		for (int i = 0; i < m_animHash.Length; ++i)
		{
			m_animHash[i] = Animator.StringToHash(m_animationCues[i]);   
		}
	}
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < m_animationCues.Length; ++i)
        {
            if (Static.Vars.ContainsValue(m_animationCues[i]))
            {
                anim.SetTrigger(m_animHash[i]);
				Static.Vars[m_animationIndex] = "idle";
            }
        }
    }
}
