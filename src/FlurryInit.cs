/*
 * Unity calls Start once, which hands all setup to init.
 */
using UnityEngine;

public class FlurryInit : MonoBehaviour
{


    void Start()
    {
        init();
    }

    void init()
    {

    }
}
