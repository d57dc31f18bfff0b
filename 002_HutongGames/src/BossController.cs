/*
 * Opens a boss room chosen by name and swaps the progress UI for a boss health bar starting at 5;
 * CloseRoom reverses all of this. If no room in listRoom matches the name, the first room is used.
 * BeAttacked has the health bar take a hit and resets it when SetHealth returns true.
 */
using UnityEngine;

public class BossController : MonoBehaviour
{
    public HealthBoss healthUI;
    public GameObject progressUI;
    public GameObject boder;
    
    public GameObject[] listRoom;

    private GameObject bossChosen;

    public void RoomBuilder(string name)
    {
        boder.SetActive(true);
        bossChosen = listRoom[0];
        for (int i=0; i < listRoom.Length; i++)
        {
            if (name.Equals(listRoom[i].name))
            {
                bossChosen = listRoom[i];
                break;
            }
        }

        bossChosen.SetActive(true);
        progressUI.SetActive(false);
        healthUI.gameObject.SetActive(true);
        healthUI.InitHealth(5);
    }

    public void CloseRoom()
    {

        for (int i = 0; i < listRoom.Length; i++)
        {
            listRoom[i].SetActive(false);
        }
       
        healthUI.gameObject.SetActive(false);
        progressUI.SetActive(true);
        boder.SetActive(false);
    }

    public void BeAttacked()
    {
        if (healthUI.SetHealth())
        {
            ResetHealth();
        }
    }
    public void ResetHealth()
    {
        healthUI.ResetHealth();
    }
    public void InitHealth(int count)
    {
        healthUI.InitHealth(count);
    }

}
