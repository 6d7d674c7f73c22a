/*
 * Turns a collider on layer 9 into a touch button that forwards press and release events to a
 * receiver through SendMessage. ButtonUpdater raycasts the pointer and sends Press, Release and
 * FocusOut to the button it hits. _AutoUpdate is a separate path that reads the mouse directly.
 * Focus changes drive a ButtonBehaviour, which darkens the button by default.
 */
using UnityScript.Lang;
using UnityEngine;
using Boo.Lang.Runtime;

[AddComponentMenu("DL/Comps/Button")]
[RequireComponent(typeof(Collider))]
public class Button : MonoBehaviour{
    public GameObject receiver;
    public Renderer targetRenderer;
    Camera renderCamera;
    public string onPress;
    public string onRelease;
    public string onReleaseOutside;
    public string onStaticRelease;
    public bool isPressing = false;
    public bool hasDragged = false;
    public ButtonBehaviour behaviour;
    public Texture mainTexture;
    public Texture alternativeTexture;
    Collider colliderCache;
    private bool touchCheck = false;
    private bool pressed = false;
    private Vector3 pressPosition = Vector3.zero;
    private bool focused = false;

    public virtual void Awake(){
        useGUILayout = false;
        // Ensures the shared ButtonUpdater exists to raycast input and message this button.
        ButtonUpdater.Init();
        colliderCache = collider;
        if(renderer != null) mainTexture = renderer.material.mainTexture;
        colliderCache.isTrigger = false;
        renderCamera = GameObject.FindWithTag("CameraUI").camera;
        // targetRenderer must be set before SetBehaviour, because Setup copies it into the
        // behaviour.
        targetRenderer = gameObject.renderer;
        SetBehaviour(new ButtonBehaviourDarken());
        if(receiver == null)
            receiver = gameObject;
        enabled = false;
    }

    public virtual void _AutoUpdate(){
        // Once the pointer moves more than 500 screen pixels from the press point, the press
        // counts as a drag and the button unfocuses. A release inside the button still sends
        // onRelease, but not onStaticRelease.
        if(pressed && !hasDragged && !(Vector3.Distance(pressPosition, Input.mousePosition) <= 500)){
            hasDragged = true;
            FocusOut();
        }
        // pressed follows the mouse button even when the press misses this button. A press that
        // starts elsewhere never sets isPressing.
        if(Input.GetMouseButtonDown(0) && !pressed){
            pressed = true;
            if(ValidatePosition(Input.mousePosition)){
                pressPosition = Input.mousePosition;
                isPressing = true;
                hasDragged = false;
                FocusIn();
                Send(onPress);
            }
        }
        if(Input.GetMouseButtonUp(0) && pressed){
            pressed = false;
            if(isPressing){
                // On release over this button: onRelease, unfocus, then onStaticRelease only if no
                // drag happened. On release elsewhere: onReleaseOutside.
                if(ValidatePosition(Input.mousePosition)){
                    Send(onRelease);
                    FocusOut();
                    if(!hasDragged)
                        Send(onStaticRelease);
                    hasDragged = false;
                } else
                    Send(onReleaseOutside);
            }
            isPressing = false;
        }
    }

    public virtual void Press(){
        FocusIn();
        Send(onPress);
    }

    public virtual void Release(){
        Send(onRelease);
        FocusOut();
    }

    /// <summary>
    /// Skips a null receiver or an empty name, and passes this Button as the message argument so
    /// handlers can tell which button fired.
    /// </summary>
    public virtual void Send(string msg){
        if(receiver == null) return;
        if(msg == null || msg == string.Empty) return;
        receiver.SendMessage(msg, this, SendMessageOptions.DontRequireReceiver);
    }

    public virtual bool ValidatePosition(Vector3 vector){
        return ValidatePosition(vector.x, vector.y);
    }

    /// <summary>
    /// Casts from the UI camera up to 200 units against layer 9 only. It succeeds only when the
    /// closest hit is this button's own collider, so an overlapping button in front wins.
    /// </summary>
    public virtual bool ValidatePosition(float positionX, float positionY){
        var camera = renderCamera ? renderCamera : GameObject.FindWithTag("CameraUI").camera;
        var ray = camera.ScreenPointToRay(new Vector3(positionX, positionY, 0));
        var hit = new RaycastHit();
        return Physics.Raycast(ray, out hit, 200, 1 << 9) && hit.collider == colliderCache;
    }

    public virtual void SetAlternativeTexture(){
        renderer.material.mainTexture = alternativeTexture;
    }

    public virtual void SetMainTexture(){
        renderer.material.mainTexture = mainTexture;
    }

    public virtual void FocusIn(){
        // The focused flag makes repeated calls run the behaviour hook once. Example:
        // ButtonUpdater's FocusOut followed by the FocusOut inside Release.
        if(focused) return;
        focused = true;
        if(!RuntimeServices.EqualityOperator(behaviour, null))
            behaviour.OnPress();
    }

    public virtual void FocusOut(){
        if(!focused) return;
        focused = false;
        if(!RuntimeServices.EqualityOperator(behaviour, null))
            behaviour.OnRelease();
    }

    public virtual void SetBehaviour(ButtonBehaviour behaviour){
        this.behaviour = behaviour;
        if(RuntimeServices.EqualityOperator(behaviour, null)) return;
        behaviour.Setup(gameObject, targetRenderer);
    }

    /// <summary>
    /// Finds the object by name among active objects and reuses its Button or adds one. It replaces
    /// the behaviour only when one is given, so a null keeps the default darkening.
    /// </summary>
    static public Button SetupButton(string gameObjectName, GameObject receiver, string onPress, string onRelease, ButtonBehaviour behaviour){
        var gameObject = GameObject.Find(gameObjectName);
        var button = gameObject.GetComponent(typeof(Button)) as Button;
        if(button == null)
            button = gameObject.AddComponent(typeof(Button)) as Button;
        button.receiver = receiver;
        button.onPress = onPress;
        button.onRelease = onRelease;
        if(!RuntimeServices.EqualityOperator(behaviour, null))
            button.SetBehaviour(behaviour);
        return button;
    }

    /// <summary>
    /// The short forms leave onPress empty, which Send ignores.
    /// </summary>
    static public Button SetupButton(string gameObjectName, GameObject receiver, string onRelease){
        return SetupButton(gameObjectName, receiver, string.Empty, onRelease, null);
    }

    static public Button SetupButton(string gameObjectName, GameObject receiver, string onRelease, ButtonBehaviour behaviour){
       return SetupButton(gameObjectName, receiver, string.Empty, onRelease, behaviour);
    }
}
