/*
 * When the saved "Camera" preference is 1, Awake moves the player to m_destination, hides
 * m_disabledItem, sets glove_level in Static.Vars and switches the player to running. In every
 * case, Start shows the right glove again two seconds later.
 */
using UnityEngine;
using System.Collections;

public class DynamicSceneController : MonoBehaviour {
    public PlayerController m_player;
    public GameObject m_destination;
    public GameObject m_disabledItem;
    // Use this for initialization
    void Awake()
    {
        if (PlayerPrefs.GetInt("Camera") == 1)
        {
            m_player.transform.position = m_destination.transform.position;
            m_disabledItem.SetActive(false);
            DPek.Raconteur.Static.Vars["glove_level"] = "GloveLevel2";
            m_player.TargetSpeedMode = PlayerController.SpeedMode.RUN;
        }
        
    }

    void Start ()
    { 
       StartCoroutine(giveBackGlove());
    }


    IEnumerator giveBackGlove()
    {
        yield return new WaitForSeconds(2);
        m_player.GloveController.HideRight = false;
    }
    // Update is called once per frame
    void Update () 
    {
	    
	}
}
