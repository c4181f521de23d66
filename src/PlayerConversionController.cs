/*
 * Moves the camera and player between the menu, game, death and customize poses. ConversionTo is
 * the single switch. The menu and death poses snap instantly through the Utils setters, while
 * entering the game or customize tweens rotation, position and field of view with iTween. Start
 * puts everything into the menu pose, and the OnStartRun event of WindowsController, subscribed in
 * Awake, drives the menu-to-game transition. Reset puts the player back at the menu position and
 * blocks running without disabling any component.
 */
using UnityEngine;

public class PlayerConversionController : MonoBehaviourSingleton<PlayerConversionController> 
{
    /// <summary>
    /// These are the poses ConversionTo handles. DIE_TO_GAME snaps the player back to the default
    /// game pose, whereas MAIN_MENU_TO_GAME tweens into it.
    /// </summary>
    public enum ConversionType
    {
        MENU,
        MAIN_MENU_TO_GAME,
        DIE,
        DIE_TO_GAME,
        START,
        CUSTOMIZE
    }

    public PlayerCamera cameraSmoothFollow;
    public Vector3 cameraRotationInGame;
    public Vector3 cameraRotationInMenu;
    public Vector3 cameraPositionInMenu;

    public GameObject playerOrientObject;
    
    public Vector3 playerRotationInGame;
    public Vector3 playerPositionInMenu;
    public Vector3 playerRotationInMenu;
    public Vector3 playerAngleWhenDie;
    public Vector3 playerPositionInDie;
    public Vector3 playerPositionInDefault;

    // Customize
    public Vector3 CameraPoritionInCustomize;
    public Vector3 CameraRotationInCustomize;
    public Vector3 PlayerRotationInCustomize;
    
    Vector3     _shadowPosition;
    
    void Awake()
    {
        // Requires the WindowsController singleton to be reachable already during Awake.
        MonoBehaviourSingleton<WindowsController>.Instance.OnStartRun += OnStartRun;
    }

    void Start()
    {
        ConversionTo(ConversionType.MENU);
    }
    
    public void RotateCamera(float _angle)
    {
        // Tweens only the y Euler angle to the given value over 1 s with linear easing. x and z
        // keep their current values.
        iTween.RotateTo(cameraSmoothFollow.gameObject, iTween.Hash(
                                                        "y", _angle, 
                                                        "time", 1f, 
                                                        "easetype", iTween.EaseType.linear
                                                        ));
    }

    private void OnPlayerBeginRun()
    {
    }
    
    private void OnStartRun()
    {
         ConversionTo(ConversionType.MAIN_MENU_TO_GAME);
    }

    private void OnPlayerReturnMainMenuState()
    {
        ConversionTo(ConversionType.MENU);
    }

    public void ConversionTo(ConversionType _type)
    { 
        switch (_type)
        {
            case ConversionType.MENU:
                {
                    // Running tweens are stopped first, so a half-finished game or customize
                    // transition cannot keep moving the camera or player after the snap.
                    iTween.Stop(cameraSmoothFollow.gameObject);
                    iTween.Stop(MonoBehaviourSingleton<MainPlayer>.Instance.gameObject);
                    // Smooth follow is turned off so it cannot pull the camera away from the fixed
                    // menu pose.
                    cameraSmoothFollow.enabled = false;
                    
                    // 80 matches the from value of the field-of-view tween in MAIN_MENU_TO_GAME,
                    // so entering the game starts from the menu view.
                    Camera.main.fieldOfView = 80;
                    
                    Utils.SetRotation(cameraSmoothFollow.transform, cameraRotationInMenu);
                    Utils.SetPosition(cameraSmoothFollow.transform, cameraPositionInMenu);
                    Utils.SetRotation(playerOrientObject.transform, playerRotationInMenu);
                    // This positions the controller's own transform, while the orient object below
                    // is placed in world space.
                    Utils.SetPosition(transform, playerPositionInMenu);
                    Utils.SetPosition(playerOrientObject.transform, playerPositionInDefault, Space.World);
                    
                    // MainPlayer stays disabled in the menu until MAIN_MENU_TO_GAME enables it
                    // again.
                    MonoBehaviourSingleton<MainPlayer>.Instance.enabled = false;

                    MonoBehaviourSingleton<MainPlayer>.Instance.transform.eulerAngles = Vector3.zero;
                    MonoBehaviourSingleton<Crab>.CachedTransform.eulerAngles = Vector3.zero;
                    
                    break;
                }
            case ConversionType.START:
                {
                    cameraSmoothFollow.IsSmoothDistance = false;
                    
                    break;
                }
            case ConversionType.MAIN_MENU_TO_GAME:
                {
                    // Undoes the MENU setup: running is allowed, and MainPlayer and smooth follow
                    // are enabled again before the camera tweens start.
                    MonoBehaviourSingleton<MainPlayer>.Instance.IsCanRun = true;
                    
                    MonoBehaviourSingleton<MainPlayer>.Instance.enabled = true;

                    cameraSmoothFollow.enabled = true;

					cameraSmoothFollow.IsSmoothDistance = true;
                    // Field of view goes from 80 to 60 over 2 s. iTween calls UpdateFOV on this
                    // object with the current value, for example 70 at 1 s.
                    iTween.ValueTo(gameObject, iTween.Hash("easetype", iTween.EaseType.linear, "from", 80f, "to", 60f,
                                                            "time", 2f, "onupdate", "UpdateFOV"));
                    iTween.RotateTo(cameraSmoothFollow.gameObject, iTween.Hash("rotation", cameraRotationInGame, "islocal", false,
                                                            "time", 2f, "easetype", iTween.EaseType.linear));
                    // The player turns in 0.5 s, four times faster than the 2 s camera swing.
                    iTween.RotateTo(playerOrientObject, iTween.Hash("rotation", playerRotationInGame, "islocal", false,
                                                            "time", 0.5f,
                                                            "easetype", iTween.EaseType.linear));
                    break;  
                }
            case ConversionType.CUSTOMIZE:
                {
                    // The camera's rotation and position tween over 1 s and the player's rotation
                    // over 0.5 s. Smooth follow is left in whatever state it was.
                    iTween.RotateTo(cameraSmoothFollow.gameObject, iTween.Hash("rotation", CameraRotationInCustomize,
                                                                           "islocal", false, "time", 1f, "easetype",
                                                                           iTween.EaseType.linear));
                    iTween.RotateTo(playerOrientObject, iTween.Hash("rotation", PlayerRotationInCustomize, "islocal", false,
                                                                        "time", 0.5f,
                                                                        "easetype", iTween.EaseType.linear));
                    iTween.MoveTo(cameraSmoothFollow.gameObject, iTween.Hash("position", CameraPoritionInCustomize,
                                                                             "isLocal", false, "time", 1f, "easetype",
                                                                             iTween.EaseType.linear));
                    break;
                }
            case ConversionType.DIE:
                {
                    // The death pose is applied at once, with the angle in local space and the
                    // position in world space.
                    playerOrientObject.transform.localEulerAngles = playerAngleWhenDie;
                    Utils.SetPosition(playerOrientObject.transform, playerPositionInDie, Space.World);
                    
                    break;
                }
            case ConversionType.DIE_TO_GAME:
                {
                    Utils.SetPosition(playerOrientObject.transform, playerPositionInDefault, Space.World);
                    Utils.SetRotation(playerOrientObject.transform, playerRotationInGame);
                    
                    break;     
                }
        }
    }

    public void Reset(bool isResetWhenRun)
    {
        // MainPlayer moves to the menu position, while the orient object takes the in-game
        // rotation and the default world position.
        MonoBehaviourSingleton<MainPlayer>.Instance.transform.position = MonoBehaviourSingleton<PlayerConversionController>.Instance.playerPositionInMenu;
        
        Utils.SetRotation(playerOrientObject.transform, playerRotationInGame);
        Utils.SetPosition(playerOrientObject.transform, playerPositionInDefault, Space.World);
        // Running stays blocked until MAIN_MENU_TO_GAME sets IsCanRun again.
        MonoBehaviourSingleton<MainPlayer>.Instance.IsCanRun = false;
        
        Utils.SetPosition(cameraSmoothFollow.transform, cameraPositionInMenu);
    }

    /// <summary>
    /// Callback for the field-of-view tween. iTween finds it by the string name UpdateFOV, so
    /// renaming it breaks the tween.
    /// </summary>
    public void UpdateFOV(float _value)
    {
        Camera.main.fieldOfView = _value;
    }
}
