using UnityEngine;

public class LivesUI : MonoBehaviour {   //Code for lives UI on gameplay

    public static LivesUI Instance { get; private set; }

    [SerializeField] private Animator anim;

    void Awake(){
        Instance = this;
    }
    public void UpdateLives(){  //Update lives UI display
        anim.enabled = true;
        // The state name is built from the count, such as "show3", so the Animator needs a state
        // for each lives value.
        anim.Play("show" + LivesManager.lives.ToString(), -1, 0);  //Show lives requied
    }
    public void Hide(){   //Hide lives UI
        anim.enabled = true;
        anim.Play("hide", -1, 0);
    }
    public void DeductLive(){    //If mistake happened
        anim.enabled = true;

        // Expects lives already reduced, so "loose2" plays the move from three lives to two.
        if (LivesManager.lives > 1){  //If player still got lives after subtject lives
            anim.Play("loose" + LivesManager.lives.ToString());  //Lose one life
        }else if (LivesManager.lives == 1){   //If player only have 1 life left after subtract live
            anim.Play("show" + LivesManager.lives.ToString());  //Update to 1 life
        }else{   //Otherwise stay on 0 life / game over
            anim.Play("stay");
        }
    }
}
