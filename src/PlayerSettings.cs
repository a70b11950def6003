/*
 * ScriptableObject holding the display, audio and input-binding values that DataManager saves as
 * XML. A new instance has every number at zero, including all volumes, fullscreen off and empty
 * binding lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PlayerSettings : ScriptableObject
{
    //Video settings
    public bool fullscreenMode;

    public int screenWidth;
    public int screenHeight;
    public int refreshRate;

    //Audio settings
    public float masterAudioVol;
    public float musicAudioVol;
    public float interfaceAudioVol;
    public float soundAudioVol;
    public float voiceAudioVol;

    //Input mapping data
    public List<InputKey> savedInputKeys = new List<InputKey>();
    public List<InputAxis> savedInputAxes = new List<InputAxis>();   
}
