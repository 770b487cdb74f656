/*
 * Opens and closes a pit through its Animator; closing clears IsPitOpen and the shared
 * EndlessDodge flag 0.3 seconds after the trigger.
 */
using UnityEngine;

public class ForestLava : MonoBehaviour
{
    public bool IsPitOpen;

    public void OpenPit()
    {
        IsPitOpen = true;
        GetComponent<Animator>().SetTrigger("open");
    }

    public void ClosePit()
    {
        GetComponent<Animator>().SetTrigger("close");

        // Invoke finds the method by its name string, so renaming MarkAsClosedPit breaks this
        // without a compile error.
        Invoke("MarkAsClosedPit", 0.3f);
    }

    private void MarkAsClosedPit()
    {
        IsPitOpen = false;
        EndlessDodge.Instance.IsForestLavaOpen = false;
    }
}
