/*
 * Scene-local singleton holding the game's audio sources: one BGM source and thirteen effect
 * sources, each a public field that must be assigned. BGMPlayControl starts or stops the BGM.
 * MuteControl sets the mute flag on either the BGM alone or on all effect sources together.
 */
using UnityEngine;

public class M_SoundManager : MonoBehaviour {
    public AudioSource birth;
    public AudioSource birthSong;
    public AudioSource capture;
    public AudioSource click;
    public AudioSource error;
    public AudioSource frog;
    public AudioSource gain;
    public AudioSource interaction;
    public AudioSource objectSet;
    public AudioSource rain;
    public AudioSource sunshine;
    public AudioSource sunshineBefore;
    public AudioSource water;

    /// <summary>
    /// Kept apart from the effect sources; both control methods treat it separately.
    /// </summary>
    public AudioSource BGM;

    private static M_SoundManager instance = null;
    public static M_SoundManager Instance {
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
            // A duplicate removes only this component, leaving its GameObject and audio sources in
            // place.
            DestroyImmediate(this);
        }
    }

    public void BGMPlayControl(bool isPlay) {
        if(isPlay) {
            BGM.Play();
        } else if(!isPlay) {
            BGM.Stop();
        }
    }

    /// <summary>
    /// isBgm selects the group and isMute the state. For example, (false, true) mutes all thirteen
    /// effects and leaves BGM unchanged, so music and effects are toggled independently.
    /// </summary>
    public void MuteControl(bool isBgm, bool isMute) {
        if(isMute) {
            if(isBgm) {
                BGM.mute = true;
            }

            if(!isBgm) {
                birth.mute = true;
                birthSong.mute = true;
                capture.mute = true;
                click.mute = true;
                error.mute = true;
                frog.mute = true;
                gain.mute = true;
                interaction.mute = true;
                objectSet.mute = true;
                rain.mute = true;
                sunshine.mute = true;
                sunshineBefore.mute = true;
                water.mute = true;
            }
        } else if(!isMute) {
            if(isBgm) {
                BGM.mute = false;
            }

            if(!isBgm) {
                birth.mute = false;
                birthSong.mute = false;
                capture.mute = false;
                click.mute = false;
                error.mute = false;
                frog.mute = false;
                gain.mute = false;
                interaction.mute = false;
                objectSet.mute = false;
                rain.mute = false;
                sunshine.mute = false;
                sunshineBefore.mute = false;
                water.mute = false;
            }
        }
    }
}
