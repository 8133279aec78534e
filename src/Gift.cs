/*
 * Holds only the gift's kind, which CreateGift in ManagerController sets to a random 0 to 6.
 */
using UnityEngine;

public class Gift : MonoBehaviour {
    public int IdGift;
}
