/*
 * Exposes static UI settings: font sizes derived from the smaller screen dimension, and three
 * boolean flags stored as string entries in the shared DPek.Raconteur.Static.Vars dictionary.
 * Setters store "True" to turn a flag on and remove the key to turn it off, so a missing key reads
 * as false.
 */
using UnityEngine;

/// <summary>
/// This object will be static because its accessed everywhere
/// Retrieve the Static (Raconteur) variable collection and read the values for
/// settings concerning fonts and button layout preferences.
/// Defining the code once here will hopefully eliminate
/// error later.
/// </summary>
public class SettingsManager
{
    public static int FontSize
    {
        get
        {
            int min = Mathf.Min(Screen.width, Screen.height);
            // For a 1920 by 1080 screen, integer division gives 1080 / 35 = 30.
            return min / 35;
        }
    }
    
    public static int TitleSize
    {
        get
        {
            int min = Mathf.Min(Screen.width, Screen.height);
            // The same 1080 screen gives a title size of 360.
            return min / 3;
        }
    }
    
    public static bool Inverted
    {
        get
        {
            bool inverted = false;
            
            if(DPek.Raconteur.Static.Vars.ContainsKey("setting-inverted"))
            {
                // Any stored value other than the exact string "True" reads as false.
                inverted = (DPek.Raconteur.Static.Vars["setting-inverted"] == "True");
            }
            
            return inverted;
        }
        set
        {
            if(value == true)
            {
                DPek.Raconteur.Static.Vars["setting-inverted"] = "True";
            }
            else
            {
                // Removing the key instead of storing a false value leaves it absent, which the
                // getter already treats as false.
                DPek.Raconteur.Static.Vars.Remove("setting-inverted");
            }
        }
    }
    
    public static bool Dyslexic
    {
        get
        {
            bool dyslexic = false;
            
            if(DPek.Raconteur.Static.Vars.ContainsKey("setting-dyslexic"))
            {
                dyslexic = (DPek.Raconteur.Static.Vars["setting-dyslexic"] == "True");
            }
            
            return dyslexic;
        }
        set
        {
            if(value == true)
            {
                DPek.Raconteur.Static.Vars["setting-dyslexic"] = "True";
            }
            else
            {
                DPek.Raconteur.Static.Vars.Remove("setting-dyslexic");
            }
        }
    }
    
    public static bool UsingController
    {
        get
        {
            bool controller = false;
            
            if(DPek.Raconteur.Static.Vars.ContainsKey("setting-usingController"))
            {
                // Unlike the other flags, the key only has to be present to count as true,
                // whatever its value.
                controller = true;
            }
            
            return controller;
        }
        set
        {
            if(value == true)
            {
                DPek.Raconteur.Static.Vars["setting-usingController"] = "True";
            }
            else
            {
                DPek.Raconteur.Static.Vars.Remove("setting-usingController");
            }
        }
    }
}
