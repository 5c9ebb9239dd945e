// Stand-in for the phone's share sheet: only what the game calls.
using UnityEngine;

public class Share : MonoBehaviour
{
    public int shares_asked;

    public void share_game()
    {
        shares_asked++;
        Debug.Log("share sheet asked for");
    }
}
