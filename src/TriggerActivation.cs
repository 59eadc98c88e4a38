/*
 * Sets the inside flag on the PlaneController of seventeen scene objects, found by name, when any
 * collider enters this trigger, and clears the flag again on exit for only the first two of them.
 * The objects are looked up by name on every trigger event rather than cached, so renaming or
 * removing one in the scene changes which platforms are reached.
 */
using UnityEngine;

public class TriggerActivation : MonoBehaviour
{
    /// <summary>
    /// These fields hold the latest lookup results, and each trigger method reassigns the ones it
    /// uses before reading them, so their earlier values never matter.
    /// </summary>
    GameObject movingObject1;
    GameObject movingObject2;
    GameObject movingObject3;
    GameObject movingObject4;
    GameObject movingObject5;
    GameObject movingObject6;
    GameObject movingObject7;
    GameObject movingObject8;
    GameObject movingObject9;
    GameObject movingObject10;
    GameObject movingObject11;
    GameObject movingObject12;
    GameObject movingObject13;
    GameObject movingObject14;
    GameObject movingObject15;
    GameObject movingObject16;
    GameObject movingObject17;


    /// <summary>
    /// Runs for any collider, since other is never checked, so any object that enters sets every
    /// flag.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        // GameObject.Find returns null when no active object has that name, and the GetComponent
        // call below then throws, so the method stops before any flag is set.
        movingObject1 = GameObject.Find("floating_platform1");
        movingObject2 = GameObject.Find("floating_platform2");
        movingObject3 = GameObject.Find("floating_platform3");
        movingObject4 = GameObject.Find("floating_platform4");
        movingObject5 = GameObject.Find("floating_platform5");
        movingObject6 = GameObject.Find("floating_platform6");
        movingObject7 = GameObject.Find("floating_platform7");
        movingObject8 = GameObject.Find("floating_platform8");
        movingObject9 = GameObject.Find("floating_platform9");
        movingObject10 = GameObject.Find("floating_platform10");
        movingObject11 = GameObject.Find("floating_platform11");
        movingObject12 = GameObject.Find("floating_platform12");
        movingObject13 = GameObject.Find("floating_platform13");
        movingObject14 = GameObject.Find("floating_platform14");
        movingObject15 = GameObject.Find("floating_platform15");
        movingObject16 = GameObject.Find("floating_platform16");
        movingObject17 = GameObject.Find("floating_platform17");

        PlaneController script_moving1 = movingObject1.GetComponent<PlaneController>();
        PlaneController script_moving2 = movingObject2.GetComponent<PlaneController>();
        PlaneController script_moving3 = movingObject3.GetComponent<PlaneController>();
        PlaneController script_moving4 = movingObject4.GetComponent<PlaneController>();
        PlaneController script_moving5 = movingObject5.GetComponent<PlaneController>();
        PlaneController script_moving6 = movingObject6.GetComponent<PlaneController>();
        PlaneController script_moving7 = movingObject7.GetComponent<PlaneController>();
        PlaneController script_moving8 = movingObject8.GetComponent<PlaneController>();
        PlaneController script_moving9 = movingObject9.GetComponent<PlaneController>();
        PlaneController script_moving10 = movingObject10.GetComponent<PlaneController>();
        PlaneController script_moving11 = movingObject11.GetComponent<PlaneController>();
        PlaneController script_moving12 = movingObject12.GetComponent<PlaneController>();
        PlaneController script_moving13 = movingObject13.GetComponent<PlaneController>();
        PlaneController script_moving14 = movingObject14.GetComponent<PlaneController>();
        PlaneController script_moving15 = movingObject15.GetComponent<PlaneController>();
        PlaneController script_moving16 = movingObject16.GetComponent<PlaneController>();
        PlaneController script_moving17 = movingObject17.GetComponent<PlaneController>();
        // The flags are set only after all seventeen lookups have run, so one missing platform
        // leaves every flag unchanged rather than only some of them.
        script_moving1.inside = true;
        script_moving2.inside = true;
        script_moving3.inside = true;
        script_moving4.inside = true;
        script_moving5.inside = true;
        script_moving6.inside = true;
        script_moving7.inside = true;
        script_moving8.inside = true;
        script_moving9.inside = true;
        script_moving10.inside = true;
        script_moving11.inside = true;
        script_moving12.inside = true;
        script_moving13.inside = true;
        script_moving14.inside = true;
        script_moving15.inside = true;
        script_moving16.inside = true;
        script_moving17.inside = true;
    }
    /// <summary>
    /// Clears inside on floating_platform1 and floating_platform2 only, so platforms three to
    /// seventeen keep the value set on entry.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        movingObject1 = GameObject.Find("floating_platform1");
        movingObject2 = GameObject.Find("floating_platform2");

        PlaneController script_moving1 = movingObject1.GetComponent<PlaneController>();
        PlaneController script_moving2 = movingObject2.GetComponent<PlaneController>();
        // Both lookups happen before either assignment, so a missing name throws before either
        // flag changes.
        script_moving1.inside = false;
        script_moving2.inside = false;
    }
}
