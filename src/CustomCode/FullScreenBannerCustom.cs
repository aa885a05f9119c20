/*
 * Forwards scene, pause, resume and application-inactive events from CustomResourcesManager to
 * static methods of a Java event class through Unity's Android bridge. Awake subscribes the
 * handlers. Each handler logs its name, creates the Java object, calls one static method and
 * disposes the object at the end of the using block. Any exception from the bridge is caught and
 * logged, so it does not reach the code raising the event.
 */
#define FULLSCREEN_BANNER

using UnityEngine;
using System;


using System.Xml.Serialization;


 


namespace CustomCode
{
	public class FullScreenBannerCustom : MonoBehaviour
	{

        public bool DebugMode = false; 
        string msg = string.Empty;

        // Use this for initialization
        void Awake()
        {
            // Handlers are attached in Awake, so events raised before this object wakes are not
            // forwarded.
            CustomResourcesManager.Instance.NewSceneEvent += new EmptyEventHandler(HandleNewSceneEvent);
            CustomResourcesManager.Instance.PauseEvent += new EmptyEventHandler(HandlePauseEvent);
            CustomResourcesManager.Instance.ResumeEvent += new EmptyEventHandler(HandleResumeEvent);
            CustomResourcesManager.Instance.ApplicationInactiveEvent += new EmptyEventHandler(HandleApplicationInactiveEvent);
            CustomResourcesManager.Instance.OrientationChangeEvent += new EmptyEventHandler(HandleOrientationChangeEvent);
        }

        void HandleNewSceneEvent()
        {
            Debug.Log("HandleNewSceneEvent");
            try
            {
                // A new Java object is made for every event and released when the using block
                // ends.
                using (AndroidJavaObject o = new AndroidJavaObject("com.am.events.Event"))
                    o.CallStatic("newSceneEvent");

            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        void HandlePauseEvent()
        {
            Debug.Log("HandlePauseEvent");
            try
            {
                using (AndroidJavaObject o = new AndroidJavaObject("com.am.events.Event"))
                    o.CallStatic("pauseSceneEvent");

            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        void HandleResumeEvent()
        {
            Debug.Log("HandleResumeEvent");
            try
            {
                using (AndroidJavaObject o = new AndroidJavaObject("com.am.events.Event"))
                    o.CallStatic("resumeSceneEvent");

            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        void HandleApplicationInactiveEvent()
        {
            Debug.Log("HandleApplicationInactiveEvent");
            try
            {
                using (AndroidJavaObject o = new AndroidJavaObject("com.am.events.Event"))
                    o.CallStatic("applicationInactiveEvent");

            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }          
        }

        public void HandleOrientationChangeEvent()
        {
            string s = Screen.orientation.ToString();
        }


        #region GUI
        /// <summary>
        /// When DebugMode is set, msg is drawn as a label covering the whole screen.
        /// </summary>
        void OnGUI()
        {
            // debug msg
            if (DebugMode == true)
            {
                GUI.Label(new Rect(0, 0, Screen.width, Screen.height), msg);
            }
        }

#endregion // GUI

    }
}
