// Stand-in for Unity's UI, events and scene management (UnityEngine.UI, UnityEngine.Events,
// UnityEngine.SceneManagement): the widgets hold what they show; the host delivers the clicks.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events {
    public delegate void UnityAction();

    public class UnityEvent {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) {
            listeners.Add(call);
        }

        public void Invoke() {
            foreach (UnityAction call in listeners.ToList()) {
                call();
            }
        }
    }
}

namespace UnityEngine.UI {
    public class Graphic : MonoBehaviour {
        public Color color = Color.white;
    }

    public class Text : Graphic {
        public string text = "";
    }

    public class Image : Graphic {
        public Sprite sprite;
    }

    public class Selectable : MonoBehaviour {
        public bool interactable = true;
    }

    public class Button : Selectable {
        /// <summary>
        /// Not serialized: a clone starts with no listeners of its own.
        /// </summary>
        [NonSerialized]
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent : Events.UnityEvent {
        }
    }

    public class InputField : Selectable {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement {
    public static class SceneManager {
        /// <summary>
        /// Takes effect at the end of the frame, through the host's Player.SceneBuilder.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) {
            Player.pendingScene = sceneBuildIndex;
        }
    }
}
