using UnityEngine;

public class IntroFlow : MonoBehaviour {   //Work on intro cut scene

    public static IntroFlow Instance { get; private set; }

    private Animator[] anims;   //All cut scene animations

    void Awake(){
        Instance = this;
        anims = GetComponentsInChildren<Animator>();
    }

    /// <summary>
    /// Invoke calls by method name, so renaming show1, show2, show3 or Begin silently breaks the
    /// cut scene.
    /// </summary>
    public void showIntro(){   //Show intro
        MusicManager.Instance.PlayTrainMusic();
        CameraManager.Instance.activateCutScene("Intro");
        Invoke("show1", 1);  //Show intro screen 1 in 1 second
        Invoke("show2", 2.25f);  //Show intro screen 2 in 2.25 second
        Invoke("show3", 3.5f);  //Show intro screen 3 in 3.5 second
        // 6.97 seconds lets the long third screen play before gameplay starts.
        Invoke("Begin", 6.97f);  //Begin tutorial level in 6.97 second
    }
    /// <summary>
    /// Relies on child Animator order from GetComponentsInChildren; at least three are needed.
    /// </summary>
    void show1(){
        anims[0].enabled = true;  //show intro screen 1
        anims[0].Play("show");
    }
    void show2(){
        anims[1].enabled = true; //show intro screen 2
        anims[1].Play("show");
    }
    void show3(){
        anims[2].enabled = true; //show intro screen 3
        anims[2].Play("show_long");
    }
    void Begin(){   //Go to gameplay
        // Saved before gameplay starts, so the flag is set even if the tutorial is quit.
        Saving.setData(Saving.Player.info, "intro", "1");  //Save tutorial completion
        IngameFlow.Instance.Begin(); //Begin tutorial gameplay
    }
}
