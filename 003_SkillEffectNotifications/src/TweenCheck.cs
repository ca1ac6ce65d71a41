/*
 * Component whose Start and Update are empty and do nothing.
 */
using UnityEngine;

public class TweenCheck : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
        
    }
}
