/*
 * Base component; its virtual CompleteAttachTrap does nothing unless overridden.
 */
using DLL_DataTables.InGames;
using UnityEngine;

public class AttachTrap : MonoBehaviour
{
    public virtual void CompleteAttachTrap()
    {
    }
}
