/// <summary>
/// Declares the named value sets used across the program: touch-control and game or session states,
/// easing curve kinds, transform and audio properties, platforms, stage availability, tricks and
/// gameplay report events. Each enum is marked serializable so fields of these types can be stored
/// with the objects that hold them.
/// </summary>
[System.Serializable]
public enum AudioProperty {
    VOLUME,
}
[System.Serializable]
public enum ConstraintAxis {
    X,
    Y,
    Z,
}
[System.Serializable]
public enum ControlState {
    WaitingForFirstTouch,
    WaitingForSecondTouch,
    MovingCharacter,
    WaitingForMovement,
    ZoomingCamera,
    RotatingCamera,
    WaitingForNoFingers,
}

/// <summary>
/// Values are implicit, counting from LINEAR = 0 in declaration order, so inserting a member
/// mid-list shifts every later number, e.g. BOUNCE_OUT is 13.
/// </summary>
[System.Serializable]
public enum Curve {
    LINEAR,
    SINE_IN,
    SINE_OUT,
    SINE_INOUT,
    EXPO_IN,
    EXPO_OUT,
    EXPO_INOUT,
    ELASTIC_IN,
    ELASTIC_OUT,
    ELASTIC_INOUT,
    BACK_IN,
    BACK_OUT,
    BACK_INOUT,
    BOUNCE_OUT,
}

[System.Serializable]
public enum GUITextureProperty {
    ALPHA
}

[System.Serializable]
public enum GameState {
    SLEEPING,
    PREPARE,
    RUNNING,
    FINISHED,
    LOST,
}

[System.Serializable]
public enum MovieMode {
    NORMAL,
    LOOP,
    YOYO,
}

[System.Serializable]
public enum Platform {
    IPHONE,
    IPAD,
    ANDROID,
}

/// <summary>
/// Numbers are fixed explicitly from 0 to 20, so reordering members keeps each event's integer;
/// editing a number changes what any cast or stored value means.
/// </summary>
[System.Serializable]
public enum Report {
    START = 0, 
    FINISH = 1, 
    LOSE = 2, 
    TRICK = 3, 
    OLLIE = 4, 
    SPEED_UP = 5, 
    SLOW_DOWN = 6, 
    AIR_SPEED_UP = 7, 
    AIR_SLOW_DOWN = 8, 
    GRIND_START = 9, 
    GRIND_FINISH = 10, 
    DROP_TRICK = 11, 
    DROP_FALL = 12, 
    GROUND_TOUCH = 13, 
    GROUND_LEAVE = 14, 
    IMPULSE = 15, 
    ANIMAL = 16, 
    COIN = 17, 
    SUPERTRICK_START = 18, 
    SUPERTRICK_FINISH = 19, 
    DID_SUPERTRICK = 20,
}

/// <summary>
/// Lists the same five states in the same order as GameState, so matching positions share an
/// integer, e.g. RUNNING is 2 in both.
/// </summary>
[System.Serializable]
public enum SessionState {
    SLEEPING,
    PREPARING,
    RUNNING,
    FINISHED,
    LOST,
}

[System.Serializable]
public enum StageState {
    OPENED,
    LOCKED,
    BLOCKED,
}

/// <summary>
/// X here is 5, unlike ConstraintAxis.X, which is 0.
/// </summary>
[System.Serializable]
public enum TransformProperty {
    POSITION,
    LOCAL_POSITION,
    ANGLE,
    LOCAL_ANGLE,
    LOCAL_SCALE,
    X,
    Y,
    Z,
    ROTX,
    ROTY,
    ROTZ,
    SCALEX,
    SCALEY,
    SCALEZ,
}

[System.Serializable]
public enum Trick {
    SPIN,
    FLIP,
    SWITCH,
    SWITCH_OLLIE,
    JAPAN_AIR,
    SWITCH_900,
}
