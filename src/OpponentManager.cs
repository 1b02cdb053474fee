/*
 * Counts checkpoint hits for an opponent outside race mode and ends the run once any counter
 * reaches TargetPoints. On a trigger with a CheckPoint-tagged object, one counter goes up and
 * NextTargetPoint is called on the CheckPointsManager that is found, which activates the next
 * checkpoint and destroys the current one. Update then compares the counters every frame.
 */
using UnityEngine;

public class OpponentManager : MonoBehaviour
{
    public bool IsRace;
    public bool IS1stOpp; 
    public bool Is2ndOpp;
    public bool Is3rdOpp; 
    public int TargetPoints;
    public int OppPoints;
    public int Opp2Points;
    public int Opp3Points;
    bool isGameFinish;

    void OnTriggerEnter(Collider other)
    {
        if(!IsRace)
        {
            if(other.tag == "CheckPoint")
            {
                // The flags are tested in order, so an instance with several set only counts
                // toward the first. Each instance keeps its own counters.
                if(IS1stOpp)
                {                    
                    OppPoints ++ ;
                    FindObjectOfType<CheckPointsManager>().NextTargetPoint();
                }
                else if(Is2ndOpp) 
                {                    
                    Opp2Points ++ ;
                    FindObjectOfType<CheckPointsManager>().NextTargetPoint();
                }
                else if(Is3rdOpp)
                {                   
                    Opp3Points ++;
                    FindObjectOfType<CheckPointsManager>().NextTargetPoint();
                }
            }
        }
    }    
    void Update()
    {
        if(!IsRace)
        {
            // Checked every frame; PlayerManager starts the completion on the first call only. With
            // TargetPoints left at 0 it holds from the first frame.
            if(OppPoints==TargetPoints || Opp2Points==TargetPoints || Opp3Points==TargetPoints )           
            {                     
                // An opponent reached the target first, so the player is recorded as second before
                // completion is requested.
                FindObjectOfType<CheckPointsManager>().Position =2; 
                FindObjectOfType<PlayerManager>().CheckForCompletion();
            }       
        }       
    }
}
