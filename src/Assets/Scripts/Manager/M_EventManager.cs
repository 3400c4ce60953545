/// <summary>
/// Scene-local singleton over the library EventManager. A second instance destroys only its own
/// component, and the Instance setter ignores assignments.
/// </summary>
public class M_EventManager : NorvelixLibrary.EventManager.EventManager {
    private static M_EventManager instance = null;
    public static M_EventManager Instance {
        get {
            return(instance);
        }

        set {
        }
    }

    private void Awake() {
        if( instance == null ) {
            instance = this;
        } else {
            DestroyImmediate(this);
        }
    }
}
