/*
 * A static event hub: any code can call a Trigger method to raise the help-request, open-help or
 * close-help event, and every handler added elsewhere runs without either side holding a
 * reference.
 */
using UnityEngine;

public class GEM {

    public static event GameEvents OnHelpRequest;

    public static void TriggerHelpRequest()
    {
        // Invoking an event with no subscribers would throw, so the null check skips it.
        if (OnHelpRequest != null)
        {
            OnHelpRequest();
        }
    }


    public static event GameEvents OnCloseHelp;
    public static void TriggerCloseHelp()
    {
        if (OnCloseHelp != null)
        {
            OnCloseHelp();
        }
    }

    public static event GameEvents OnOpenHelp;
    public static void TriggerOpenHelp()
    {
        if (OnOpenHelp != null)
        {
            OnOpenHelp();
        }
    }

    public delegate void GameEvents();
}
