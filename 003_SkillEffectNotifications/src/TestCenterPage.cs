/*
 * Registers the empty OnCenterPage as the UICenterOnChild onCenter handler, replacing any handler
 * already set, so centering triggers nothing.
 */
using UnityEngine;

public class TestCenterPage : MonoBehaviour
{
    public UICenterOnChild comp;


    void Awake()
    {
        GetComponent<UICenterOnChild>().onCenter = OnCenterPage;
    }

    public void OnCenterPage(GameObject go)
    {
    }

}
