/*
 * Empty component; attaching it does nothing at start.
 */
using UnityEngine;

public class MainMenuEntryPoint: MonoBehaviour{
    public void Start()
    {

    }
}
