/*
 * Plays a zoom-in on the first camera when the battle scene wakes, then moves the game from READY
 * to START once the zoom ends. Awake picks a target field of view that widens with the warrior
 * count. It configures the camera's TweenFOV to zoom from a wide start toward that value and
 * schedules the start sound. The tween calls EndOfFov when it finishes.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour
{

    public Camera[] arrayCamera;

    readonly float fovConst = 0.3f;
    readonly float defaultFov = 25.0f;

    private void Awake()
    {
        int type = 2;
        if (type == 2)
        {
            float fov = defaultFov;
            // Each warrior beyond four widens the view by fovConst: for example, 7 warriors gives
            // a gap of 3, so fov is 25 + 0.9 = 25.9.
            if (GV.gMyWarriorCount > 4)
            {
                int imgap = GV.gMyWarriorCount - 4;
                fov = defaultFov + (imgap * fovConst);
            }

            TweenFOV tFOV = arrayCamera[0].transform.gameObject.GetComponent<TweenFOV>();
            tFOV.to = fov;
            tFOV.from = defaultFov + 20.0f;
            tFOV.callWhenFinished = "EndOfFov";

            //first battle
            if (GV.bFirstBattle == false)
            {
                GV.bFirstBattle = true;
                tFOV.delay = 3.0f;
                // On the first battle the camera is set to the wide start value at once, so the
                // 3-second tween delay shows the wide view. The sound plays at 2 seconds, before
                // the zoom starts.
                arrayCamera[0].fieldOfView = defaultFov + 20.0f;

                Invoke("setStartSound", 2.0f);
            }
            else
            {
                Invoke("setStartSound", 0.1f);
            }
            // Without this receiver, the callWhenFinished name "EndOfFov" would not reach this
            // object.
            tFOV.eventReceiver = gameObject;
            tFOV.PlayForward();
        }
    }

    private void setStartSound()
    {
        AccountManager.instance._audio.battleStartSound();
    }

   

    void Start()
    {
    }

    private void EndOfFov()
    {
        // Only the READY state advances; any other state is left unchanged.
        if(GameManager.instance.mGameState == GameManager.GAMESTATE.READY)
        {
            GameManager.instance.mGameState = GameManager.GAMESTATE.START;
        }
    }    
}
