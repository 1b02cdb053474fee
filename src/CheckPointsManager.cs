/*
 * Runs a race checkpoint trigger that, while IsRace is set, moves a chain of checkpoints forward
 * and, at the final checkpoint, ranks the player by the finishing slots opponents have already
 * claimed. At a non-final checkpoint the player turns on the next checkpoint object and removes
 * this one, while opponents only turn on the next one. At the final checkpoint each opponent
 * claims the lowest free slot from first to third. The player takes the next free slot, shows it
 * in PositionText, asks PlayerManager to check completion and sets IsRaceFinish, which blocks
 * every later arrival.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheckPointsManager : MonoBehaviour
{
    public GameObject ActiveNextCheck;
    public Text PositionText;
    public int Position;
    public bool IsRaceFinish;
    public bool is1stPosAssign;

    public bool Is2ndPosAssign; 
    public bool Is3rdPosAssign; 
    public bool IsPlayerFirst; 

    public bool IsFinalCheckPoint;    
    public bool IsRace;  

    void OnTriggerEnter(Collider other)
    {
        if(IsRace)
        {          
            if (other.tag == "Opponent" || other.tag == "Opponent2" || other.tag == "Opponent3")
            {              
                // Opponents leave this checkpoint in place so the player still has to reach it.
                if(!IsRaceFinish && !IsFinalCheckPoint)
                    ActiveNextCheck.SetActive(true);
            }
            if(other.tag=="Player")
            {
                if (!IsFinalCheckPoint && !IsRaceFinish)
                { 
                    ActiveNextCheck.SetActive(true);                   
                    // The player's pass removes the checkpoint, so NextTargetPoint-style lookups
                    // find the newly activated one.
                    Destroy(gameObject);
                }

                else if (IsFinalCheckPoint && !IsRaceFinish)
                {
                    // The player reaches this branch once, since IsRaceFinish is set below, so
                    // IsPlayerFirst is still false in the second-place test. Example: two
                    // opponents finished first, so first and second are claimed and Position
                    // becomes 3. With all three taken it becomes 4.
                    if (!is1stPosAssign)
                    {
                        Position = 1;
                        is1stPosAssign = true;
                        IsPlayerFirst = true;
                    }
                    else if (!Is2ndPosAssign && !IsPlayerFirst)
                    {
                        Position = 2;
                        Is2ndPosAssign = true;
                    }
                    else if (!Is3rdPosAssign)
                    {
                        Position = 3;
                        Is3rdPosAssign = true;
                    }
                    else
                    {
                        Position = 4;
                    }
                    PositionText.text = "Pos : " + Position;
                    FindObjectOfType<PlayerManager>().CheckForCompletion();
                    IsRaceFinish = true;  
                    print("here");

                }
            }
            if (other.tag == "Opponent" || other.tag == "Opponent2" || other.tag == "Opponent3")
            {
                if (IsFinalCheckPoint && !IsRaceFinish)
                {
                    // IsPlayerFirst is set only when the player finished first. That also sets
                    // IsRaceFinish, so this block does not run after it. An opponent arriving with
                    // all three slots taken claims nothing.
                    if (!is1stPosAssign && !IsPlayerFirst)
                    {                        
                        is1stPosAssign = true;
                    }
                    else if (!Is2ndPosAssign)
                    {
                        Is2ndPosAssign = true;
                    }
                    else if (!Is3rdPosAssign)
                    {
                        Is3rdPosAssign = true;
                    }
                    print("here1");
                }
            }
        }
    }

    public void NextTargetPoint()
    {
        ActiveNextCheck.SetActive(true);
        Destroy(gameObject);
    }
}
