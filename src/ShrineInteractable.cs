/*
 * An offering shrine for three temple items. Awake resets luddite2_talked, and Update enables the
 * colliders of the ancient, game and ring objects once that entry reads "True". While luddite2 is
 * "on", using the shrine accepts the item named by lastCheckedItem (1 ancient, 2 game, 3 ring),
 * which TemplePickup sets from its index, if that item's flag is "True". The other two items are
 * then cleared and hidden, the offering is recorded and luddite3 is set to "on". Finally the
 * shrine plays its clip and deactivates.
 */
using UnityEngine;

public class ShrineInteractable : Interactable
{
    public AudioClip clip;

    public GameObject ancient;
    public GameObject game;
    public GameObject ring;

    public int lastCheckedItem;
    bool turnedOn;

    void Awake()
    {
        DPek.Raconteur.Static.Vars["luddite2_talked"] = "False";
    }

    void Update()
    {
        // turnedOn makes this happen once, so the colliders are enabled a single time rather than
        // every frame.
        if (DPek.Raconteur.Static.Vars["luddite2_talked"] == "True" && !turnedOn)
        {
            ancient.GetComponent<Collider>().enabled = true;
            game.GetComponent<Collider>().enabled = true;
            ring.GetComponent<Collider>().enabled = true;
            turnedOn = true;
            
        }


        Debug.Log(lastCheckedItem);
    }

    public override void Interact(PlayerController pc)
    {
        if (DPek.Raconteur.Static.Vars["luddite2"] == "on")
        {
            bool offered = false;

            // Both checks are needed: with lastCheckedItem 1 but temple_item_ancient "False", no
            // branch matches, nothing is offered and the shrine stays active.
            if ("True" == DPek.Raconteur.Static.Vars["temple_item_ancient"] && 1 == lastCheckedItem)
            {
                DPek.Raconteur.Static.Vars["temple_item_game"] = "False";
                game.SetActive(false);
                DPek.Raconteur.Static.Vars["temple_item_ring"] = "False";
                ring.SetActive(false);
                offered = true;
            }
            else if ("True" == DPek.Raconteur.Static.Vars["temple_item_game"] &&2 == lastCheckedItem)
            {
                DPek.Raconteur.Static.Vars["temple_item_ancient"] = "False";
                ancient.SetActive(false);
                DPek.Raconteur.Static.Vars["temple_item_ring"] = "False";
                ring.SetActive(false);
                offered = true;
            }
            else if ("True" == DPek.Raconteur.Static.Vars["temple_item_ring"] && 3 == lastCheckedItem)
            {
                DPek.Raconteur.Static.Vars["temple_item_game"] = "False";
                game.SetActive(false);
                DPek.Raconteur.Static.Vars["temple_item_ancient"] = "False";
                ancient.SetActive(false);
                offered = true;
            }

            if (offered)
            {
                DPek.Raconteur.Static.Vars["luddite_item_offered"] = "True";
                DPek.Raconteur.Static.Vars["luddite3"] = "on";
                // PlayClipAtPoint plays from its own temporary object, so the sound continues
                // after the shrine is deactivated.
                AudioSource.PlayClipAtPoint(clip, transform.position);
                gameObject.SetActive(false);
            }
        }
    }

    public override string GetHoverText()
    {
        if (DPek.Raconteur.Static.Vars["luddite2"] == "on")
        { 
            return "Offer item to shrine";
        }

        return string.Empty;
    }

}
