/*
 * Uses iTween to rock this object by 0.25 on x and back, endlessly, after 0.4 s.
 */
using UnityEngine;

public class RotateSample : MonoBehaviour
{
  
	void Start()
    {
        iTween.RotateBy(gameObject, iTween.Hash("x", .25, "easeType", "easeInOutBack", "loopType", "pingPong", "delay", .4));
    }

}
