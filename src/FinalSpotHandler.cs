/*
 * On the first Player entry into this trigger, disables the player's HeroCtrl and, two seconds
 * later, raises LevelCompleteHandler and hides the second child's skinned mesh.
 */
using UnityEngine;
using System.Collections;

public class FinalSpotHandler : MonoBehaviour
{

    public delegate void LevelComplete();
    public static event LevelComplete LevelCompleteHandler;
    /// <summary>
    /// Latches true on first entry so repeat triggers are ignored.
    /// </summary>
    bool once;
    void OnTriggerEnter(Collider other)
    {
        if (other.tag.Equals("Player") && !once)
        {
            once = true;
            other.gameObject.GetComponent<HeroCtrl>().enabled = false;
            StartCoroutine(CompleteLevel());
        }
    }

    IEnumerator CompleteLevel()
    {
      
        yield return new WaitForSeconds(2);
        if (LevelCompleteHandler != null)
            LevelCompleteHandler();
        transform.GetChild(1).GetComponent<SkinnedMeshRenderer>().enabled = false;
    }
}
