// Stand-in for the GUI Animator asset (GUIAnim, GUIAnimSystem): it keeps the timing groups the
// scripts set and records whether the element has moved in or out; it plays no tween.
using System;
using UnityEngine;

public class GUIAnim : MonoBehaviour {
    public GUIAnimTiming m_FadeIn = new GUIAnimTiming();
    public GUIAnimTiming m_FadeOut = new GUIAnimTiming();
    public GUIAnimTiming m_ScaleIn = new GUIAnimTiming();
    public GUIAnimTiming m_ScaleOut = new GUIAnimTiming();
    public bool IsIn;

    public void MoveIn(GUIAnimSystem.eGUIMove move) {
        IsIn = true;
    }

    public void MoveOut(GUIAnimSystem.eGUIMove move) {
        IsIn = false;
    }
}

[Serializable]
public class GUIAnimTiming {
    public float Delay;
}

public class GUIAnimSystem {
    public enum eGUIMove { Self }
}
