/*
 * Blinks Pilot and Ssv once when the scene starts. Start launches a coroutine that hides both
 * after one second, toggles them every second, and leaves them hidden after five seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StartSetting : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(ReadytoStart());
    }

    IEnumerator ReadytoStart()
    {
        yield return new WaitForSeconds(1.0f);

        Pilot.SetActive(false);
        Ssv.SetActive(false);

        yield return new WaitForSeconds(1.0f);

        Pilot.SetActive(true);
        Ssv.SetActive(true);

        yield return new WaitForSeconds(1.0f);

        Pilot.SetActive(false);
        Ssv.SetActive(false);

        yield return new WaitForSeconds(1.0f);

        Pilot.SetActive(true);
        Ssv.SetActive(true);

        yield return new WaitForSeconds(1.0f);


        Pilot.SetActive(false);
        Ssv.SetActive(false);



    }

    /// <summary>
    /// Assigned in the Inspector. Both must be set, or the first toggle throws.
    /// </summary>
    public GameObject Pilot;        //ForStartSetting
    public GameObject Ssv;          //ForStartSetting
}
