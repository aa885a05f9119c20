/*
 * Turns the engine's callbacks into parameterless events. Instance builds the object on first use,
 * marks it to survive scene loads and adds the component. The component's Awake stores the current
 * orientation and subscribes to scene loads. Pause, focus and scene-load callbacks then go
 * straight to the matching event, while Update polls the orientation.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace CustomCode
{
    public delegate void EmptyEventHandler();

    /// <summary>
    /// The source of the app's lifecycle events: a scene has loaded, the app went to the
    /// background or came back, lost focus, or the screen turned. Made on first use and kept across
    /// scene loads.
    /// </summary>
    public class CustomResourcesManager : MonoBehaviour
    {
        static CustomResourcesManager instance;

        public event EmptyEventHandler NewSceneEvent;
        public event EmptyEventHandler PauseEvent;
        public event EmptyEventHandler ResumeEvent;
        public event EmptyEventHandler ApplicationInactiveEvent;
        public event EmptyEventHandler OrientationChangeEvent;

        ScreenOrientation orientation;

        public static CustomResourcesManager Instance
        {
            get
            {
                // A destroyed instance also compares equal to null, so a new one is made in its
                // place.
                if (instance == null)
                {
                    GameObject o = new GameObject("CustomResourcesManager");
                    DontDestroyOnLoad(o);
                    instance = o.AddComponent<CustomResourcesManager>();
                }
                return instance;
            }
        }

        void Awake()
        {
            orientation = Screen.orientation;
            SceneManager.sceneLoaded += OnSceneLoaded;
        }

        void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            if (NewSceneEvent != null)
                NewSceneEvent();
        }

        void OnApplicationPause(bool paused)
        {
            EmptyEventHandler e = paused ? PauseEvent : ResumeEvent;
            if (e != null)
                e();
        }

        void OnApplicationFocus(bool focus)
        {
            // Regaining focus raises nothing.
            if (!focus && ApplicationInactiveEvent != null)
                ApplicationInactiveEvent();
        }

        void Update()
        {
            // Because Awake stored the orientation, the first frame raises no change; a differing
            // value fires the event once and becomes the new baseline.
            if (Screen.orientation != orientation)
            {
                orientation = Screen.orientation;
                if (OrientationChangeEvent != null)
                    OrientationChangeEvent();
            }
        }
    }
}
