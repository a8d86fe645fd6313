/*
 * Rocks the object around its Y axis by a sine of time, with a random phase for each object.
 */
using UnityEngine;

public class BoatRollScript : MonoBehaviour
{
    protected float _random;

    private void Start ()
    {    
        _random = Random.Range(-50, 50);
    }

    private void Update ()
    {    
        gameObject.transform.Rotate(0, Mathf.Sin( Time.time + _random) / 50, 0);
    }
}
